/*
 * Checks rooms, close-ups and spot taps end to end. Tests build rooms through NewGame with Spots
 * helpers, which place spots on named layers carrying EventItems. They tap world positions through
 * At and move with the arrow buttons through Go. They then check the current room id, the
 * room-name and message texts, save flags and items, which spot children are active, and how many
 * times sound effects played. Boot restarts against the same setup, so a test can check what
 * survives a reload. CloseAll and the MessageArea checks rely on taps and the close button working
 * through stacked messages.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Rooms and close-ups, taps on spots and their events, the room refresh by saved flags, message popups.
public class RoomTests : GameTest
{
    Text Message => Game.MessageArea.transform.Find("Text").GetComponent<Text>();

    string Room => Scene.Rooms.CurrentRoomItem.roomId;

    /// <summary>
    /// The room name appears twice because each room view sits under a parent node with the same
    /// name.
    /// </summary>
    Transform Spot(string room, string spot) => Scene.Rooms.BaseRoom.transform.Find(room + "/" + room + "/EventArea/" + spot);

    Transform Home(string spot) => Spot("bg_game01_01", spot);

    /// <summary>
    /// Uses activeSelf, so a child counts as On even when one of its parents is inactive.
    /// </summary>
    static bool On(Transform t) => t.gameObject.activeSelf;

    /// <summary>
    /// A missing key reads as false.
    /// </summary>
    bool Flag(string key) => Game.saveData.gameBoolDatas.TryGetValueEx(key, false);

    /// <summary>
    /// Counts accumulate over the run, so tests compare a count taken before a tap with one taken
    /// after it.
    /// </summary>
    static int Played(string se) => SeManager.Instance.GetComponents<AudioSource>().Where(a => a.clip.name == se).Sum(a => a.PlayCount);

    /// <summary>
    /// id and locks go straight to Spots.Event. DoneAndLockedEventsAreSkipped shows the behaviour:
    /// an event whose id flag is set is skipped, and one locked on "gimmick001" shows only once
    /// that flag is set.
    /// </summary>
    static EventItem Say(string line, string id = "", params string[] locks)
    {
        var e = Spots.Event(EventType.DISPLAY_MESSAGE, id, "", "", locks);
        e.eventMessageList.Add(line);
        return e;
    }

    void At(float x, float y) => Scene.TapWorld(new Vector3(x, y, 0));

    void Ignored(float x, float y)
    {
        At(x, y);
        // A tap that hits nothing, or is ignored, leaves no message open.
        Assert.False(Game.MessageArea.activeSelf);
    }

    void Go(string button)
    {
        Scene.Press(button);
        // Waits one second so the room move finishes before the next check.
        Scene.Wait(1f);
    }

    void CloseAll()
    {
        // Capped at 20 presses so a message that never closes cannot hang the test.
        for (int i = 0; i < 20 && Game.MessageArea.activeSelf; i++)
        {
            Scene.Press("ButtonClickForClose");
        }
    }

    /// <summary>
    /// Order is left, back, right.
    /// </summary>
    bool[] MoveButtons => new[] { Game.LeftButton.activeSelf, Game.BackButton.activeSelf, Game.RightButton.activeSelf };

    // The close-ups' restored spots show their art, here faded out.
    static void Art(Transform view)
    {
        // Includes inactive renderers (true), so spots restored later already have the blank
        // object100 sprite, starting fully transparent.
        foreach (var r in view.parent.GetComponentsInChildren<SpriteRenderer>(true))
        {
            r.sprite = Sprite.CreateBlank("object100");
            r.color = new Color(1, 1, 1, 0);
        }
    }

    [Fact]
    public void ArrowsMoveBetweenRoomsWithFirstVisitLinesOnceAndTheMoveIsSaved()
    {
        NewGame();
        CloseAll();
        GameObject start = Scene.Rooms.CurrentParentRoom;
        Go("ButtonClickForRight");
        Assert.Equal("bg_game01_02", Room);
        Assert.True(Scene.Rooms.BaseRoom.transform.Find("bg_game01_02/bg_game01_02").gameObject.activeInHierarchy);
        // Unity's overloaded == treats a destroyed object as null, so this checks that the
        // previous room was destroyed on the move.
        Assert.True(start == null);
        Assert.Equal("居間", Game.RoomNameText.text);
        Assert.Equal("使い込まれた丸テーブルやテレビが置かれている", Message.text);
        // A screen tap advances the message. While a message shows, all three move buttons are
        // hidden.
        Scene.Tap(375, 667);
        Assert.Equal("何か使える物はないだろうか", Message.text);
        Assert.Equal(new[] { false, false, false }, MoveButtons);
        Scene.Tap(375, 667);
        Assert.False(Game.MessageArea.activeSelf);
        Assert.Equal(new[] { true, false, true }, MoveButtons);

        Go("ButtonClickForRight");
        Assert.Equal("壁にペナントが貼られている", Message.text);
        CloseAll();
        Go("ButtonClickForRight");
        Assert.Equal("仏間", Game.RoomNameText.text);
        Assert.Equal("仏壇、洋服ダンス、電話台が置かれている", Message.text);
        CloseAll();
        // bg_game01_03 was already seen, so going back to it shows no first-visit line.
        Go("ButtonClickForLeft");
        Assert.Equal("bg_game01_03", Room);
        Assert.False(Game.MessageArea.activeSelf);

        // Booting again without Continue still lands in bg_game01_03, so the move itself was
        // saved.
        Boot();
        Assert.Equal("bg_game01_03", Room);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TapEventMovesToMainRoomAndBackFollowsTheTable()
    {
        NewGame(s => Spots.Room("bg_game01_01", v => Spots.Add(v, "Event1", "MainRoom", new Vector3(1, 1, 0), Spots.Event(EventType.MOVE_MAIN_ROOM, "bg_game02_01"))));
        CloseAll();
        At(1, 1);
        Scene.Wait(1f);
        Assert.Equal("bg_game02_01", Room);
        Assert.Equal("庭", Game.RoomNameText.text);
        Assert.Equal("やはり雨は降っていない", Message.text);
        CloseAll();
        // The garden offers all three move buttons, and Back follows the room table to
        // bg_game01_03.
        Assert.Equal(new[] { true, true, true }, MoveButtons);
        Go("ButtonClickForRight");
        Assert.Equal("近年では珍しい井戸がある", Message.text);
        CloseAll();
        Go("ButtonClickForBack");
        Assert.Equal("bg_game01_03", Room);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SubRoomOpensOnItsLayerRestoresItsSpotsAndBackReturns()
    {
        NewGame(s =>
        {
            Spots.Room("bg_game01_04", v =>
            {
                Spots.Add(v, "Event1", "MainRoom", Vector3.zero, Spots.Event(EventType.MOVE_SUB_ROOM, "bg_game01_04a"));
                // The close-up's spot uses the same position as the MainRoom Event1 under it, so
                // the tap at (0, 0) below shows which layer wins.
                Spots.Add(v.parent.Find("bg_game01_04a"), "Event2", "SubRoom", Vector3.zero, Say("拡大"));
                Art(v);
            });
            Spots.Room("bg_game01_02", v =>
            {
                Spots.Add(v, "Event1", "MainRoom", Vector3.zero, Spots.Event(EventType.MOVE_SUB_ROOM, "bg_game01_02a"));
                // spare009 stays shut while the close-up's Event1 Object shows.
                Spots.Add(v.parent.Find("bg_game01_02a"), "Event2", "SubRoom", Vector3.one, Spots.Event(EventType.LOOK_SPARE, "spare009"), Say("閉じている"));
                Art(v);
            });
        });
        CloseAll();
        Go("ButtonClickForLeft");
        CloseAll();
        At(0, 0);
        Scene.Wait(1f);
        GameObject sub = Scene.Rooms.BaseRoom.transform.Find("bg_game01_04/bg_game01_04a").gameObject;
        Assert.Equal("bg_game01_04a", Room);
        Assert.True(sub.activeInHierarchy);
        Assert.Same(sub, Scene.Rooms.CurrentSubRoomRect);
        Assert.Equal("仏間（拡大）", Game.RoomNameText.text);
        // A close-up offers only the back button.
        Assert.Equal(new[] { false, true, false }, MoveButtons);
        // The SubRoom layer is hit, not the MainRoom spot under it.
        At(0, 0);
        Assert.Equal("拡大", Message.text);
        CloseAll();
        Go("ButtonClickForBack");
        Assert.Equal("bg_game01_04", Room);
        Assert.False(sub.activeSelf);
        // Reopening the close-up shows Event9 with both its TouchPoint and its Object active
        // again.
        At(0, 0);
        Scene.Wait(1f);
        Transform event9 = sub.transform.Find("EventArea/Event9");
        Assert.True(On(event9.Find("TouchPoint")) && On(event9.Find("Object")));

        Go("ButtonClickForBack");
        Go("ButtonClickForRight");
        Go("ButtonClickForRight");
        CloseAll();
        At(0, 0);
        Scene.Wait(1f);
        Assert.Equal("bg_game01_02a", Room);
        Transform event1 = Scene.Rooms.CurrentSubRoomRect.transform.Find("EventArea/Event1");
        Assert.True(On(event1.Find("TouchPoint")) && On(event1.Find("Object")));
        // The Object's alpha is 1 here, even though Art left every renderer at 0.
        Assert.Equal(1f, event1.Find("Object").GetComponent<SpriteRenderer>().color.a);
        At(1, 1);
        // The LOOK_SPARE event is skipped while that Object shows, so the spot falls through to
        // its message and popupDialog2 stays shut.
        Assert.Equal("閉じている", Message.text);
        Assert.False(Game.popupDialog2.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TapHitsTheFrontLayerUnlessSwallowedOrIgnoredAndAHitSaves()
    {
        NewGame(s => Spots.Room("bg_game01_01", v =>
        {
            Spots.Add(v, "Event1", "MainRoom", new Vector3(1, 1, 0), Say("当たり"));
            Spots.Add(v, "Event2", "MainRoom", new Vector3(0, 4.5f, 0), Say("バーの下"));
            Spots.Add(v, "Event3", "SparePopup", new Vector3(-1, 1, 0), Say("別の層"));
        }));
        CloseAll();
        // The save file is deleted first, so its existence afterwards shows whether a tap saved.
        string save = Path.Combine(DataFolder, "SAVE_V1.0.0");
        File.Delete(save);
        // A tap that hits no spot does not save.
        At(2, -2);
        Assert.False(File.Exists(save));
        At(1, 1);
        Assert.Equal("当たり", Message.text);
        Assert.True(File.Exists(save));
        CloseAll();

        // A spot at y 4.5 is under the bar, and a SparePopup spot is ignored while no spare popup
        // is open.
        Ignored(0, 4.5f);
        Ignored(-1, 1);
        // A hit spot is ignored while touch is restricted and while the menu is open.
        Game.RestrictTouch();
        Ignored(1, 1);
        Game.ReleaseTouch();
        Scene.Press("ButtonClickForMenu");
        Ignored(1, 1);
        Scene.Press("ButtonClickForMenuClose");
        // While the room fades, taps go to the GameParts layer.
        Scene.Press("ButtonClickForRight");
        Ignored(1, 1);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GetItemFillsFirstSlotAndTheObjectStaysGoneAfterMoveAndReload()
    {
        System.Action<GameScene> room = s => Spots.Room("bg_game01_01", v =>
            Spots.Child(Spots.Add(v, "Event1", "MainRoom", new Vector3(1, 1, 0), Spots.Event(EventType.GET_ITEM, "item006")), "Object", "item006"));
        NewGame(room);
        CloseAll();
        At(1, 1);
        // The first item fills slot 0, which turns on that slot's Image.
        Assert.Equal("item006", Assert.Single(Game.saveData.itemDatas).keyId);
        Assert.True(On(Scene.ItemBar.GetChild(0).Find("Image")));
        Assert.Equal("『引き出しのカギ』を手に入れた", Message.text);
        Assert.False(On(Home("Event1/Object")));
        CloseAll();
        // A second tap on the spot whose item is gone adds nothing.
        At(1, 1);
        Assert.Single(Game.saveData.itemDatas);

        Go("ButtonClickForRight");
        CloseAll();
        Go("ButtonClickForLeft");
        Assert.False(On(Home("Event1/Object")));
        // The Object stays hidden after leaving and coming back, and after a Boot with the same
        // setup.
        Boot(room);
        Assert.False(On(Home("Event1/Object")));
        Assert.Equal("item006", Assert.Single(Game.saveData.itemDatas).keyId);
        Assert.Empty(Engine.Exceptions);
    }

    // The room's Item copy of a close-up pickup is flagged under its own name.
    [Fact]
    public void LookSpareOpensCloseUpAndAPickupInsideHidesTheRoomCopyForGood()
    {
        System.Action<GameScene> prepare = s =>
        {
            Spots.Room("bg_game01_01", v =>
                Spots.Child(Spots.Add(v, "Event2", "MainRoom", new Vector3(-1, 1, 0), Spots.Event(EventType.LOOK_SPARE, "spare006")), "Item", "item007a"));
            var spare = GameScene.Template("spare006");
            Spots.Child(Spots.Add(spare.transform, "Event1", "SparePopup", Vector3.zero, Spots.Event(EventType.GET_ITEM, "item007")), "Object", "item007b");
            Engine.RegisterPrefab("Prefabs/spare006", spare);
        };
        NewGame(prepare);
        CloseAll();
        At(-1, 1);
        Transform copy = Game.popupDialog2.transform.Find("Container/Spares/spare006");
        // Opening the close-up shows the spare's spareDescriptionJP.
        Assert.Equal(SpareItems.GetSpareItemFromId("spare006").spareDescriptionJP, Message.text);
        At(0, 0);
        Assert.Equal("item007", Assert.Single(Game.saveData.itemDatas).keyId);
        Assert.False(On(copy.Find("EventArea/Event1/Object")));
        // Picking up item007 inside the close-up also hides the room's item007a Item child.
        Assert.False(On(Home("Event2/Item")));
        CloseAll();

        Go("ButtonClickForRight");
        CloseAll();
        Go("ButtonClickForLeft");
        Assert.False(On(Home("Event2/Item")));
        Boot(prepare);
        Assert.False(On(Home("Event2/Item")));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DisplayMessageShowsItsLinesOrTheObjectsDescription()
    {
        NewGame(s => Spots.Room("bg_game01_01", v =>
        {
            var lines = Say("二行目");
            // The list is now [三行目, 二行目], yet the taps show 二行目 first, then 三行目, then close. The
            // test pins down that order.
            lines.eventMessageList.Insert(0, "三行目");
            Spots.Add(v, "Event1", "MainRoom", new Vector3(1, -1, 0), lines);
            // The description ends the scan: the next event on the spot does not run on that tap.
            Spots.Child(Spots.Add(v, "Event2", "MainRoom", new Vector3(-1, -1, 0), Spots.Event(EventType.DISPLAY_MESSAGE), Say("続き")), "Object", "object012a");
        }));
        CloseAll();
        At(1, -1);
        Assert.Equal("二行目", Message.text);
        At(1, -1);
        Assert.Equal("三行目", Message.text);
        At(1, -1);
        Assert.False(Game.MessageArea.activeSelf);
        At(-1, -1);
        Assert.Equal(ObjectItems.GetObjectItemFromId("object012").objectDescriptionJP, Message.text);
        // A tap on an empty spot closes the description.
        At(0, 0);
        Assert.False(Game.MessageArea.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void StateChangesSwitchTheCloseUpAndTheItemPopup()
    {
        NewGame(s =>
        {
            Spots.Room("bg_game01_01", v =>
            {
                Spots.Add(v, "Event1", "MainRoom", new Vector3(-1, 1, 0), Spots.Event(EventType.LOOK_SPARE, "spare006"));
                Spots.Child(Spots.Add(v, "Event2", "MainRoom", new Vector3(1, 1, 0), Spots.Event(EventType.GET_ITEM, "item010")), "Object", "item010");
            });
            var spare = GameScene.Template("spare006");
            // Tapping Event1 hides it and activates Event2, which starts inactive on the next
            // line.
            Spots.Add(spare.transform, "Event1", "SparePopup", Vector3.zero, Spots.Event(EventType.OBJECT_CHANGE_STATE, "", "", "Event2"));
            Spots.Node("Event2", spare.transform.Find("EventArea")).SetActive(false);
            Engine.RegisterPrefab("Prefabs/spare006", spare);
            var item = GameScene.Template("item010");
            // Inside the item010 popup, node a holds a spot that switches the popup to node b,
            // which starts inactive.
            Spots.Add(Spots.Node("a", item.transform).transform, "Event1", "ItemPopup", Vector3.zero, Spots.Event(EventType.ITEM_CHANGE_STATE, "", "item010", "b"));
            Spots.Node("b", item.transform).SetActive(false);
            Engine.RegisterPrefab("Prefabs/item010", item);
        });
        CloseAll();
        At(-1, 1);
        At(0, 0);
        Transform area = Game.popupDialog2.transform.Find("Container/Spares/spare006/EventArea");
        Assert.False(On(area.Find("Event1")));
        Assert.True(On(area.Find("Event2")));
        CloseAll();

        At(1, 1);
        CloseAll();
        Scene.Press("slot", 0);
        // Slot 0 is pressed twice before popupDialog1 is expected open.
        Scene.Press("slot", 0);
        Assert.True(Game.popupDialog1.activeSelf);
        int hooks = Played("se_hook");
        At(0, 0);
        Transform shown = Game.popupDialog1.transform.Find("Container/Items/item010");
        Assert.False(On(shown.Find("a")));
        Assert.True(On(shown.Find("b")));
        // The state change also plays se_hook once.
        Assert.Equal(hooks + 1, Played("se_hook"));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Pairs of action code and sound, 17 pairs in 34 entries. ac006 and ac007 are missing here
    /// because the next test uses them as moves.
    /// </summary>
    static readonly string[] Fades = ("ac001 se_woodenbox ac002 se_opendrawer ac003 se_woodenbox ac004 se_openbox1 ac005 se_woodenbox "
        + "ac008 se_opendrawer ac009 se_woodenbox ac010 se_openbox1 ac011 se_opendrawer ac012 se_openbox2 ac013 se_wooden "
        + "ac014 se_breakwall ac015 se_openbox2 ac016 se_opendrawer ac017 se_openbox2 ac018 se_putstep ac019 se_putstep").Split(' ');

    [Fact]
    public void ObjectActionsFadeWithTheirSoundAndALiveActionOpensItsLock()
    {
        NewGame(s => Spots.Room("bg_game01_02", v =>
        {
            for (int i = 0; i < Fades.Length / 2; i++)
            {
                // Spots go seven to a row, e.g. i = 8 is at (-2, -2), each holding the pair's
                // action code.
                var spot = Spots.Add(v, "Event" + (i + 1), "MainRoom", new Vector3(-3 + i % 7, -3 + i / 7, 0), Spots.Event(EventType.OBJECT_ACTION, Fades[2 * i]));
                Spots.Child(spot, "Object", "object1" + (10 + i)).AddComponent<ObjectFader>();
                Spots.Node("TouchPoint", spot.transform);
            }
            // Locked on ac001. Event21 below has no events and only an Object.
            Spots.Add(v, "Event20", "MainRoom", new Vector3(2, 2, 0), Say("中に鍵がある", "", "ac001"));
            Spots.Child(Spots.Add(v, "Event21", "MainRoom", new Vector3(2, 3, 0)), "Object", "object038a");
        }));
        CloseAll();
        Go("ButtonClickForRight");
        CloseAll();
        // Before ac001 runs, the locked spot shows nothing.
        At(2, 2);
        Assert.False(Game.MessageArea.activeSelf);
        for (int i = 0; i < Fades.Length / 2; i++)
        {
            int before = Played(Fades[2 * i + 1]);
            At(-3 + i % 7, -3 + i / 7);
            // Each tap plays the paired sound exactly once.
            Assert.Equal(before + 1, Played(Fades[2 * i + 1]));
        }
        // ac013 also marks ke009S and refreshes the room: object038 goes transparent.
        Assert.True(Flag("ke009S"));
        Assert.Equal(0f, Spot("bg_game01_02", "Event21/Object").GetComponent<Image>().color.a);
        // After 1.5 s every faded spot has both its Object and its TouchPoint inactive.
        Scene.Wait(1.5f);
        for (int i = 0; i < Fades.Length / 2; i++)
        {
            Assert.False(On(Spot("bg_game01_02", "Event" + (i + 1) + "/Object")) || On(Spot("bg_game01_02", "Event" + (i + 1) + "/TouchPoint")));
        }
        At(2, 2);
        Assert.Equal("中に鍵がある", Message.text);
        // Emptying the popup stack ends the actions, and with them the lock's opening.
        CloseAll();
        At(2, 2);
        Assert.False(Game.MessageArea.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ObjectActionsMoveAndEmptyingThePopupsPutsThemBack()
    {
        NewGame(s => Spots.Room("bg_game01_01", v =>
        {
            int n = 0;
            foreach (string code in new[] { "ac006", "ac007" })
            {
                var spot = Spots.Add(v, "Event" + ++n, "MainRoom", Vector3.zero, Spots.Event(EventType.OBJECT_ACTION, code));
                // Both spots sit at the origin, so the collider offsets (n = 1 gives -1.5, n = 2
                // gives 1.5) decide which one a tap hits.
                spot.GetComponent<BoxCollider2D>().offset = new Vector2(3 * n - 4.5f, 0);
                Spots.Child(spot, "Object", "object120").transform.localPosition = new Vector3(2, 1, 0);
                Spots.Node("TouchPoint", spot.transform).transform.localPosition = new Vector3(2, 1, 0);
            }
            Spots.Add(v, "Event3", "MainRoom", new Vector3(0, -3, 0), Say("ずれた"));
        }));
        CloseAll();
        int cushions = Played("se_cushion");
        At(-1.5f, 0);
        At(1.5f, 0);
        Assert.Equal(cushions + 2, Played("se_cushion"));
        // ac006 moved Event1's Object and TouchPoint to (0.5, 1), and ac007 moved Event2's Object
        // to (2, 0.5).
        Assert.Equal(new Vector3(0.5f, 1, 0), Home("Event1/Object").position);
        Assert.Equal(new Vector3(0.5f, 1, 0), Home("Event1/TouchPoint").position);
        Assert.Equal(new Vector3(2, 0.5f, 0), Home("Event2/Object").position);
        // A second tap on a moved object puts it back.
        At(-1.5f, 0);
        Assert.Equal(new Vector3(2, 1, 0), Home("Event1/Object").position);
        // Opening and closing a message empties the popup stack, which puts Event2's TouchPoint
        // back at (2, 1) as well.
        At(0, -3);
        CloseAll();
        Assert.Equal(new Vector3(2, 1, 0), Home("Event1/Object").position);
        Assert.Equal(new Vector3(2, 1, 0), Home("Event2/TouchPoint").position);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DoneAndLockedEventsAreSkipped()
    {
        NewGame(s => Spots.Room("bg_game01_01", v =>
            Spots.Add(v, "Event1", "MainRoom", new Vector3(1, 1, 0), Say("未済", "ev01"), Say("解錠", "", "", "gimmick001"), Say("既定"))));
        CloseAll();
        At(1, 1);
        Assert.Equal("未済", Message.text);
        CloseAll();
        Game.saveData.gameBoolDatas["ev01"] = true;
        At(1, 1);
        Assert.Equal("既定", Message.text);
        CloseAll();
        Game.saveData.gameBoolDatas["gimmick001"] = true;
        At(1, 1);
        Assert.Equal("解錠", Message.text);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void GimmicksOpenOnlyWithTheirItemOrFlags()
    {
        NewGame(s =>
        {
            Spots.Room("bg_game01_04", v =>
            {
                Spots.Child(Spots.Add(v, "Event1", "MainRoom", new Vector3(1, 1, 0), Spots.Event(EventType.GET_ITEM, "item014")), "Object", "item014");
                Spots.Add(v, "Event2", "MainRoom", new Vector3(-1, 1, 0), Spots.Event(EventType.MOVE_SUB_ROOM, "bg_game01_04a"));
                // gimmick005 needs item014 as its third argument. Without the item selected, the
                // tap shows the fixed hint message instead.
                Spots.Add(v.parent.Find("bg_game01_04a"), "Event3", "SubRoom", Vector3.zero, Spots.Event(EventType.LOOK_GIMMICK, "gimmick005", "item014"), Say("次"));
                Art(v);
            });
            Spots.Room("bg_game01_03", v => Spots.Add(v, "Event1", "MainRoom", Vector3.zero, Spots.Event(EventType.LOOK_GIMMICK, "gimmick009")));
        });
        CloseAll();
        Go("ButtonClickForLeft");
        CloseAll();
        At(1, 1);
        CloseAll();
        At(-1, 1);
        Scene.Wait(1f);
        At(0, 0);
        Assert.Equal("鈴（りん）を鳴らすには撥（ばち）が必要だ", Message.text);
        CloseAll();
        // Selecting slot 0, which holds item014, lets the same tap open gimmick005 in
        // popupDialog3.
        Scene.Press("slot", 0);
        At(0, 0);
        Assert.True(Game.popupDialog3.transform.Find("Container/Gimmicks/gimmick005").gameObject.activeInHierarchy);
        CloseAll();

        Go("ButtonClickForBack");
        Go("ButtonClickForLeft");
        CloseAll();
        // 009 opens only with 001, 007 and 008 all set. With one of them missing, the hint message
        // shows.
        Game.saveData.gameBoolDatas["gimmick001"] = Game.saveData.gameBoolDatas["gimmick007"] = true;
        At(0, 0);
        Assert.Equal("この部屋をもっと調べる必要がありそうだ", Message.text);
        CloseAll();
        Game.saveData.gameBoolDatas["gimmick008"] = true;
        At(0, 0);
        Assert.True(Game.popupDialog3.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RoomRefreshSwapsRelationalSpritesAndFollowsExceptedObjectFlags()
    {
        NewGame(s => Spots.Room("bg_game01_01", v =>
        {
            Spots.Child(Spots.Add(v, "Event1", "MainRoom", new Vector3(1, 1, 0), Spots.Event(EventType.GET_ITEM, "item005")), "Object", "object057");
            Spots.Child(Spots.Add(v, "Event2", "MainRoom", new Vector3(-1, 1, 0)), "Object", "object027a");
        }));
        CloseAll();
        // Sets object057's related id at run time, so the room refresh has an object to swap in.
        ObjectItems.GetObjectItemFromId("object057").objectRelationalId = "object058";
        Assert.Equal(1f, Home("Event2/Object").GetComponent<Image>().color.a);
        At(1, 1);
        CloseAll();
        Game.saveData.gameBoolDatas["ke007"] = true;
        Go("ButtonClickForRight");
        CloseAll();
        Go("ButtonClickForLeft");
        Transform swapped = Home("Event1/Object");
        // After ke007 and a re-entry, the taken item's spot shows the object058 sprite, and
        // Event2's object is fully transparent.
        Assert.True(On(swapped));
        Assert.Equal("object058", swapped.GetComponent<Image>().sprite.name);
        Assert.Equal(0f, Home("Event2/Object").GetComponent<Image>().color.a);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void MessagesStackOverTheCloseUpAndCloseBringsBackTheMoveButtons()
    {
        NewGame(s =>
        {
            Spots.Room("bg_game01_01", v =>
            {
                Spots.Add(v, "Event1", "MainRoom", new Vector3(-1, 1, 0), Spots.Event(EventType.LOOK_SPARE, "spare006"));
                var boxed = Say("枠つき");
                // Message type 4 shows the Image1 frame on the first tap; a second tap is needed
                // before the text is read.
                boxed.eventMessageType = 4;
                Spots.Add(v, "Event2", "MainRoom", new Vector3(1, 1, 0), boxed);
            });
            var spare = GameScene.Template("spare006");
            Spots.Add(spare.transform, "Event1", "SparePopup", Vector3.zero, Say("メモ"));
            Engine.RegisterPrefab("Prefabs/spare006", spare);
        });
        CloseAll();
        Assert.Equal(new[] { true, false, true }, MoveButtons);
        At(1, 1);
        Assert.True(On(Game.MessageArea.transform.Find("Image1")));
        At(1, 1);
        Assert.Equal("枠つき", Message.text);
        CloseAll();

        At(-1, 1);
        string spareText = Message.text;
        // An open close-up brings up the popup background and close button and hides all move
        // buttons.
        Assert.True(Game.popupBackground.activeSelf && Game.CloseButton.activeSelf);
        Assert.Equal(new[] { false, false, false }, MoveButtons);
        At(0, 0);
        Assert.Equal("メモ", Message.text);
        // A message from inside the close-up uses the Image2 frame.
        Assert.True(On(Game.MessageArea.transform.Find("Image2")));
        // Tapping empty space returns to the close-up's own description rather than closing it.
        At(2, -2);
        Assert.Equal(spareText, Message.text);
        Assert.True(Game.popupDialog2.activeSelf);
        Scene.Press("ButtonClickForClose");
        // One close press clears the close-up, the message, the close button and the background
        // together, and the move buttons come back.
        Assert.False(Game.popupDialog2.activeSelf || Game.MessageArea.activeSelf || Game.CloseButton.activeSelf || Game.popupBackground.activeSelf);
        Assert.Equal(new[] { true, false, true }, MoveButtons);
        Assert.Empty(Engine.Exceptions);
    }
}
