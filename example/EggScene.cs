// The start's part of the Unity project: the egg scene (choose an egg, hatch a new dragon).
using UnityEngine;

public static partial class Scenes
{
    static void RegisterEggScene()
    {
        Engine.RegisterScene("EggScene", () => { });
    }
}
