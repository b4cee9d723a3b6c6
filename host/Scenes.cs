// The scene table: per scene, the root objects, their components and the child paths that the code
// finds by name, the tags and layers, and the Start order the code depends on. Unassigned object
// fields of the scene's components get blank child objects (and blank assets), as the scene would
// have held them. No game logic here: tests build their scenes through the same table.
using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Forgets every object, registers the scenes and asks for "InitScene".</summary>
    public static void Boot()
    {
        Engine.Reset();
        Application.platform = RuntimePlatform.Android;
        Scene("InitScene", () => Add("InitScene", typeof(InitScene)));
        Scene("SplashScene", () => Add("SplashScene", typeof(SplashScene)));
        AddMenuScenes();
        AddLevelScenes();
        Application.LoadLevel("InitScene");
    }

    /// <summary>MainScene and LoadingScene (Scenes.Menus.cs).</summary>
    static partial void AddMenuScenes();
    /// <summary>The level scenes (Scenes.Levels.cs).</summary>
    static partial void AddLevelScenes();
}
