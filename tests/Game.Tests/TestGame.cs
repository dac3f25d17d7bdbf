using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the player does: a fresh engine and save folder, the first scene's App.
/// </summary>
public static class TestGame
{
    public static App Start(bool freshSave = true)
    {
        if (freshSave)
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        }
        Engine.Reset();
        App app = Engine.LoadSceneObject<App>("App");
        Engine.Step();
        return app;
    }

    /// <summary>Starts the game and taps through the title into the world.</summary>
    public static App StartWorld(bool freshSave = true)
    {
        App app = Start(freshSave);
        Engine.Advance(5f);
        GameObject start = GameObject.Find("Scene_Title/StartButton");
        Engine.Click(start, Vector2.zero);
        Engine.Advance(0.5f);
        return app;
    }
}
