/*
 * Exercises KEY_EVENT spots in the room bg_game01_01. Each test builds the room's spots inside
 * NewGame, reads the opening messages away, takes items from GET_ITEM spots, selects them in the
 * item bar and taps the KEY_EVENT spots. It then checks the save data's flags and item list, the
 * message shown and the alpha of linked objects. The helpers and readers all act on the shared
 * Game, Scene and Engine state, so their calls must follow play order: Play first, then Take, then
 * a slot press before a key tap that needs an item.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// KEY_EVENTs: items from GET_ITEM spots, selected in the bar, used on KEY_EVENT spots of bg_game01_01.
public class KeyEventTests : GameTest
{
    // Pickup spot i and key spot j in the room.
    static Vector3 PickAt(int i) => new Vector3(-3f + 0.75f * (i % 9), -6f + 0.8f * (i / 9), 0);
    /// <summary>
    /// Key spots use the same nine-column grid as pickups but start at y 2 and go down 0.8 a row,
    /// while pickups start at y -6 and go up, so the two sets never overlap. For example, j = 10
    /// gives (-2.25, 1.2) and pickup 10 gives (-2.25, -5.2).
    /// </summary>
    static Vector3 KeyAt(int j) => new Vector3(-3f + 0.75f * (j % 9), 2f - 0.8f * (j / 9), 0);

    static void Pickup(Transform view, int i, string item)
    {
        // Naming the spot Event<40+i> keeps pickups clear of the Event<20+j> key spots while both
        // indices stay below 20. Its Object child carries the item name plus "a" as its sprite.
        Spots.Child(Spots.Add(view, "Event" + (40 + i), "MainRoom", PickAt(i), Spots.Event(EventType.GET_ITEM, item)), "Object", item + "a");
    }

    // A KEY_EVENT spot Event<20+j>; with a sprite, the Object child the event reads (an Image, or a SpriteRenderer).
    static GameObject Key(Transform view, int j, string ke, string sprite = null, bool renderer = false, GameObject link1 = null, GameObject link2 = null)
    {
        // The linked objects are set on the event before the spot is added, so the added spot
        // carries them.
        var e = Spots.Event(EventType.KEY_EVENT, ke);
        e.eventLinkedObject1 = link1;
        e.eventLinkedObject2 = link2;
        var spot = Spots.Add(view, "Event" + (20 + j), "MainRoom", KeyAt(j), e);
        // Without a sprite the spot has no Object child, which fits the plain locks in the first
        // test.
        if (sprite != null)
        {
            Spots.Child(spot, "Object", sprite, renderer);
        }
        return spot;
    }

    // A linked object in the view: an Image (or SpriteRenderer) starting at the given alpha.
    static GameObject Link(Transform view, string name, float alpha, bool renderer = false)
    {
        // The object and its sprite both take the given name. Alpha later reads an Image first and
        // falls back to a SpriteRenderer, matching whichever component this sets.
        var go = Spots.Child(view.gameObject, name, name, renderer);
        if (renderer)
        {
            go.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);
        }
        else
        {
            go.GetComponent<Image>().color = new Color(1, 1, 1, alpha);
        }
        return go;
    }

    // A new game into bg_game01_01 holding the spots build adds, the opening monologue read.
    void Play(Action<Transform> build)
    {
        // The build callback runs inside the room builder for bg_game01_01 when NewGame makes the
        // scene. Dismiss then clears the opening monologue so later taps reach the room.
        NewGame(s => Spots.Room("bg_game01_01", build));
        Dismiss();
    }

    void Dismiss()
    {
        // At most 20 presses, so a message that never closes cannot hang the test. The loop stops
        // as soon as MessageArea goes inactive.
        for (int i = 0; i < 20 && Game.MessageArea.activeSelf; i++)
        {
            Scene.Press("ButtonClickForClose");
        }
    }

    // Picks up the item of pickup spot i and closes its popup.
    void Take(int i)
    {
        // The tap opens the pickup popup, and a single close press returns to the room with the
        // item in the bar.
        Scene.TapWorld(PickAt(i));
        Scene.Press("ButtonClickForClose");
    }

    /// <summary>
    /// Paths are resolved under the current parent room's bg_game01_01 instance, so they read the
    /// live objects and not the templates built in Play.
    /// </summary>
    Transform Live(string path) => Scene.Rooms.CurrentParentRoom.transform.Find("bg_game01_01/" + path);
    float Alpha(string path) => Live(path).GetComponent<Image>() is Image i ? i.color.a : Live(path).GetComponent<SpriteRenderer>().color.a;
    /// <summary>
    /// An id that was never written reads as false.
    /// </summary>
    bool Flag(string id) => Game.saveData.gameBoolDatas.TryGetValueEx(id, false);
    string Message() => Game.MessageArea.transform.Find("Text").GetComponent<Text>().text;
    /// <summary>
    /// Entries join in save-data order, for example "item013x1,item012x1". With no items the result
    /// is an empty string.
    /// </summary>
    string Items() => string.Join(",", Game.saveData.itemDatas.Select(k => k.keyId + "x" + k.keyCount));

    [Fact]
    public void KeysAndPlacedItemsSetTheirFlagUseUpTheItemAndSaySo()
    {
        // Case i gets pickup spot i when it has an item, key spot i, and a linked object Link<i>
        // at alpha 1. The ke020 case has no item of its own and depends on item024 from the ke017
        // case still being selected.
        var cases = new (string ke, string item, string sprite, string text)[]
        {
            ("ke002", "item006", null, "引き出しのカギを開けた"),
            ("ke004", "item009", null, "ガラス扉のカギを開けた"),
            ("ke008", "item016", null, "収納のカギを開けた"),
            ("ke017", "item024", null, "社の扉のカギを開けた"),
            ("ke020", null, null, "井戸の蓋のカギを開けた"),
            ("ke003", "item007", "object012a", "おもちゃの車を取り付けた！"),
            ("ke007", "item010", "object027a", "電球を取り付けた！"),
            ("ke016", "item008", "object011a", "香炉（こうろ）に線香を立てた"),
            ("ke018", "item025", "object054a", "人形にお札を貼った"),
        };
        Play(v =>
        {
            for (int i = 0; i < cases.Length; i++)
            {
                // Items are taken and used one per case, so slot 0 always holds the item just
                // taken. The one exception is item024, which the next case uses up.
                if (cases[i].item != null)
                {
                    Pickup(v, i, cases[i].item);
                }
                // Sprite cases expect this link faded to 0 after the event, and plain locks expect
                // it left at 1.
                Key(v, i, cases[i].ke, cases[i].sprite, link1: Link(v, "Link" + i, 1));
            }
        });

        for (int i = 0; i < cases.Length; i++)
        {
            if (cases[i].item != null)
            {
                Take(i);
                Scene.Press("slot", 0);
            }
            Scene.TapWorld(KeyAt(i));
            // A key event sets a flag named after its own id.
            Assert.True(Flag(cases[i].ke));
            Assert.Equal(cases[i].text, Message());
            // The key item024 opens both ke017 and ke020 (still selected) and goes with the second.
            Assert.Equal(cases[i].ke == "ke017" ? "item024x1" : "", Items());
            // Only the placement cases, those with an Object sprite, fade their link out. The
            // plain locks leave it at alpha 1.
            Assert.Equal(cases[i].sprite != null ? 0f : 1f, Alpha("Link" + i));
            Dismiss();
        }
        // ke007 redrew the room: its flag hides the bulb socket object027 of bg_game01_01.
        Assert.Equal(0f, Alpha("EventArea/Event26/Object"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Ke001SwitchesTheItemPopupStatesWhileTouchIsHeld()
    {
        // This scene builds the item014 popup prefab with five state children a to e, only "a"
        // active. It puts a ke001 KEY_EVENT spot on the ItemPopup layer under "a" and registers
        // the prefab as Prefabs/item014 so the popup loads it.
        NewGame(s =>
        {
            Spots.Room("bg_game01_01", v => Pickup(v, 0, "item014"));
            var item = GameScene.Template("item014");
            foreach (string state in new[] { "a", "b", "c", "d", "e" })
            {
                Spots.Node(state, item.transform).SetActive(state == "a");
            }
            Spots.Add(item.transform.Find("a"), "Event1", "ItemPopup", Vector3.zero, Spots.Event(EventType.KEY_EVENT, "ke001"));
            Engine.RegisterPrefab("Prefabs/item014", item);
        });
        Dismiss();
        Take(0);
        // The first press selects the slot. The second press on the already selected slot opens
        // the item popup, which the next assert checks.
        Scene.Press("slot", 0);
        Scene.Press("slot", 0);
        Assert.True(Game.popupDialog1.activeSelf);
        Transform items = Game.popupDialog1.transform.Find("Container/Items");
        // Concatenates the names of the active state children of the newest popup item instance,
        // for example "d" when only d is active.
        string State() => string.Concat(items.GetChild(items.childCount - 1).Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));

        // Tapping the origin starts ke001. Each loop step presses close, which must not close the
        // popup while the event runs, then samples the state after 1.5 s and then every 1 s. Seven
        // samples give "dbeceba", and the flag is never set.
        Scene.TapWorld(Vector3.zero);
        string seen = "";
        for (int s = 0; s < 7; s++)
        {
            Scene.Press("ButtonClickForClose");
            Assert.True(Game.popupDialog1.activeSelf);
            Scene.Wait(s == 0 ? 1.5f : 1f);
            seen += State();
        }
        Assert.Equal("dbeceba", seen);
        Assert.False(Flag("ke001"));

        // Touch is back: the event runs again, and the close button works once it has ended.
        Scene.TapWorld(Vector3.zero);
        // The rerun starts over: 1.5 s in, the state is "d" again, as it was at the first sample.
        Scene.Wait(1.5f);
        Assert.Equal("d", State());
        // After 6.5 s more the event is over, so the close press now hides popupDialog1.
        Scene.Wait(6.5f);
        Scene.Press("ButtonClickForClose");
        Assert.False(Game.popupDialog1.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SheetsArePlacedOneASlotAndTakenBack()
    {
        // Both sheets start hidden: each key spot links a red and a green object at alpha 0.
        Play(v =>
        {
            Pickup(v, 0, "item012");
            Pickup(v, 1, "item013");
            Key(v, 0, "ke005", link1: Link(v, "Red5", 0), link2: Link(v, "Green5", 0));
            Key(v, 1, "ke006", link1: Link(v, "Red6", 0), link2: Link(v, "Green6", 0));
        });
        Take(0);
        Take(1);
        // After both pickups slot 0 holds item012. Placing it on ke005 sets ke005A, shows Red5 and
        // leaves only item013.
        Scene.Press("slot", 0);
        Scene.TapWorld(KeyAt(0));
        Assert.Equal("「赤色の下敷き」を貼りつけた", Message());
        Assert.True(Flag("ke005A"));
        Assert.Equal(1f, Alpha("Red5"));
        Assert.Equal("item013x1", Items());
        Dismiss();

        // With the red sheet placed, the green one selected takes the red one back instead.
        Scene.Press("slot", 0);
        Scene.TapWorld(KeyAt(0));
        Assert.True(Game.popupDialog1.activeSelf);
        Assert.False(Flag("ke005A") || Flag("ke005B"));
        Assert.Equal(0f, Alpha("Red5"));
        Assert.Equal("item013x1,item012x1", Items());
        Dismiss();

        // The tap needs no new slot press: item013 is still selected after the take-back and goes
        // onto ke006, setting ke006B and showing Green6.
        Scene.TapWorld(KeyAt(1));
        Assert.Equal("「緑色の下敷き」を貼りつけた", Message());
        Assert.True(Flag("ke006B"));
        Assert.Equal(1f, Alpha("Green6"));
        Assert.Equal("item012x1", Items());
        Dismiss();
        // A second tap on the placed spot takes the green sheet back, clearing ke006B and
        // appending item013 after item012.
        Scene.TapWorld(KeyAt(1));
        Assert.False(Flag("ke006B"));
        Assert.Equal(0f, Alpha("Green6"));
        Assert.Equal("item012x1,item013x1", Items());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FourNailsPulledWithTheKeptToolSetKe009()
    {
        Play(v =>
        {
            // Four spots ke009A to ke009D share one nail sprite, and a single item017 serves all
            // of them.
            Pickup(v, 0, "item017");
            for (int k = 0; k < 4; k++)
            {
                Key(v, k, "ke009" + "ABCD"[k], "object037a");
            }
        });
        Take(0);
        Scene.Press("slot", 0);
        for (int k = 0; k < 4; k++)
        {
            Assert.False(Flag("ke009"));
            Scene.TapWorld(KeyAt(k));
            Assert.Equal("釘を抜いた！", Message());
            Assert.True(Flag("ke009" + "ABCD"[k]));
            // Each pull also stores a per-object flag keyed "<room> Event<n> Object <sprite
            // without a>", here "bg_game01_01 Event20 Object object037" for k = 0. This flag is
            // what hides the live Object.
            Assert.True(Flag("bg_game01_01 Event" + (20 + k) + " Object object037"));
            Assert.False(Live("EventArea/Event" + (20 + k) + "/Object").gameObject.activeSelf);
            Dismiss();
        }
        // ke009 turns true only after the fourth nail, and item017 is still held afterwards.
        Assert.True(Flag("ke009"));
        Assert.Equal("item017x1", Items());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DiggingFadesTheSoilAndUsesUpTheToolAfterAllThree()
    {
        var cases = new[] { ("ke010", "object043a", "土を掘り起こした！"), ("ke011", "object044a", "さらに土を掘り起こした！"), ("ke019", "object055a", "灰を掘り起こした！") };
        Play(v =>
        {
            // Each of the three spots gets a TouchPoint node and an Object with an EventFader, set
            // as the spot's first linked object.
            Pickup(v, 0, "item020");
            for (int k = 0; k < 3; k++)
            {
                var spot = Key(v, k, cases[k].Item1, cases[k].Item2);
                Spots.Node("TouchPoint", spot.transform);
                var soil = spot.transform.Find("Object").gameObject;
                soil.AddComponent<EventFader>();
                spot.GetComponent<TouchEvent>().eventItemList[0].eventLinkedObject1 = soil;
            }
        });
        Take(0);
        Scene.Press("slot", 0);
        for (int k = 0; k < 3; k++)
        {
            Scene.TapWorld(KeyAt(k));
            Assert.Equal(cases[k].Item3, Message());
            Assert.True(Flag(cases[k].Item1));
            // The tool item020 stays through the first two digs and is gone after the third.
            Assert.Equal(k < 2 ? "item020x1" : "", Items());
            // After 1.5 s both the soil Object and the TouchPoint are inactive, so the spot cannot
            // be dug again.
            Scene.Wait(1.5f);
            Assert.False(Live("EventArea/Event" + (20 + k) + "/Object").gameObject.activeSelf);
            Assert.False(Live("EventArea/Event" + (20 + k) + "/TouchPoint").gameObject.activeSelf);
            Dismiss();
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void CandlesStandThenLightAndTheLighterGoesAfterBoth()
    {
        Play(v =>
        {
            // Two pickups of item019 merge into one entry of count 2, which is why a single candle
            // placement leaves "item019x1,item023x1".
            Pickup(v, 0, "item019");
            Pickup(v, 1, "item019");
            Pickup(v, 2, "item023");
            Key(v, 0, "ke012", "object049", true, Link(v, "Candle12", 0, true));
            Key(v, 1, "ke013", "object049", true, Link(v, "Candle13", 0, true));
            Key(v, 2, "ke014", "object050", true, Link(v, "Flame14", 0, true));
            Key(v, 3, "ke015", "object050", true, Link(v, "Flame15", 0, true));
        });
        Take(0);
        Take(1);
        Take(2);
        Scene.Press("slot", 0);
        Scene.TapWorld(KeyAt(0));
        Assert.Equal("ろうそくを立てた", Message());
        Assert.Equal("item019x1,item023x1", Items());
        Dismiss();
        // One item019 is left, so slot 0 is selected again to place it on ke013.
        Scene.Press("slot", 0);
        Scene.TapWorld(KeyAt(1));
        Assert.Equal("item023x1", Items());
        Dismiss();
        Assert.True(Flag("ke012") && Flag("ke013"));
        Assert.Equal(1f, Alpha("Candle12"));
        Assert.Equal(1f, Alpha("Candle13"));

        // With the candles gone, slot 0 now holds item023.
        Scene.Press("slot", 0);
        Scene.TapWorld(KeyAt(2));
        Assert.Equal("ろうそくに火を点けた", Message());
        Assert.Equal("item023x1", Items());
        Dismiss();
        // No slot press is needed, because the lighter stays selected after the first flame.
        Scene.TapWorld(KeyAt(3));
        Assert.True(Flag("ke014") && Flag("ke015"));
        Assert.Equal(1f, Alpha("Flame14"));
        Assert.Equal(1f, Alpha("Flame15"));
        Assert.Equal("", Items());
        var lines = new System.Collections.Generic.List<string>();
        // The last flame queues a second message, so up to five messages are collected while
        // closing them one by one.
        for (int i = 0; i < 5 && Game.MessageArea.activeSelf; i++)
        {
            lines.Add(Message());
            Scene.Press("ButtonClickForClose");
        }
        Assert.Equal(new[] { "ろうそくに火を点けた", "庭の方から音がした" }, lines);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WellLidOpensWithoutAnItemAndStartsItsFade()
    {
        Play(v =>
        {
            // ke021 gets a SpriteRenderer Object with an EventFader and a TouchPoint, but no
            // pickup: this event needs no item.
            var spot = Key(v, 0, "ke021", "object057", true);
            Spots.Node("TouchPoint", spot.transform);
            spot.transform.Find("Object").gameObject.AddComponent<EventFader>();
        });
        // The fader is read from the live room before the tap, since the refresh the tap causes
        // hides its object.
        var fader = Live("EventArea/Event20/Object").GetComponent<EventFader>();
        Scene.TapWorld(KeyAt(0));
        Assert.Equal("井戸の蓋を開けた！", Message());
        Assert.True(Flag("ke021"));
        // The room refresh at once hides the lid by its per-object flag; the fade starts at 0.5 s.
        Assert.True(Flag("bg_game01_01 Event20 Object object057"));
        Assert.False(fader.gameObject.activeSelf);
        Assert.False(fader.iTweenMoving);
        Scene.Wait(0.6f);
        Assert.True(fader.iTweenMoving);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WrongItemsChangeNothingAndObjectsDescribeThemselves()
    {
        // Each case gets a key spot with two links at alpha 0. The wrong item must leave both
        // links hidden and set no flag. Cases with text show that description, and cases without
        // text show no message at all.
        var cases = new (string ke, string sprite, bool renderer, string text)[]
        {
            ("ke004", null, false, null),
            ("ke003", "object012a", false, null),
            ("ke005", null, false, null),
            ("ke012", "object049", true, null),
            ("ke014", "object050", true, null),
            ("ke009A", "object037a", false, "釘が打たれている"),
            ("ke010", "object043a", false, "土が盛られている"),
            ("ke019", "object055a", false, "灰が積もっている"),
            ("ke021", "object043", true, "土が盛られている"),
            // Sprites that name no object: the digs show nothing.
            ("ke010", "object999a", false, null),
            ("ke011", "object999a", false, null),
        };
        Play(v =>
        {
            Pickup(v, 0, "item006");
            for (int k = 0; k < cases.Length; k++)
            {
                Key(v, k, cases[k].ke, cases[k].sprite, cases[k].renderer, Link(v, "Link" + k, 0, cases[k].renderer), Link(v, "Other" + k, 0, cases[k].renderer));
            }
        });
        // The drawer key, right for none of them (ke021 needs no item but is on another object).
        Take(0);
        Scene.Press("slot", 0);
        for (int k = 0; k < cases.Length; k++)
        {
            Scene.TapWorld(KeyAt(k));
            // The message area must be open exactly when a description is expected.
            Assert.Equal(cases[k].text != null, Game.MessageArea.activeSelf);
            if (cases[k].text != null)
            {
                Assert.Equal(cases[k].text, Message());
            }
            Assert.Equal(0f, Alpha("Link" + k));
            Assert.Equal(0f, Alpha("Other" + k));
            Dismiss();
        }
        // No save-data flag whose id starts with "ke0" may have become true.
        Assert.DoesNotContain(Game.saveData.gameBoolDatas, p => p.Value && p.Key.StartsWith("ke0"));
        // Event25 is the ke009A nail spot, and its Object is still active because no nail was
        // pulled.
        Assert.True(Live("EventArea/Event25/Object").gameObject.activeSelf);
        Assert.Equal("item006x1", Items());
        Assert.Empty(Engine.Exceptions);
    }

    [Theory]
    [InlineData(0, "story004", "bg_ending03", "bg_story03")]
    [InlineData(1, "story003", "bg_ending02", "bg_story02")]
    [InlineData(2, "story002", "bg_ending01", "bg_story01")]
    public void EndingStoryFollowsTheScoreThenHomeReturnsToTitle(int score, string story, string ending, string background)
    {
        // Score 0 takes nothing, score 1 takes item026, and score 2 also takes item025 and places
        // it on ke018. Tapping ke023 then plays the ending chosen by that progress.
        Play(v =>
        {
            Pickup(v, 0, "item026");
            Pickup(v, 1, "item025");
            Key(v, 0, "ke018", "object054a", link1: Link(v, "Doll", 1));
            Key(v, 1, "ke023");
        });
        if (score > 0)
        {
            Take(0);
        }
        if (score > 1)
        {
            Take(1);
            // item026 already fills slot 0, so item025 sits in slot 1.
            Scene.Press("slot", 1);
            Scene.TapWorld(KeyAt(0));
            Dismiss();
        }
        Scene.TapWorld(KeyAt(1));
        // Right after ke023 the header hides, and the story dialog appears only after the 4.5 s
        // wait.
        Assert.False(Game.HeaderArea.activeSelf);
        Scene.Wait(4.5f);
        Assert.True(Game.StoryDialog.activeSelf);
        Assert.Equal(ending, Game.EndingDialog.transform.Find("Container/Background/Image").GetComponent<Image>().sprite.name);
        Assert.Equal(background, Game.StoryDialog.transform.Find("Container/Background/Image").GetComponent<Image>().sprite.name);
        var text = Game.StoryDialog.transform.Find("Container/StoryItems/Text").GetComponent<Text>();
        // Each page of the story's list must be the text on screen before the tap at (375, 667)
        // turns to the next page.
        foreach (var page in StoryItems.GetStoryListFromId(story))
        {
            Assert.Equal(page.storyDescriptionJP, text.text);
            Scene.Tap(375, 667);
        }
        Assert.False(Game.EndingDialog.activeSelf);
        // After the last page the ending dialog appears only after 2 s, the story dialog closes
        // and bgm_game02 plays.
        Scene.Wait(2f);
        Assert.True(Game.EndingDialog.activeSelf);
        Assert.False(Game.StoryDialog.activeSelf);
        Assert.Equal("bgm_game02", BgmManager.Instance.CurrentAudioSource.clip.name);

        // Home returns to the top view after 2 s and switches the music to bgm_main.
        Scene.Press("ButtonClickForHome");
        Scene.Wait(2f);
        Assert.True(Game.topView.activeSelf);
        Assert.False(Game.EndingDialog.activeSelf);
        Assert.Equal("bgm_main", BgmManager.Instance.CurrentAudioSource.clip.name);
        Assert.Empty(Engine.Exceptions);
    }
}
