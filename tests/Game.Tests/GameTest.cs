using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays on a fresh world over the start's scene, with its own data folder.
public abstract class GameTest : IDisposable
{
    protected readonly string DataFolder;
    protected GameScene Scene;

    protected GameTest()
    {
        DataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataFolder);
    }

    protected GameManager Game => Scene.Game;

    // The scene built and woken on this test's data folder; prepare runs before it wakes.
    protected GameScene Boot(Action<GameScene> prepare = null)
    {
        Scene = GameScene.Build(DataFolder);
        prepare?.Invoke(Scene);
        Scene.Wake();
        return Scene;
    }

    // Start a new game and page through the opening story into the first room.
    protected GameScene NewGame(Action<GameScene> prepare = null)
    {
        Boot(prepare);
        Scene.Press("ButtonClickForStart");
        Scene.Wait(2f);
        for (int page = 0; page < 50 && Game.StoryDialog.activeInHierarchy; page++)
        {
            Scene.Tap(375, 667);
        }
        Scene.Wait(8f);
        return Scene;
    }

    public void Dispose()
    {
        Engine.Reset();
        try
        {
            Directory.Delete(DataFolder, true);
        }
        catch (IOException)
        {
        }
    }
}
