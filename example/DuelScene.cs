// The start's part of the Unity project: the duel scene.
using UnityEngine;

public static partial class Scenes
{
    static void RegisterDuelScene()
    {
        Engine.RegisterScene("DuelMinigame", () => { });
    }
}
