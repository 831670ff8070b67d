/*
 * Plays puzzles 007 to 011 and two animated clues from a new game through to the saved result.
 * Prefabs registers a board prefab for each puzzle id, built as a Board node with one child per
 * button. Room puts a LOOK_GIMMICK spot for each id at the matching At position. Each test opens a
 * board through Open, calls the controllers' click handlers one frame apart through Click, then
 * checks flags, PlayerPrefs keys and the unlock message through AssertUnlocked. Risings steps the
 * engine frame by frame and records when a clue image's alpha first rises above zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using Xunit;

// Puzzles 007-011 opened from LOOK_GIMMICK spots and played with their buttons, and the two animated clues.
public class PuzzleTests2 : GameTest
{
    /// <summary>
    /// Spot positions by index, so Room takes at most three ids; a fourth would index past the
    /// array.
    /// </summary>
    static readonly Vector3[] At = { new Vector3(-2, 0, 0), new Vector3(0, -2, 0), new Vector3(2, 0, 0) };
    /// <summary>
    /// 25 cells read row by row as a 5x5 grid, index = row * 5 + column. Each '1' cell is tapped
    /// once to solve. Index 1 is '1', which is why child 1 is expected to show the on sprite
    /// afterwards.
    /// </summary>
    const string Grid007 = "01111" + "10000" + "11110" + "10001" + "01110";

    // Prefabs/<id>: a board node holding the manager, its children the buttons with the controller; a button
    // shows the sprite of sprite(i) (an Image), or for a controller with buttonText a Text child showing "0".
    static void Puzzle<TManager, TButton>(string id, int count, Func<int, string> sprite, Func<int, string> name = null)
        where TManager : MonoBehaviour where TButton : MonoBehaviour
    {
        // The manager sits on a child named "Board" because Open looks it up at
        // Container/Gimmicks/<id>/Board.
        var root = GameScene.Template(id);
        var board = Spots.Node("Board", root.transform);
        var manager = board.AddComponent<TManager>();
        // Only managers with a public spriteAtlasGimmick field get an atlas; for the others
        // GetField returns null and ?. skips the call.
        typeof(TManager).GetField("spriteAtlasGimmick")?.SetValue(manager, new SpriteAtlas());
        for (int i = 0; i < count; i++)
        {
            // Child order must equal the button index, because Button<T> reads GetChild(i). 008
            // names its buttons Gimmick008Button1 to 6.
            var button = Spots.Node(name != null ? name(i) : "Button" + i, board.transform);
            var controller = button.AddComponent<TButton>();
            // The `is var` pattern always matches, so only the null check chooses the branch. A
            // controller with a public buttonText field gets a Text label starting at "0", and any
            // other controller gets an Image.
            if (typeof(TButton).GetField("buttonText") is var text && text != null)
            {
                var label = Spots.Node("Text", button.transform).AddComponent<Text>();
                label.text = "0";
                text.SetValue(controller, label);
            }
            else
            {
                var image = button.AddComponent<Image>();
                // SpriteOf reads this name back. 009 passes a null sprite function, so its buttons
                // must take the Text branch, as the tests read them as Text.
                image.sprite = Sprite.CreateBlank(sprite(i));
                // buttonImage is not null-checked, so a controller without that field fails here.
                typeof(TButton).GetField("buttonImage").SetValue(controller, image);
            }
        }
        // Registered under the "Prefabs/<id>" path the game loads the board from.
        Engine.RegisterPrefab("Prefabs/" + id, root);
    }

    static void Prefabs()
    {
        // Button counts: 25 cells, 6 lamps, 3 dials, 2 sides, 4 tiles. The starting sprite names
        // are what the reset and blink tests expect to see again.
        Puzzle<GimmickController007Manager, GimmickController007>("gimmick007", 25, i => "gimmick007_bt_off");
        Puzzle<GimmickController008Manager, GimmickController008>("gimmick008", 6, i => "gimmick008_bt_off", i => "Gimmick008Button" + (i + 1));
        Puzzle<GimmickController009Manager, GimmickController009>("gimmick009", 3, null);
        Puzzle<GimmickController010Manager, GimmickController010>("gimmick010", 2, i => i == 0 ? "gimmick010_bt_left" : "gimmick010_bt_right");
        Puzzle<GimmickController011Manager, GimmickController011>("gimmick011", 4, i => "gimmick011_bt_a");
    }

    // The puzzles and the first room with a LOOK_GIMMICK spot for each id (At[0], At[1], ...).
    static Action<GameScene> Room(params string[] ids) => s =>
    {
        // Runs inside the scene setup, so Boot(Room(ids)) registers the prefabs again on a
        // restart.
        Prefabs();
        Spots.Room("bg_game01_01", view =>
        {
            for (int i = 0; i < ids.Length; i++)
            {
                // Spot i opens ids[i] at At[i], so Open(spot, id) must be given the pair in the
                // order passed to Play.
                Spots.Add(view, "Event" + (i + 1), "MainRoom", At[i], Spots.Event(EventType.LOOK_GIMMICK, ids[i]));
            }
        });
    };

    void Play(params string[] ids)
    {
        NewGame(Room(ids));
        // Dismisses any opening messages left by the new game.
        Clear();
    }

    void Clear()
    {
        // Capped at 30 presses so a message area that never closes cannot hang the test.
        for (int i = 0; i < 30 && Game.MessageArea.activeSelf; i++)
        {
            Scene.Press("ButtonClickForClose");
        }
    }

    T Open<T>(int spot, string id) where T : Component
    {
        Scene.TapWorld(At[spot]);
        // The puzzle must open in popupDialog3 before its board can be found.
        Assert.True(Game.popupDialog3.activeSelf);
        return Game.popupDialog3.transform.Find("Container/Gimmicks/" + id + "/Board").GetComponent<T>();
    }

    static T Button<T>(Component board, int i) where T : Component => board.transform.GetChild(i).GetComponent<T>();

    static void Click(Action click)
    {
        click();
        // One frame after each click, so the effects of one press are stepped before the next
        // press.
        Engine.Step(GameScene.FrameTime);
    }

    string Message => Game.MessageArea.transform.Find("Text").GetComponent<Text>().text;

    void AssertUnlocked(string id)
    {
        // After 1.5 s the puzzle must have set its flag, closed popupDialog3 and shown the item's
        // gimmickUnlockMessageJP.
        Scene.Wait(1.5f);
        Assert.True(Game.saveData.gameBoolDatas.TryGetValueEx(id, false));
        Assert.False(Game.popupDialog3.activeSelf);
        Assert.True(Game.MessageArea.activeSelf);
        Assert.Equal(GimmickItems.GetGimmickItemFromId(id).gimmickUnlockMessageJP, Message);
        // Also checks that no exception was recorded at any point in the run.
        Assert.Empty(Engine.Exceptions);
    }

    static string SpriteOf(Component button) => button.GetComponent<Image>().sprite.name;

    [Fact]
    public void Gimmick007ToggleGridOpensOnItsPattern()
    {
        Play("gimmick007");
        var board = Open<GimmickController007Manager>(0, "gimmick007");
        for (int i = 0; i < 25; i++)
        {
            // Taps exactly the '1' cells once each, in index order.
            if (Grid007[i] == '1')
            {
                Click(Button<GimmickController007>(board, i).OnButtonClick);
            }
        }
        Assert.Equal("gimmick007_bt_on", SpriteOf(board.transform.GetChild(1)));
        // A solved 007 is expected to leave no SGMK007 progress key behind.
        Assert.False(PlayerPrefs.HasKey("SGMK007"));
        AssertUnlocked("gimmick007");
    }

    [Fact]
    public void Gimmick008LampsLitInOrderOpen()
    {
        Play("gimmick008");
        var board = Open<GimmickController008Manager>(0, "gimmick008");
        // Lamp numbers are 1-based, so lamp - 1 is the child index. The solving order is 2, 1, 3,
        // 5, 6, 4.
        foreach (int lamp in new[] { 2, 1, 3, 5, 6, 4 })
        {
            Click(Button<GimmickController008>(board, lamp - 1).OnButtonClick);
        }
        AssertUnlocked("gimmick008");
    }

    [Fact]
    public void Gimmick009OpensAfterThreePuzzlesOverTheDoorAndRefreshesTheRoom()
    {
        NewGame(s =>
        {
            Prefabs();
            // The first room only leads to bg_game01_03, so the lock check happens after a room
            // move.
            Spots.Room("bg_game01_01", view => Spots.Add(view, "Event1", "MainRoom", At[0], Spots.Event(EventType.MOVE_MAIN_ROOM, "bg_game01_03")));
            Spots.Room("bg_game01_03", view =>
            {
                // The door to bg_game02_01 behind the chest, locked until gimmick009: the tap reaches it last.
                Spots.Add(view, "Event1", "MainRoom", At[1], Spots.Event(EventType.MOVE_MAIN_ROOM, "bg_game02_01", "", "", "gimmick009"));
                // The gimmick spot shares At[1] with the locked door and shows object040 as its
                // Object.
                Spots.Child(Spots.Add(view, "Event2", "MainRoom", At[1], Spots.Event(EventType.LOOK_GIMMICK, "gimmick009")), "Object", "object040");
            });
        });
        Clear();
        Scene.TapWorld(At[0]);
        // Waits out the room change before clearing its message.
        Scene.Wait(3f);
        Clear();
        Assert.Equal("bg_game01_03", Scene.Rooms.CurrentRoomItem.roomId);

        // Until gimmick001, 007 and 008 are solved the chest only says the room needs more searching.
        Game.saveData.gameBoolDatas["gimmick001"] = true;
        Game.saveData.gameBoolDatas["gimmick007"] = true;
        Scene.TapWorld(At[1]);
        Assert.False(Game.popupDialog3.activeSelf);
        Assert.Equal("この部屋をもっと調べる必要がありそうだ", Message);
        Clear();
        Game.saveData.gameBoolDatas["gimmick008"] = true;
        var board = Open<GimmickController009Manager>(1, "gimmick009");
        // Pairs of (dial, clicks): 6, 4 and 6. Each click advances a dial by one, so dial 1 ends
        // on "4".
        foreach ((int dial, int turns) in new[] { (0, 6), (1, 4), (2, 6) })
        {
            for (int i = 0; i < turns; i++)
            {
                Click(Button<GimmickController009>(board, dial).OnButtonClick);
            }
        }
        Assert.Equal("4", board.transform.GetChild(1).GetComponentInChildren<Text>().text);
        AssertUnlocked("gimmick009");
        Assert.False(PlayerPrefs.HasKey("SGMK009"));
        Transform room = Scene.Rooms.CurrentParentRoom.transform.Find("bg_game01_03/EventArea");
        // Once unlocked, the room refresh makes the chest's Object fully transparent, and the door
        // spot still points at bg_game02_01.
        Assert.Equal(0f, room.Find("Event2/Object").GetComponent<Image>().color.a);
        Assert.Equal("bg_game02_01", room.Find("Event1").GetComponent<TouchEvent>().eventItemList[0].eventId);
    }

    [Fact]
    public void Gimmick010LeftRightSequenceOpensAndUsesUpItem021()
    {
        NewGame(s =>
        {
            Prefabs();
            Spots.Room("bg_game01_01", view =>
            {
                Spots.Add(view, "Event1", "MainRoom", At[0], Spots.Event(EventType.LOOK_GIMMICK, "gimmick010"));
                Spots.Child(Spots.Add(view, "Event2", "MainRoom", At[1], Spots.Event(EventType.GET_ITEM, "item021")), "Object", "object001");
            });
        });
        Clear();
        // item021 is picked up from the second spot first, because 010 uses it up when solved.
        Scene.TapWorld(At[1]);
        Clear();
        Assert.Contains(Game.saveData.itemDatas, k => k.keyId == "item021");
        var board = Open<GimmickController010Manager>(0, "gimmick010");
        // 0 is the left button and 1 the right. The solving sequence is L R R L L R R.
        foreach (int side in new[] { 0, 1, 1, 0, 0, 1, 1 })
        {
            Click(Button<GimmickController010>(board, side).OnButtonClick);
        }
        AssertUnlocked("gimmick010");
        Assert.DoesNotContain(Game.saveData.itemDatas, k => k.keyId == "item021");
    }

    [Fact]
    public void Gimmick011KanaTilesOpenOnOIHaRa()
    {
        Play("gimmick011");
        var board = Open<GimmickController011Manager>(0, "gimmick011");
        Action[] clicks =
        {
            Button<GimmickController011>(board, 0).OnButtonClick1, Button<GimmickController011>(board, 1).OnButtonClick2,
            Button<GimmickController011>(board, 2).OnButtonClick3, Button<GimmickController011>(board, 3).OnButtonClick4,
        };
        // Clicks per tile, 6, 2, 1 and 7, leaving the last tile on gimmick011_bt_ra.
        int[] turns = { 6, 2, 1, 7 };
        for (int tile = 0; tile < 4; tile++)
        {
            for (int i = 0; i < turns[tile]; i++)
            {
                Click(clicks[tile]);
            }
        }
        Assert.Equal("gimmick011_bt_ra", SpriteOf(board.transform.GetChild(3)));
        // As with 007 and 009, solving removes the SGMK011 progress key.
        Assert.False(PlayerPrefs.HasKey("SGMK011"));
        AssertUnlocked("gimmick011");
    }

    // A wrong sequence (008: six lamps, 010: seven presses) blinks every button red for 0.5 s and starts over.
    [Fact]
    public void WrongSequencesBlinkThenResetTheInput()
    {
        Play("gimmick008", "gimmick010");
        var lamps = Open<GimmickController008Manager>(0, "gimmick008");
        var lamp = Button<GimmickController008>(lamps, 0);
        Click(lamp.OnButtonClick);
        // A second press of the same lamp is not stored again, so inputList stays at one entry.
        Click(lamp.OnButtonClick);
        Assert.Single(lamps.inputList);
        // Lamps 2 to 6 bring the input to six entries in an order other than 2, 1, 3, 5, 6, 4.
        for (int i = 2; i <= 6; i++)
        {
            Click(Button<GimmickController008>(lamps, i - 1).OnButtonClick);
        }
        Assert.True(lamps.blinkFlag);
        Assert.Empty(lamps.inputList);
        Scene.Wait(0.2f);
        var image = lamp.GetComponent<Image>();
        // 0.2 s into the blink, every lamp shows half-transparent dark red.
        Assert.Equal(new Color(0.5f, 0f, 0f, 0.5f), image.color);
        // By 0.7 s the blink is over: the Image is enabled and white again, every sprite is off,
        // and no flag is set.
        Scene.Wait(0.5f);
        Assert.False(lamps.blinkFlag);
        Assert.True(image.enabled);
        Assert.Equal(Color.white, image.color);
        Assert.All(Enumerable.Range(0, 6), i => Assert.Equal("gimmick008_bt_off", SpriteOf(lamps.transform.GetChild(i))));
        Assert.False(Game.saveData.gameBoolDatas.TryGetValueEx("gimmick008", false));
        // Closes the puzzle popup, then dismisses whatever message is left.
        Scene.Press("ButtonClickForClose");
        Clear();

        // Spot 1 holds 010 because Play received it second.
        var sides = Open<GimmickController010Manager>(1, "gimmick010");
        // Seven left presses form a full wrong sequence. The right button, never pressed, blinks
        // as well.
        for (int i = 0; i < 7; i++)
        {
            Click(Button<GimmickController010>(sides, 0).OnButtonClick);
        }
        Assert.True(sides.blinkFlag);
        Assert.Empty(sides.inputList);
        Scene.Wait(0.2f);
        Assert.Equal(new Color(0.5f, 0f, 0f, 0.5f), Button<Image>(sides, 1).color);
        Scene.Wait(0.5f);
        Assert.Equal(Color.white, Button<Image>(sides, 1).color);
        // The same board still accepts the correct sequence after the blink.
        foreach (int side in new[] { 0, 1, 1, 0, 0, 1, 1 })
        {
            Click(Button<GimmickController010>(sides, side).OnButtonClick);
        }
        AssertUnlocked("gimmick010");
    }

    // The reset buttons of 007, 009 and 011 put every button back to its first state and drop the saved progress.
    [Fact]
    public void ResetButtonsClearTheBoardAndTheSavedProgress()
    {
        Play("gimmick007", "gimmick009", "gimmick011");
        var grid = Open<GimmickController007Manager>(0, "gimmick007");
        // A single tap on cell 3 is enough to write the SGMK007 progress key.
        Click(Button<GimmickController007>(grid, 3).OnButtonClick);
        Assert.True(PlayerPrefs.HasKey("SGMK007"));
        Scene.Press("OnButtonReset");
        Assert.Equal("gimmick007_bt_off", SpriteOf(grid.transform.GetChild(3)));
        // After reset, no cell in inputList is left true.
        Assert.DoesNotContain(true, grid.inputList);
        Assert.False(PlayerPrefs.HasKey("SGMK007"));
        Scene.Press("ButtonClickForClose");

        var dials = Open<GimmickController009Manager>(1, "gimmick009");
        Click(Button<GimmickController009>(dials, 2).OnButtonClick);
        Assert.True(PlayerPrefs.HasKey("SGMK009"));
        Scene.Press("OnButtonReset");
        Assert.Equal("0", dials.transform.GetChild(2).GetComponentInChildren<Text>().text);
        Assert.Equal(new[] { 0, 0, 0 }, dials.inputList);
        Assert.False(PlayerPrefs.HasKey("SGMK009"));
        Scene.Press("ButtonClickForClose");

        var tiles = Open<GimmickController011Manager>(2, "gimmick011");
        // One click moves tile 1 from gimmick011_bt_a to gimmick011_bt_ha.
        Click(Button<GimmickController011>(tiles, 1).OnButtonClick2);
        Assert.Equal("gimmick011_bt_ha", SpriteOf(tiles.transform.GetChild(1)));
        Scene.Press("OnButtonReset");
        Assert.Equal("gimmick011_bt_a", SpriteOf(tiles.transform.GetChild(1)));
        Assert.False(PlayerPrefs.HasKey("SGMK011"));
        Assert.Empty(Engine.Exceptions);
    }

    // Progress of 007, 009 and 011 is kept in PlayerPrefs: after a restart each board reopens as it was left.
    [Fact]
    public void ProgressIsKeptAcrossARestart()
    {
        string[] ids = { "gimmick007", "gimmick009", "gimmick011" };
        Play(ids);
        var grid = Open<GimmickController007Manager>(0, "gimmick007");
        // Cell 0 is '0' in Grid007 and cell 1 is '1', so the board is left with one wrong cell and
        // one right cell.
        Click(Button<GimmickController007>(grid, 0).OnButtonClick);
        Click(Button<GimmickController007>(grid, 1).OnButtonClick);
        Scene.Press("ButtonClickForClose");
        var dials = Open<GimmickController009Manager>(1, "gimmick009");
        for (int i = 0; i < 6; i++)
        {
            Click(Button<GimmickController009>(dials, 0).OnButtonClick);
        }
        Scene.Press("ButtonClickForClose");
        var tiles = Open<GimmickController011Manager>(2, "gimmick011");
        for (int i = 0; i < 6; i++)
        {
            Click(Button<GimmickController011>(tiles, 0).OnButtonClick1);
        }
        Scene.Press("ButtonClickForClose");

        // Restarts with the same room setup and continues. The 3.5 s wait covers the load before
        // the boards are reopened.
        Boot(Room(ids));
        Scene.Press("ButtonClickForContinue");
        Scene.Wait(3.5f);
        Clear();

        // 007: cell 1 is still on; cell 0, on by mistake, turns off with one tap; then the rest of the pattern.
        grid = Open<GimmickController007Manager>(0, "gimmick007");
        Assert.Equal("gimmick007_bt_on", SpriteOf(grid.transform.GetChild(1)));
        // Tapping cell 0 again toggles it off. The loop then starts at 2 because cells 0 and 1 are
        // already right.
        Click(Button<GimmickController007>(grid, 0).OnButtonClick);
        for (int i = 2; i < 25; i++)
        {
            if (Grid007[i] == '1')
            {
                Click(Button<GimmickController007>(grid, i).OnButtonClick);
            }
        }
        AssertUnlocked("gimmick007");
        Clear();

        dials = Open<GimmickController009Manager>(1, "gimmick009");
        Assert.Equal("6", dials.transform.GetChild(0).GetComponentInChildren<Text>().text);
        // Dial 0 comes back at 6 and the others at 0, matching the six clicks made before the
        // restart.
        Assert.Equal(new[] { 6, 0, 0 }, dials.inputList);
        Scene.Press("ButtonClickForClose");

        tiles = Open<GimmickController011Manager>(2, "gimmick011");
        Assert.Equal("gimmick011_bt_o", SpriteOf(tiles.transform.GetChild(0)));
        // Tile 0 already holds its 6 clicks, so 2, 1 and 7 clicks on the other tiles complete the
        // 6, 2, 1, 7 pattern.
        Click(Button<GimmickController011>(tiles, 1).OnButtonClick2);
        Click(Button<GimmickController011>(tiles, 1).OnButtonClick2);
        Click(Button<GimmickController011>(tiles, 2).OnButtonClick3);
        for (int i = 0; i < 7; i++)
        {
            Click(Button<GimmickController011>(tiles, 3).OnButtonClick4);
        }
        AssertUnlocked("gimmick011");
    }

    // The order in which images become visible (alpha rising from 0) over the given time.
    static List<string> Risings(float seconds, params (string name, Func<float> alpha)[] images)
    {
        var order = new List<string>();
        // The first samples are taken before any step, so an image already visible at the start is
        // not counted.
        var last = images.Select(i => i.alpha()).ToArray();
        for (float t = 0; t < seconds; t += GameScene.FrameTime)
        {
            Engine.Step(GameScene.FrameTime);
            for (int i = 0; i < images.Length; i++)
            {
                float a = images[i].alpha();
                // Only a change from exactly 0 to above 0 counts. An image must fall back to 0
                // before it can be counted again.
                if (last[i] == 0f && a > 0f)
                {
                    order.Add(images[i].name);
                }
                last[i] = a;
            }
        }
        return order;
    }

    [Fact]
    public void SpareController012BlinksSecondFirstThirdFirstSecondThirdOnceKe007IsSet()
    {
        NewGame(s =>
        {
            var spare = GameScene.Template("spare012");
            Spots.Node("EventArea", spare.transform);
            // The clue's three images are kept in the first, second and third fields, which the
            // test reads back by name.
            var clue = spare.AddComponent<SpareController012>();
            clue.first = Spots.Node("First", spare.transform);
            clue.second = Spots.Node("Second", spare.transform);
            clue.third = Spots.Node("Third", spare.transform);
            foreach (var go in new[] { clue.first, clue.second, clue.third })
            {
                go.AddComponent<Image>();
            }
            Engine.RegisterPrefab("Prefabs/spare012", spare);
            Spots.Room("bg_game01_01", view => Spots.Add(view, "Event1", "MainRoom", At[0], Spots.Event(EventType.LOOK_SPARE, "spare012")));
        });
        Clear();
        Scene.TapWorld(At[0]);
        var open = Game.popupDialog2.transform.Find("Container/Spares/spare012");
        // Looks the child up on every call, so the alpha always comes from the live popup
        // instance.
        Func<float> Alpha(string n) => () => open.Find(n).GetComponent<Image>().color.a;
        var images = new[] { ("first", Alpha("First")), ("second", Alpha("Second")), ("third", Alpha("Third")) };
        // Without ke007 set, nothing appears within 2 s.
        Assert.Empty(Risings(2f, images));

        Game.saveData.gameBoolDatas["ke007"] = true;
        // Once ke007 is set, one cycle within 6.2 s shows second, first, third, first, second,
        // third.
        Assert.Equal(new[] { "second", "first", "third", "first", "second", "third" }, Risings(6.2f, images));
        Scene.Wait(0.2f);
        // 0.2 s after the cycle all three images are hidden, and within the next 0.8 s the next
        // cycle starts again with second.
        Assert.All(images, i => Assert.Equal(0f, i.Item2()));
        Assert.Equal(new[] { "second" }, Risings(0.8f, images));
        Assert.Empty(Engine.Exceptions);
    }

    (string, Func<float>)[] Flash()
    {
        // The flashing images belong to the close-up's Event7 spot.
        var flash = Scene.Rooms.CurrentParentRoom.transform.Find("bg_game01_02a/EventArea/Event7").GetComponent<FlashController>();
        // Group of each image by index: 0-1, 2-3, 4-6, 7-8, 9-11, 12-13. An image list longer than
        // 14 would index past this array.
        int[] groups = { 0, 0, 1, 1, 2, 2, 2, 3, 3, 4, 4, 4, 5, 5 };
        // One entry per image, so a group of three images adds three consecutive "groupN" names to
        // the order.
        return flash.imageList.Select((go, i) => ("group" + groups[i], (Func<float>)(() => go.GetComponent<SpriteRenderer>().color.a))).ToArray();
    }

    [Fact]
    public void FlashControllerFlashesItsSixGroupsOnceGimmick006IsSetAndRestartsOnContinue()
    {
        Action<GameScene> rooms = s =>
        {
            // The home room leads to bg_game01_02, whose spot opens the bg_game01_02a close-up
            // that holds the flashing images.
            Spots.Room("bg_game01_01", view => Spots.Add(view, "Event1", "MainRoom", At[0], Spots.Event(EventType.MOVE_MAIN_ROOM, "bg_game01_02")));
            Spots.Room("bg_game01_02", view => Spots.Add(view, "Event1", "MainRoom", At[1], Spots.Event(EventType.MOVE_SUB_ROOM, "bg_game01_02a")));
        };
        NewGame(rooms);
        Clear();
        Scene.TapWorld(At[0]);
        Scene.Wait(3f);
        Clear();
        Scene.TapWorld(At[1]);
        Scene.Wait(0.4f);
        Assert.Equal("bg_game01_02a", Scene.Rooms.CurrentRoomItem.roomId);
        Clear();
        // Without gimmick006 set, nothing flashes within 1.5 s.
        Assert.Empty(Risings(1.5f, Flash()));

        // Two cycles of the six groups (0-1, 2-3, 4-6, 7-8, 9-11, 12-13) once gimmick006 is set.
        Game.saveData.gameBoolDatas["gimmick006"] = true;
        var cycle = new[] { 0, 0, 1, 1, 2, 2, 2, 3, 3, 4, 4, 4, 5, 5 }.Select(g => "group" + g).ToArray();
        // Within 13 s the six groups flash twice, in order.
        Assert.Equal(cycle.Concat(cycle), Risings(13f, Flash()));
        Scene.Press("ButtonClickForMenu");
        Scene.Press("ButtonClickForMenuClose");

        // Continue lands in the close-up again, and LoadProcess restarts the flashing there.
        Boot(rooms);
        Scene.Press("ButtonClickForContinue");
        // After Continue, one full cycle runs again within 6.2 s without any further flag change.
        Scene.Wait(0.1f);
        Assert.Equal(cycle, Risings(6.2f, Flash()));
        Assert.Empty(Engine.Exceptions);
    }
}
