// Registers every scene and prefab the game loads by name, as Unity's build settings and Resources folder would.
using UnityEngine;

public static partial class Boot
{
    static bool registered;

    /// <summary>Builds the prefabs and registers the scenes, once per process.</summary>
    public static void Setup()
    {
        if (registered) return;
        registered = true;
        RegisterPrefabs();
        RegisterMainMenu();
        RegisterOnline();
        RegisterMenus();
    }

    /// <summary>A fresh start: every object, pref, room and plug-in state forgotten, the prefs read from prefsFile
    /// (null keeps them in memory), then the first scene (the Preloader, or the one named, as Unity's editor plays the open scene).</summary>
    public static void Start(string scene = "Preloader", string prefsFile = null)
    {
        Setup();
        Engine.Reset();
        PlayerPrefs.FilePath = prefsFile;
        Engine.LoadScene(scene);
    }

    static partial void RegisterPrefabs();
    static partial void RegisterMainMenu();
    static partial void RegisterOnline();
    static partial void RegisterMenus();
}
