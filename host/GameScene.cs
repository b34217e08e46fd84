// The game scene "Game" and the prefabs the game loads through Resources, as Unity would load them.
using UnityEngine;

public static partial class Scenes
{
    static void BuildGame()
    {
        MainCamera();
    }

    static void RegisterGamePrefabs()
    {
    }
}
