// The start: registers the scenes, loads the boot scene and runs the player loop on standard input.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        StudioServer.StartIfAsked();
        Scenes.RegisterAll();
        SceneManager.LoadScene(Scenes.Boot);
        EngineHost.Step();
        PlayerLoop.Run(Console.In, Console.Out);
    }
}
