// The start's part of the Unity project: what each scene holds (which components in which objects, the
// serialized values a scene would hold, the buttons wired to their handlers), the prefabs and the animation
// events. Fields left null here are read as the engine stand-in reads a scene: a blank object each.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The game version that this build is (Loader.actualVersion).</summary>
    public const string GameVersion = "1.0";

    /// <summary>The buttons of the loaded scenes and the handler each one is wired to.</summary>
    public static readonly List<(Button button, Component target, string method, object arg)> buttons = new List<(Button, Component, string, object)>();

    public static void Register()
    {
        buttons.Clear();
        RegisterLoaderAndSplashScreen();
        RegisterEggScene();
        RegisterMainScene();
        RegisterRaceScenes();
        RegisterDuelScene();
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

    static GameObject[] Objs(string name, int count, Transform parent, bool active = true)
    {
        var all = new GameObject[count];
        for (int i = 0; i < count; i++) all[i] = Obj(name + "_" + i, parent, active);
        return all;
    }

    static T[] Adds<T>(string name, int count, Transform parent, bool active = true) where T : Component
    {
        var all = new T[count];
        for (int i = 0; i < count; i++) all[i] = Add<T>(name + "_" + i, parent, active);
        return all;
    }

    /// <summary>A button (a new one under the parent, or the given one) wired to target.method(arg).</summary>
    static Button Wire(Component target, string method, object arg = null, Transform parent = null, Button button = null)
    {
        button = button ?? Add<Button>(method + (arg == null ? "" : " " + arg), parent ?? target.transform);
        MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        button.onClick.AddListener(() => m.Invoke(target, arg == null ? null : new[] { arg }));
        buttons.Add((button, target, method, arg));
        return button;
    }

    static Slider Slider(string name, Transform parent, float max)
    {
        Slider s = Add<Slider>(name, parent);
        s.maxValue = max;
        return s;
    }
}
