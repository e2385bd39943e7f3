// The start's part of the Unity project: the three race scenes (run, swim, fly).
using UnityEngine;

public static partial class Scenes
{
    static void RegisterRaceScenes()
    {
        foreach (string scene in new[] { "RunBeginnerMinigame", "SwimBeginnerMinigame", "FlyBeginnerMinigame" }) Engine.RegisterScene(scene, () => { });
    }
}
