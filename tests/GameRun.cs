/*
 * Starts the game the way the program does. NewPlayer points the game's data path at a new
 * temporary folder, Launch resets the engine and the game's statics and then loads the boot scene,
 * and Screen renders a UI object to text. Parallel test runs are turned off because all tests
 * share the engine and these statics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the program does, each test with its own player folder.</summary>
public static class GameRun
{
    public static string NewPlayer()
    {
        // A GUID-named folder under the temp path keeps each player's saves apart.
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        // Set as an environment variable, so every later launch in this process uses this folder
        // until the next NewPlayer.
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        return dir;
    }

    /// <summary>
    /// Every writable static field of the game assembly, with the value it had once its class
    /// constructor ran; captured once, on the first Launch.
    /// </summary>
    static List<(FieldInfo field, object value)> _fresh;

    /// <summary>A new launch: a fresh process's statics, the boot scene, then its first frame.</summary>
    public static void Launch()
    {
        EngineHost.Reset();
        if (_fresh == null)
        {
            _fresh = new List<(FieldInfo, object)>();
            foreach (Type type in typeof(ManagerGame).Assembly.GetTypes())
            {
                // Open generic types have no static values that can be read, so they are skipped.
                if (type.ContainsGenericParameters) continue;
                // Forces the class constructor to run first, so the captured values are the
                // initial ones.
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) _fresh.Add((f, f.GetValue(null)));
            }
        }
        foreach ((FieldInfo field, object value) in _fresh)
            field.SetValue(null, value is ICollection c && c.Count == 0 ? Activator.CreateInstance(value.GetType()) : value);
        Scenes.RegisterAll();
        SceneManager.LoadScene(Scenes.Boot);
        // One Step runs the boot scene's first frame.
        EngineHost.Step();
    }

    public static string Screen(string name = null)
    {
        StringWriter output = new StringWriter();
        // Returns the text PlayerLoop.Show writes for the named object.
        PlayerLoop.Show(name, output);
        return output.ToString();
    }
}
