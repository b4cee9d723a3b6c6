/*
 * Checks that booting loads InitScene, SplashScene and MainScene in exactly that order, by
 * recording the names raised through Engine.sceneLoading.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartHandsOverFromInitThroughSplashToMain()
    {
        var loads = new List<string>();
        Engine.sceneLoading += loads.Add;
        // The finally unsubscribes the recorder even if booting throws.
        try
        {
            Play.Boot();
            Play.Until(() => Application.loadedLevelName == "MainScene", 10);
        }
        finally { Engine.sceneLoading -= loads.Add; }
        Assert.Equal(new[] { "InitScene", "SplashScene", "MainScene" }, loads);
    }
}
