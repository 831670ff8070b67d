/*
 * Exercises persistence and the device-facing pieces through the GameTest host. It covers the JSON
 * save the menu writes and a fresh boot reads back, the binary and XML Saver formats and their
 * refusals, the tab-separated tables read at boot, push endpoint registration against a local
 * loopback, the C-key screenshot, and the safe-area and canvas fitters. Each test builds its own
 * scene with Boot or NewGame, so a later step sees only what reached DataFolder, PlayerPrefs or
 * static engine fields. Every test ends by requiring that the engine recorded no exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BigGustave;
using SaveGameFree;
using UnityEngine;
using Xunit;

// Saves in each format, the tables, push registration, screenshot capture and screen fitting.
public class SaveAndDeviceTests : GameTest
{
    /// <summary>
    /// A flag key of room id, event name, the word Object and an object id; the spaces inside it
    /// must survive the save round trip.
    /// </summary>
    const string FlagKey = "bg_game01_01 Event3 Object object012";

    [Fact]
    public void JsonSaveKeepsFlagsWhenTheHostRestarts()
    {
        NewGame();
        // Flags are set directly before Menu is pressed, because opening the menu is what writes
        // the save file checked below.
        Game.saveData.gameBoolDatas[FlagKey] = true;
        Game.saveData.gameIntDatas["count of tries"] = 7;
        Scene.Press("ButtonClickForMenu");

        // The file holds Base64 of the JSON; the flags travel in the SaveDict strings.
        string json = Encoding.UTF8.GetString(Convert.FromBase64String(File.ReadAllText(Path.Combine(DataFolder, "SAVE_V1.0.0"))));
        // The flags appear under this field name, spelled as it stands, and the raw dictionary
        // must not be written as a JSON object.
        Assert.Contains("serizlizedGameBoolDatas", json);
        Assert.DoesNotContain("gameBoolDatas\":{", json);

        // Boot rebuilds the scene and reads SAVE_V1.0.0 again, so everything asserted next has
        // come back from the file.
        Boot();
        Assert.True(Game.saveData.saved);
        Assert.True(Game.saveData.gameBoolDatas[FlagKey]);
        // keop1 is never set by this test, yet it must read true after the reload.
        Assert.True(Game.saveData.gameBoolDatas["keop1"]);
        Assert.Equal(7, Game.saveData.gameIntDatas["count of tries"]);
        Assert.Equal("bg_game01_01", Scene.Rooms.CurrentRoomItem.roomId);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Reads Resources/Text/&lt;table&gt;.txt, splits it on newlines, drops empty lines such as the
    /// one after a trailing newline, and returns one tab-separated column; "a\tb\n\n" with column 1
    /// gives ["b"].
    /// </summary>
    static List<string> Rows(string table, int column = 0)
    {
        string text = File.ReadAllText(Path.Combine(Engine.ResourcesFolder, "Text", table + ".txt"));
        return text.Split('\n').Where(l => l.Length > 0).Select(l => l.Split('\t')[column]).ToList();
    }

    [Fact]
    public void BootLoadsEveryTableRowAndStoryPagesInOrder()
    {
        Boot();
        // Each loaded list must equal the table's id column in file order, so boot neither sorts
        // nor drops rows.
        Assert.Equal(Rows("rooms"), RoomItems.roomItems.Select(r => r.roomId));
        Assert.Equal(Rows("items"), KeyItems.keyItems.Select(k => k.keyId));
        Assert.Equal(Rows("objects"), ObjectItems.objectItems.Select(o => o.objectId));
        Assert.Equal(Rows("gimmicks"), GimmickItems.gimmickItems.Select(g => g.gimmickId));
        Assert.Equal(Rows("hints"), HintItems.hintItems.Select(h => h.hintId));
        // The save's hint data also gets one entry per hint row, in the same order.
        Assert.Equal(Rows("hints"), Game.saveData.hintDatas.Select(h => h.hintId));
        Assert.Equal(Rows("stories"), StoryItems.storyItems.Select(s => s.storyId));
        Assert.Equal(Rows("spares"), SpareItems.spareItems.Select(s => s.spareId));

        // Pages come back by page number even when the rows are not in that order.
        StoryItems.storyItems.Reverse();
        var pages = StoryItems.GetStoryListFromId("story002");
        Assert.Equal(new[] { 1, 2, 3 }, pages.Select(p => p.storyPage));
        // Column 2 holds the Japanese text, and story002's three pages are taken to be rows 4 to 6
        // of the table.
        Assert.Equal(Rows("stories", 2).Skip(3).Take(3), pages.Select(p => p.storyDescriptionJP));
        // An unknown id gives an empty list rather than null or an exception.
        Assert.Empty(StoryItems.GetStoryListFromId("story999"));
    }

    [Fact]
    public void BinaryAndXmlSavesRoundTripAndRefuseForeignFiles()
    {
        Boot();
        Game.saveData.gameBoolDatas[FlagKey] = true;
        // Initialize sets the format for every later Save and Load, so each section below sets its
        // own format first.
        Saver.Initialize(FormatType.Binary);
        Saver.Save(Game.saveData, "bin");
        SaveData back = Saver.Load<SaveData>("bin");
        Assert.True(back.gameBoolDatas[FlagKey]);
        Assert.Equal(Game.saveData.hintDatas.Select(h => h.hintTitleJP), back.hintDatas.Select(h => h.hintTitleJP));

        // A file naming a type outside the save's assembly and the allowed collections is refused and logged.
        Saver.Save(new List<Version> { new Version(1, 2) }, "foreign");
        // The count is taken before the load, so Debug.Errors[errors] is the first error that load
        // logs.
        int errors = Debug.Errors.Count;
        Assert.Null(Saver.Load<List<Version>>("foreign"));
        Assert.Contains("System.Version", Debug.Errors[errors]);

        Saver.Initialize(FormatType.XML);
        Saver.Save(new DemoData { clickCount = 3, yourName = "Ann" }, "xml");
        Assert.Equal("Ann", Saver.Load<DemoData>("xml").yourName);
        // The file is overwritten with a document that carries a DOCTYPE; Load must return null
        // and log a message naming the XML document.
        File.WriteAllText(Saver.GetFilePath("xml"), "<?xml version=\"1.0\"?><!DOCTYPE DemoData><DemoData><yourName>Eve</yourName></DemoData>");
        errors = Debug.Errors.Count;
        Assert.Null(Saver.Load<DemoData>("xml"));
        Assert.Contains("XML document", Debug.Errors[errors]);

        // The Save component loads its file (JSON) when it wakes.
        Saver.Initialize(FormatType.JSON);
        // Saved under the key "saveData" in JSON, the file the Save component reads when
        // AddComponent wakes it.
        Saver.Save(Game.saveData, "saveData");
        var save = new GameObject("Save").AddComponent<SaveGameFree.Save>();
        Assert.Equal(Game.saveData.hintDatas.Count, save.saveData.hintDatas.Count);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PushRegistrationKeepsTheEndpointAndAFailureStillBoots()
    {
        // No responder: the failure is logged and the game still boots to the title. One attempt (the SDK
        // reads this once; its default retries take half a minute).
        Environment.SetEnvironmentVariable("AWS_RETRY_MODE", "standard");
        // Together with the retry mode, this makes a call to the unreachable endpoint fail after
        // one try.
        Environment.SetEnvironmentVariable("AWS_MAX_ATTEMPTS", "1");
        // Starting and then stopping the loopback yields a service URL on which nothing answers.
        var stopped = new SnsLoopback();
        stopped.Start();
        stopped.Stop();
        var log = new StringWriter();
        // Console.Error is swapped for a StringWriter so the failure message can be read, and it
        // is put back in finally even if an assertion throws.
        TextWriter error = Console.Error;
        Console.SetError(log);
        try
        {
            // Wake returns before registration finishes, so the task is awaited below; Wait
            // returns false on timeout, which fails the test instead of hanging.
            Scene = GameScene.Build(DataFolder, stopped.ServiceUrl).Wake();
            Assert.True(Game.topView.activeSelf);
            Assert.True(Scene.Sns.RegisterTask.Wait(60000));
        }
        finally
        {
            Console.SetError(error);
        }
        Assert.Contains("registration failed", log.ToString());
        // A failed registration leaves EndpointArn empty rather than null.
        Assert.Equal(string.Empty, Scene.Sns.EndpointArn);
        Assert.Empty(Engine.Exceptions);

        using (var sns = new SnsLoopback())
        {
            sns.Start();
            Scene = GameScene.Build(DataFolder, sns.ServiceUrl).Wake();
            Assert.True(Scene.Sns.RegisterTask.Wait(20000));
            // Exactly one request must arrive: CreatePlatformEndpoint, carrying the device token
            // and the platform application ARN.
            var request = Assert.Single(sns.Requests);
            Assert.Equal("CreatePlatformEndpoint", request["Action"]);
            Assert.Equal(Scene.Sns.deviceToken, request["Token"]);
            Assert.Equal(Scene.Sns.platformApplicationArn, request["PlatformApplicationArn"]);
            // The loopback answers with an ARN ending in an id derived from the token, which
            // proves the response is parsed into EndpointArn.
            Assert.EndsWith("endpoint/GCM/escape/" + SnsLoopback.EndpointId(Scene.Sns.deviceToken), Scene.Sns.EndpointArn);
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CKeyCapturesTheScreenToATransparentPng()
    {
        Boot();
        // A small screen makes the PNG 40 by 70, so its size shows that the capture follows
        // Screen.
        Screen.width = 40;
        Screen.height = 70;
        Color clear = Camera.main.backgroundColor;
        // C is held across 0.1 s of frames, so at least one Update sees it pressed.
        Input.SetKey(KeyCode.C, true);
        Scene.Wait(0.1f);
        Input.SetKey(KeyCode.C, false);

        // Nothing is drawn over the clear colour, so every pixel comes out transparent.
        using (var file = File.OpenRead(Path.Combine(DataFolder, "default.png")))
        {
            Png png = Png.Open(file);
            Assert.Equal(40, png.Width);
            Assert.Equal(70, png.Height);
            // Opposite corners, (0, 0) and (39, 69), are both fully transparent.
            Assert.Equal(0, png.GetPixel(0, 0).A);
            Assert.Equal(0, png.GetPixel(39, 69).A);
        }
        // The capture must leave the camera's clear colour as it was, and a later render must
        // still use it.
        Assert.Equal(clear, Camera.main.backgroundColor);
        Camera.main.Render();
        Assert.Equal(clear, Camera.LastRenderedColor);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SafeAreaAndCanvasBoundsFitTheScreen()
    {
        Boot();
        // The safe area starts 67 px above the bottom of a 1334 px high screen.
        Screen.safeArea = new Rect(0, 67, 750, 1200);
        var canvas = Game.topView.transform.parent;
        var safe = (RectTransform)Spots.Node("Safe", canvas).transform;
        safe.anchorMin = new Vector2(0, 0);
        safe.anchorMax = new Vector2(1, 0.5f);
        // AddComponent wakes the component, which applies at once: anchorMin.y becomes 67/1334 ≈
        // 0.050, while anchorMax keeps the (1, 0.5) set above.
        safe.gameObject.AddComponent<SafeAreaBounds>();
        Assert.Equal(new Vector2(0, 67f / 1334), safe.anchorMin);
        Assert.Equal(new Vector2(1, 0.5f), safe.anchorMax);

        var panel = (RectTransform)Spots.Node("Panel", canvas).transform;
        panel.anchorMin = new Vector2(0.2f, 0.3f);
        panel.anchorMax = new Vector2(0.6f, 0.7f);
        var bounds = Spots.Node("Bounds", canvas).AddComponent<SetCanvasBounds>();
        bounds.panel = panel;
        bounds.canvas = (RectTransform)canvas;
        // SetCanvasBounds works on a frame, so one frame time is played before checking.
        Scene.Wait(GameScene.FrameTime);
        // The panel is stretched to the whole canvas, from (0, 0) to (1, 1).
        Assert.Equal(new Vector2(0, 0), panel.anchorMin);
        Assert.Equal(new Vector2(1, 1), panel.anchorMax);
        Assert.Empty(Engine.Exceptions);
    }
}
