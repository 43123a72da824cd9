// The start: plays the Unity player's part and no more. It starts the engine stand-in, makes the first
// scene's root objects (a main camera, and the ApploadingController object with the children it looks up
// by name, as blank placeholders) and runs frames until Application.Quit or the given seconds of game time.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 20f;
        Engine.Reset();
        LoadFirstScene();
        Engine.Run(seconds);
        Debug.Log("Host: stopped at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s in scene '" + Application.loadedLevelName + "'");
        return 0;
    }

    /// <summary>The first scene: its objects are made before ApploadingController is added, so its Awake finds them.</summary>
    public static void LoadFirstScene()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        GameObject loading = new GameObject("ApploadingController");
        foreach (string name in new[] { "HGLogo", "UnityLogo", "BG" })
            Child(loading, name).AddComponent<SpriteRenderer>();
        Child(loading, "LoadingGFX");
        Child(loading, "LabelLoading").AddComponent<UILabel>();
        loading.AddComponent<ApploadingController>();
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}
