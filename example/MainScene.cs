// The start's part of the Unity project: the main scene (the dragon's life, inventory, store and market, trees, panels).
using UnityEngine;

public static partial class Scenes
{
    static void RegisterMainScene()
    {
        Engine.RegisterScene("MainScene_1", () => { });
    }
}
