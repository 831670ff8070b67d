/*
 * Tests the puzzle prefabs gimmick001 to gimmick006. Play stores the ids and passes NewGame a
 * scene builder from Prefabs, which builds each puzzle template with its Builders entry and
 * registers it as Prefabs/<id>. That builder also lays one LOOK_GIMMICK spot per id, and an
 * optional GET_ITEM spot, in a main room or a sub-room. Play then walks into that room and takes
 * the item. Tests Open a puzzle, drive its controller by taps or direct OnButtonClick calls, and
 * AssertUnlocked checks the flag, the closed popup and the unlock message. Progress is also
 * checked in the PlayerPrefs keys SGMK<nnn> and across a Boot restart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Puzzles gimmick001-006: a LOOK_GIMMICK spot opens the puzzle prefab in popupDialog3, solving it unlocks.
public class PuzzleTests1 : GameTest
{
    /// <summary>
    /// The pickup sits below the row of puzzle spots at y -2.
    /// </summary>
    static readonly Vector3 ItemAt = new Vector3(0f, -3.2f, 0f);
    /// <summary>
    /// Set by Play before NewGame and read later by the scene builder and by Open, so index i of a
    /// puzzle is also the index of its spot.
    /// </summary>
    string[] ids;

    /// <summary>
    /// Spot i lies at x = -2.5 + 1.25i, so spot 0 is at -2.5 and spot 4 is at 2.5. It is named
    /// Event&lt;i+2&gt;.
    /// </summary>
    static Vector3 SpotAt(int i) => new Vector3(-2.5f + 1.25f * i, -2f, 0f);

    // The open puzzle (the last instance in popupDialog3).
    Transform Puzzle
    {
        get
        {
            Transform gimmicks = Game.popupDialog3.transform.Find("Container/Gimmicks");
            // Always the last child, so the puzzle opened most recently is used. Read it only
            // after Open.
            return gimmicks.GetChild(gimmicks.childCount - 1);
        }
    }

    bool Flag(string id) => Game.saveData.gameBoolDatas.TryGetValueEx(id, false);

    /// <summary>
    /// Maps each puzzle id to the builder that adds the components and children its controller
    /// needs.
    /// </summary>
    static readonly Dictionary<string, Action<Transform>> Builders = new Dictionary<string, Action<Transform>>
    {
        ["gimmick001"] = Gimmick001, ["gimmick002"] = Gimmick002, ["gimmick003"] = Gimmick003,
        ["gimmick004"] = Gimmick004, ["gimmick005"] = Gimmick005, ["gimmick006"] = Gimmick006,
    };

    // The scene's prefabs: Prefabs/<id> for each puzzle, and in room (a main room or a sub-room of its parent)
    // a spot opening each, a pick-up of item if given, what more adds, and in the parent a spot entering the sub-room.
    Action<GameScene> Prefabs(string room, string item, string requirement, Action<Transform> more)
    {
        // The lambda runs later, when NewGame builds the scene, and reads ids at that time.
        return scene =>
        {
            // The first 12 characters name the parent, so "bg_game01_04a" gives "bg_game01_04". A
            // main room such as "bg_game01_01" is its own parent and uses the MainRoom layer.
            string parent = room.Substring(0, 12);
            string layer = room == parent ? "MainRoom" : "SubRoom";
            Spots.Room(parent, view =>
            {
                Transform at = view.parent.Find(room);
                for (int i = 0; i < ids.Length; i++)
                {
                    var puzzle = GameScene.Template(ids[i]);
                    Builders[ids[i]](puzzle.transform);
                    Engine.RegisterPrefab("Prefabs/" + ids[i], puzzle);
                    // requirement becomes the spot's requirement. The gimmick005 tests pass
                    // "item014", so that puzzle opens only with item014 selected, while the
                    // default empty string opens without any item.
                    Spots.Add(at, "Event" + (i + 2), layer, SpotAt(i), Spots.Event(EventType.LOOK_GIMMICK, ids[i], requirement));
                }
                if (item != null)
                {
                    // Unlike the key-event pickups, this Object's sprite is the plain item name.
                    Spots.Child(Spots.Add(at, "Event8", layer, ItemAt, Spots.Event(EventType.GET_ITEM, item)), "Object", item);
                }
                if (room != parent)
                {
                    // This spot in the parent room leads into the sub-room and sits where puzzle
                    // spot 0 will be, so Play's tap on SpotAt(0) enters the sub-room.
                    Spots.Add(view, "Event2", "MainRoom", SpotAt(0), Spots.Event(EventType.MOVE_SUB_ROOM, room));
                }
                more?.Invoke(at);
            });
        };
    }

    // A new game with the puzzles (ids separated by spaces) walked into room, item picked up.
    Action<GameScene> Play(string puzzles, string room = "bg_game01_01", string item = null, string requirement = "", Action<Transform> more = null)
    {
        // ids must be stored before the scene builder runs inside NewGame.
        ids = puzzles.Split(' ');
        var prefabs = Prefabs(room, item, requirement, more);
        NewGame(prefabs);
        Dismiss();
        if (room != "bg_game01_01")
        {
            // bg_game01_04 rooms are reached with the left button and other rooms with the right
            // one. After the move, the tap on the parent's Event2 enters the sub-room.
            Scene.Press(room.StartsWith("bg_game01_04") ? "ButtonClickForLeft" : "ButtonClickForRight");
            Scene.Wait(1f);
            Dismiss();
            Scene.TapWorld(SpotAt(0));
            Scene.Wait(1f);
        }
        if (item != null)
        {
            Scene.TapWorld(ItemAt);
            Scene.Press("ButtonClickForClose");
        }
        // Returned so a test can Boot the same scene again.
        return prefabs;
    }

    // A tap on the puzzle's spot.
    void Open(string id)
    {
        // An id missing from ids gives index -1, and the tap lands at x -3.75, where no spot was
        // built.
        Scene.TapWorld(SpotAt(Array.IndexOf(ids, id)));
    }

    void Dismiss()
    {
        // Advances messages by tapping the screen at most ten times, stopping once the area
        // closes.
        for (int i = 0; i < 10 && Game.MessageArea.activeSelf; i++)
        {
            Scene.Tap(375, 200);
        }
    }

    // Solved: after the ~1 s countdown the flag is set and the popup gone.
    void AssertUnlocked(string id)
    {
        // At the moment of solving the flag is still unset, and it is set only after the 1.5 s
        // wait.
        Assert.False(Flag(id));
        Scene.Wait(1.5f);
        Assert.True(Flag(id));
        Assert.False(Game.popupDialog3.activeSelf);
        // The gimmicks table's unlock message is shown; closing it goes back to the room.
        Assert.Equal(GimmickItems.GetGimmickItemFromId(id).gimmickUnlockMessageJP,
            Game.MessageArea.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text);
        Scene.Press("ButtonClickForClose");
    }

    static GameObject Node(Transform parent, string name, float x = 0f, float y = 0f)
    {
        var go = Spots.Node(name, parent);
        // Position is set in world coordinates, since taps and asserts use world positions.
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    static void Gimmick001(Transform root)
    {
        root.gameObject.AddComponent<GimmickController001Manager>();
        foreach (string name in new[] { "Up", "Left", "Right", "Down" })
        {
            var button = Node(root, "Gimmick001Button" + name);
            // Each button's controller drives its own Image, which the wrong-input test reads for
            // the red blink.
            button.AddComponent<GimmickController001>().buttonImage = button.AddComponent<Image>();
        }
    }

    void Press001(params string[] names)
    {
        foreach (string name in names)
        {
            // Calls the handler directly instead of tapping, with 0.1 s between presses.
            Puzzle.Find("Gimmick001Button" + name).GetComponent<GimmickController001>().OnButtonClick();
            Scene.Wait(0.1f);
        }
    }

    [Fact]
    public void Gimmick001SolvedUsesUpItsItem()
    {
        Play("gimmick001", item: "item005");
        Assert.Equal("item005", Game.saveData.itemDatas[0].keyId);
        Open("gimmick001");
        Assert.True(Game.popupDialog3.activeSelf);
        Press001("Down", "Up", "Left", "Right", "Left", "Up");
        AssertUnlocked("gimmick001");
        // Solving gimmick001 uses up item005.
        Assert.Empty(Game.saveData.itemDatas);
        Assert.Empty(Engine.Exceptions);
    }

    // Five blocks (colliders on the GimmickPopup layer) under the root's EventTrigger.
    static void Gimmick002(Transform root)
    {
        // The root EventTrigger lets taps on the block colliders reach GimmickController002.
        root.gameObject.AddComponent<EventTrigger>();
        var controller = root.gameObject.AddComponent<GimmickController002>();
        // Each tap moves a block 0.25 to the left of its start at x 1.5. Five taps on block 1
        // leave it at 1.5 - 1.25 = 0.25.
        controller.intervalPositionX = 0.25f;
        for (int i = 0; i < 5; i++)
        {
            var block = Node(root, "Block" + i, 1.5f, -1f + i * 0.8f);
            block.layer = LayerMask.NameToLayer("GimmickPopup");
            block.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
            // buttonList order equals child order, so GetChild(i) in Slide002 is block i. The
            // panel added next is child 5.
            controller.buttonList.Add(block);
        }
        // A panel whose GimmickClickDetector wires its own EventTrigger.
        var panel = Node(root, "Panel", -1.5f, 1f);
        panel.layer = LayerMask.NameToLayer("GimmickPopup");
        panel.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
        panel.AddComponent<EventTrigger>();
        panel.AddComponent<GimmickClickDetector>();
    }

    // Taps on the blocks where they stand, each left to stop.
    void Slide002(params int[] counts)
    {
        for (int i = 0; i < counts.Length; i++)
        {
            for (int n = 0; n < counts[i]; n++)
            {
                // The position is read again on every tap because the block moves, and 0.2 s lets
                // the move finish.
                Scene.TapWorld(Puzzle.GetChild(i).position);
                Scene.Wait(0.2f);
            }
        }
    }

    [Fact]
    public void Gimmick002SolvedOpensSpare007()
    {
        Play("gimmick002");
        Open("gimmick002");
        Slide002(2, 5, 0, 3, 1);
        Assert.Equal(1.5f - 5 * 0.25f, Puzzle.GetChild(1).position.x, 3);
        AssertUnlocked("gimmick002");
        Assert.True(Game.popupDialog2.activeSelf);
        // After unlocking, popupDialog2 shows spare007 as the first child of Spares.
        Assert.Equal("spare007", Game.popupDialog2.transform.Find("Container/Spares").GetChild(0).name);
        // Solving removes the saved progress key.
        Assert.False(PlayerPrefs.HasKey("SGMK002"));
        Assert.Empty(Engine.Exceptions);
    }

    // Nine colour tiles under the manager.
    static void Gimmick003(Transform root)
    {
        for (int i = 0; i < 9; i++)
        {
            var tile = Node(root, "Tile" + i);
            tile.AddComponent<GimmickController003>().buttonImage = tile.AddComponent<Image>();
        }
        root.gameObject.AddComponent<GimmickController003Manager>();
    }

    // Five letter tiles, each with its Text child, under the manager.
    static void Gimmick004(Transform root)
    {
        for (int i = 0; i < 5; i++)
        {
            var tile = Node(root, "Tile" + i);
            // The letter lives in a Text child, not on the tile itself.
            tile.AddComponent<GimmickController004>().buttonText = Node(tile.transform, "Text").AddComponent<Text>();
        }
        root.gameObject.AddComponent<GimmickController004Manager>();
    }

    // Taps each tile counts[i] times.
    void Tiles(params int[] counts)
    {
        for (int i = 0; i < counts.Length; i++)
        {
            for (int n = 0; n < counts[i]; n++)
            {
                var tile = Puzzle.GetChild(i);
                // A tile has only one of the two controllers, so the null checks let this helper
                // drive both gimmick003 and gimmick004. One frame is stepped per tap.
                tile.GetComponent<GimmickController003>()?.OnButtonClick();
                tile.GetComponent<GimmickController004>()?.OnButtonClick();
                Engine.Step(GameScene.FrameTime);
            }
        }
    }

    [Fact]
    public void Gimmick003SolvedWithTheNineColours()
    {
        Play("gimmick003");
        Open("gimmick003");
        Tiles(3, 2, 5, 4, 7, 6, 8, 0, 1);
        // Tile 0 ends red after its three taps.
        Assert.Equal(Color.red, Puzzle.GetChild(0).GetComponent<Image>().color);
        AssertUnlocked("gimmick003");
        Assert.False(PlayerPrefs.HasKey("SGMK003"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Gimmick004SolvedWithFushiawase()
    {
        Play("gimmick004");
        Open("gimmick004");
        // The tap counts per tile must turn the five letters into the expected word.
        Tiles(8, 3, 0, 12, 4);
        Assert.Equal("ふしあわせ", string.Concat(Array.ConvertAll(Puzzle.GetComponentsInChildren<Text>(), t => t.text)));
        AssertUnlocked("gimmick004");
        Assert.False(PlayerPrefs.HasKey("SGMK004"));
        Assert.Empty(Engine.Exceptions);
    }

    // Three bells (colliders on the GimmickPopup layer) under the root's EventTrigger, the ring highlight
    // and the blink image.
    static void Gimmick005(Transform root)
    {
        root.gameObject.AddComponent<EventTrigger>();
        var controller = root.gameObject.AddComponent<GimmickController005>();
        // The ring highlight sits at (0, 2), and the blink Image is what shows red on wrong input.
        controller.containerImageObject = Node(root, "Ring", 0f, 2f);
        controller.flinkImage = Node(root, "Blink").AddComponent<Image>();
        controller.inputButtonList = new List<string>();
        controller.buttonList = new List<GameObject>();
        foreach (string name in new[] { "Left", "Center", "Right" })
        {
            // x = count × 1.5 - 1.5 places Left at -1.5, Center at 0 and Right at 1.5, all at y 1.
            var bell = Node(root, "Gimmick005Button" + name, controller.buttonList.Count * 1.5f - 1.5f, 1f);
            bell.layer = LayerMask.NameToLayer("GimmickPopup");
            bell.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            controller.buttonList.Add(bell);
        }
    }

    // Rings the bells by tap, each ring left to end.
    void Ring005(params string[] names)
    {
        foreach (string name in names)
        {
            Scene.TapWorld(Puzzle.Find("Gimmick005Button" + name).position);
            // 1.1 s lets each ring end before the next tap.
            Scene.Wait(1.1f);
        }
    }

    [Fact]
    public void Gimmick005OpensWithItsItemSelectedAndSolvedByBells()
    {
        // The puzzle is in sub-room bg_game01_04a, and item014 is both the pickup and the
        // requirement. The first Open has nothing selected, so only a message appears.
        Play("gimmick005", "bg_game01_04a", "item014", "item014");
        Open("gimmick005");
        Assert.False(Game.popupDialog3.activeSelf);
        Assert.Equal("鈴（りん）を鳴らすには撥（ばち）が必要だ", Game.MessageArea.transform.Find("Text").GetComponent<Text>().text);
        Dismiss();
        Scene.Press("slot", 0);
        Open("gimmick005");
        Assert.True(Game.popupDialog3.activeSelf);
        Ring005("Center", "Left", "Right", "Left", "Center", "Right");
        AssertUnlocked("gimmick005");
        Assert.Empty(Game.saveData.itemDatas);
        Assert.Empty(Engine.Exceptions);
    }

    // Left / center / right dials.
    static void Gimmick006(Transform root)
    {
        var manager = root.gameObject.AddComponent<GimmickController006Manager>();
        manager.left = Node(root, "Left");
        manager.center = Node(root, "Center");
        manager.right = Node(root, "Right");
    }

    void Turn006(params int[] buttons)
    {
        foreach (int button in buttons)
        {
            Scene.Press("OnButtonClick" + button);
        }
    }

    // Its sub-room's Event1 shows object031 until gimmick006 is set.
    [Fact]
    public void Gimmick006SolvedUsesUpItsItemAndRefreshesTheRoom()
    {
        Play("gimmick006", "bg_game01_02a", "item015", "",
            view => view.Find("EventArea/Event1/Object").GetComponent<SpriteRenderer>().sprite = Sprite.CreateBlank("object031a"));
        Open("gimmick006");
        // These presses leave the right dial at 300 degrees.
        Turn006(2, 2, 2, 4, 5, 5);
        Assert.Equal(300f, Puzzle.Find("Right").eulerAngles.z, 3);
        var object031 = Scene.Rooms.CurrentParentRoom.transform.Find("bg_game01_02a/EventArea/Event1/Object").GetComponent<SpriteRenderer>();
        Assert.Equal(1f, object031.color.a);
        AssertUnlocked("gimmick006");
        // The unlock refreshes the room, and the object's alpha drops from 1 to 0.
        Assert.Equal(0f, object031.color.a);
        Assert.Empty(Game.saveData.itemDatas);
        Assert.False(PlayerPrefs.HasKey("SGMK006"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GimmickClickDetectorHearsPressDragAndEndDrag()
    {
        Play("gimmick002");
        Open("gimmick002");
        var log = new System.IO.StringWriter();
        var console = Console.Out;
        // Console output is captured to read the detector's handler logs, and the finally block
        // restores the real writer even if the drag throws.
        Console.SetOut(log);
        try
        {
            Vector3 at = Camera.main.WorldToScreenPoint(Puzzle.Find("Panel").position);
            // Drags 40 pixels to the right, starting at the panel's screen point.
            Scene.Drag(at.x, at.y, at.x + 40f, at.y);
        }
        finally
        {
            Console.SetOut(console);
        }
        string text = log.ToString();
        foreach (string handler in new[] { "OnPointerDown", "OnDrag", "OnEndDrag" })
        {
            Assert.Contains("GimmickClickDetector:" + handler + "<", text);
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WrongInputBlinksRedAndStartsOver()
    {
        Play("gimmick005 gimmick001", "bg_game01_04a", "item014", "item014");
        Scene.Press("slot", 0);
        Open("gimmick005");
        // Six rings out of order: the blink image flashes red, the rings start over.
        Ring005("Left", "Left", "Center", "Center", "Right", "Right");
        Image blink = Puzzle.Find("Blink").GetComponent<Image>();
        // The six wrong rings set the blink to half-alpha red, which fades to alpha 0 within 0.5
        // s.
        Assert.Equal(new Color(1f, 0f, 0f, 0.5f), blink.color);
        Scene.Wait(0.5f);
        Assert.Equal(0f, blink.color.a);
        Ring005("Center", "Left", "Right", "Left", "Center", "Right");
        AssertUnlocked("gimmick005");

        // Six presses out of order: every button blinks red for 0.5 s, the presses start over.
        Open("gimmick001");
        Press001("Down", "Up", "Left", "Right", "Left");
        // Five presses are not yet judged, so the buttons are still white.
        Assert.Equal(Color.white, Puzzle.Find("Gimmick001ButtonUp").GetComponent<Image>().color);
        Press001("Down");
        foreach (Image button in Puzzle.GetComponentsInChildren<Image>())
        {
            // The sixth press is wrong, so every Image in the puzzle turns (0.5, 0, 0, 0.5).
            Assert.Equal(new Color(0.5f, 0f, 0f, 0.5f), button.color);
        }
        Scene.Wait(0.5f);
        Assert.Equal(Color.white, Puzzle.Find("Gimmick001ButtonUp").GetComponent<Image>().color);
        Press001("Down", "Up", "Left", "Right", "Left", "Up");
        AssertUnlocked("gimmick001");
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ResetButtonClearsTilesAndTheirProgress()
    {
        Play("gimmick003 gimmick004");
        Open("gimmick003");
        Tiles(3, 2);
        // Tile taps store progress under SGMK003 right away.
        Assert.True(PlayerPrefs.HasKey("SGMK003"));
        Scene.Press("OnButtonReset");
        // Reset turns every tile white and removes the key.
        Assert.All(Puzzle.GetComponentsInChildren<Image>(), tile => Assert.Equal(Color.white, tile.color));
        Assert.False(PlayerPrefs.HasKey("SGMK003"));
        Tiles(1);
        // After the reset, one tap on tile 0 gives grey (0.4, 0.4, 0.4), the first colour in its
        // cycle.
        Assert.Equal(new Color(0.4f, 0.4f, 0.4f, 1f), Puzzle.GetChild(0).GetComponent<Image>().color);
        Scene.Press("ButtonClickForClose");

        Open("gimmick004");
        Tiles(8, 3);
        Scene.Press("OnButtonReset");
        // Reset returns every gimmick004 tile to the same starting letter and removes SGMK004.
        Assert.All(Puzzle.GetComponentsInChildren<Text>(), tile => Assert.Equal("あ", tile.text));
        Assert.False(PlayerPrefs.HasKey("SGMK004"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ProgressIsKeptAcrossARestart()
    {
        var prefabs = Play("gimmick002 gimmick003 gimmick004 gimmick006");
        Open("gimmick002");
        // Block 0 is tapped once and block 1 twice, so after the restart they should sit at 1.25
        // and 1.0, with block 2 still at 1.5.
        Slide002(1, 2);
        Scene.Press("ButtonClickForClose");
        Open("gimmick003");
        Tiles(3);
        Scene.Press("ButtonClickForClose");
        Open("gimmick004");
        Tiles(8);
        Scene.Press("ButtonClickForClose");
        Open("gimmick006");
        Turn006(2, 4);
        Scene.Press("ButtonClickForClose");

        // Boot restarts with the same scene builder, and Continue loads the save. The 3.5 s wait
        // covers the load before the messages are cleared.
        Boot(prefabs);
        Scene.Press("ButtonClickForContinue");
        Scene.Wait(3.5f);
        Dismiss();
        Open("gimmick002");
        // One second lets the restored block positions settle before they are read.
        Scene.Wait(1f);
        Assert.Equal(1.5f - 0.25f, Puzzle.GetChild(0).position.x, 3);
        Assert.Equal(1.5f - 0.5f, Puzzle.GetChild(1).position.x, 3);
        Assert.Equal(1.5f, Puzzle.GetChild(2).position.x, 3);
        Scene.Press("ButtonClickForClose");
        Open("gimmick003");
        Assert.Equal(Color.red, Puzzle.GetChild(0).GetComponent<Image>().color);
        Scene.Press("ButtonClickForClose");
        Open("gimmick004");
        Assert.Equal("ふ", Puzzle.GetChild(0).GetComponentInChildren<Text>().text);
        Scene.Press("ButtonClickForClose");
        Open("gimmick006");
        // Presses of buttons 2 and 4 were saved as left 75 and center 345 degrees.
        Assert.Equal(75f, Puzzle.Find("Left").eulerAngles.z, 3);
        Assert.Equal(345f, Puzzle.Find("Center").eulerAngles.z, 3);
        Assert.Empty(Engine.Exceptions);
    }
}
