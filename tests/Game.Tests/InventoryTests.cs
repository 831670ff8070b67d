/*
 * Tests the item bar and the item popup on a game whose items table is the shipped one with three
 * test rows appended. Play copies the shipped Resources folder into the test's data folder,
 * appends TestItems to Text/items.txt and points Engine.ResourcesFolder at the copy. It then
 * starts a game whose first room holds one GET_ITEM spot per id and picks up each item in turn.
 * Dispose points the engine back at the shipped folder so that other tests load the unchanged
 * tables. ItemPrefab registers an item popup whose spots fire item events, and Items writes
 * saveData.itemDatas in order as id, "x" and count, so one string assertion covers the whole
 * inventory.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Inventory: select and inspect, combine, take apart, change, counts, and the item bar.
public class InventoryTests : GameTest, IDisposable
{
    /// <summary>
    /// Read once, before any test changes Engine.ResourcesFolder, so it always names the shipped
    /// folder that Dispose restores.
    /// </summary>
    static readonly string ShippedResources = Engine.ResourcesFolder;

    // The shipped tables plus two parts (item901, item902) that combine into item903, which takes apart into them.
    const string TestItems =
        "item901\titem901\t部品A\tAの説明\t1\titem903\t\n" +
        "item902\titem902\t部品B\tBの説明\t1\titem903\t\n" +
        "item903\titem903\t組立品\t組立品の説明\t1\t\titem901,item902\n";

    /// <summary>
    /// The class lists IDisposable again, so this public method, not GameTest's, is the one called
    /// through the interface; it restores the folder before the base cleanup runs.
    /// </summary>
    public new void Dispose()
    {
        Engine.ResourcesFolder = ShippedResources;
        base.Dispose();
    }

    /// <summary>
    /// Twelve spots per row, 0.55 apart from x = -3, each row one unit lower from y = -2; i = 13
    /// gives (-2.45, -3, 0), since i / 12 is integer division.
    /// </summary>
    static Vector3 RoomSpot(int i) => new Vector3(-3f + i % 12 * 0.55f, -2f - i / 12, 0);

    static readonly Vector3 PopupSpot = new Vector3(0, 0, 0), PopupSpot2 = new Vector3(1.5f, 0, 0);

    Transform Slot(int i) => Scene.ItemBar.GetChild(i);

    string Items => string.Join(",", Game.saveData.itemDatas.Select(k => k.keyId + "x" + k.keyCount));

    Text Message => Game.MessageArea.transform.Find("Text").GetComponent<Text>();

    /// <summary>
    /// Adds up PlayCount over every AudioSource on SeManager whose clip has that name, so plays
    /// spread across several sources are all counted.
    /// </summary>
    static int Played(string se) => SeManager.Instance.GetComponents<AudioSource>().Where(a => a.clip.name == se).Sum(a => a.PlayCount);

    // Dismisses every message and popup with the close button.
    void Close()
    {
        // Presses close at most 20 times, stopping once the message area is hidden.
        for (int i = 0; i < 20 && Game.MessageArea.activeSelf; i++)
        {
            Scene.Press("ButtonClickForClose");
        }
    }

    // An item prefab for the item popup: a state node "a" holding spots on the ItemPopup layer.
    static void ItemPrefab(string id, params (Vector3 at, EventItem e)[] spots)
    {
        var item = GameScene.Template(id);
        var state = Spots.Node("a", item.transform);
        for (int i = 0; i < spots.Length; i++)
        {
            // Spots are named Event1, Event2 and so on, in the order given.
            Spots.Add(state.transform, "Event" + (i + 1), "ItemPopup", spots[i].at, spots[i].e);
        }
        Engine.RegisterPrefab("Prefabs/" + id, item);
    }

    // A new game on the test's items table; the first room holds one pick-up spot per id (then the extra spots),
    // and each item is picked up in turn, its popup closed.
    void Play(string[] pick, Action<Transform> extra = null, Action prepare = null)
    {
        string resources = Path.Combine(DataFolder, "Resources");
        // File.Copy throws if the copy already exists, so Play can run only once for each data
        // folder.
        foreach (string file in Directory.GetFiles(ShippedResources, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(resources, Path.GetRelativePath(ShippedResources, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        File.AppendAllText(Path.Combine(resources, "Text", "items.txt"), TestItems);
        // Set before NewGame, so the game loads the appended table.
        Engine.ResourcesFolder = resources;
        NewGame(s =>
        {
            Spots.Room("bg_game01_01", view =>
            {
                for (int i = 0; i < pick.Length; i++)
                {
                    // Spot EventN sits at RoomSpot(N - 1) and gives pick[N - 1]; it has a child
                    // named Object, which is given the id.
                    Spots.Child(Spots.Add(view, "Event" + (i + 1), "MainRoom", RoomSpot(i), Spots.Event(EventType.GET_ITEM, pick[i])), "Object", pick[i]);
                }
                extra?.Invoke(view);
            });
            // Runs inside the NewGame setup; tests use it to register item popups before play
            // begins.
            prepare?.Invoke();
        });
        Close();
        for (int i = 0; i < pick.Length; i++)
        {
            Scene.TapWorld(RoomSpot(i));
            Close();
        }
        // Equal ids stack, so the check sums the counts instead of counting entries.
        Assert.Equal(pick.Length, Game.saveData.itemDatas.Sum(k => k.keyCount));
    }

    [Fact]
    public void TapsOnASlotSelectThenInspectThenClose()
    {
        Play(new[] { "item901", "item902" });
        // The first tap only selects the slot: its frame and the select sound appear, but no
        // popup.
        Scene.Press("slot", 0);
        Assert.True(Slot(0).Find("Frame").gameObject.activeSelf);
        Assert.False(Game.popupDialog1.activeSelf);
        Assert.Equal(1, Played("se_selectitem"));

        // A second tap on the selected slot opens the popup, which shows the item and its
        // description; a third tap closes it and clears the selection.
        Scene.Press("slot", 0);
        Assert.True(Game.popupDialog1.activeSelf);
        Assert.Equal("item901", Game.popupDialog1.transform.Find("Container/Items").GetChild(0).name);
        Assert.Equal("Aの説明", Message.text);
        Assert.Equal(1, Played("se_openitem"));

        Scene.Press("slot", 0);
        Assert.False(Game.popupDialog1.activeSelf);
        Assert.False(Slot(0).Find("Frame").gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SlotTapsClearAPlainMessageButAreIgnoredWhileReceivingPuzzlingOrRestricted()
    {
        Play(new[] { "item901" }, view =>
        {
            var say = Spots.Event(EventType.DISPLAY_MESSAGE);
            say.eventMessageList.Add("ただのメッセージ");
            Spots.Add(view, "Event8", "MainRoom", new Vector3(0, 1, 0), say);
            Spots.Add(view, "Event9", "MainRoom", new Vector3(1, 1, 0), Spots.Event(EventType.LOOK_GIMMICK, "gimmick001"));
            Spots.Child(Spots.Add(view, "Event7", "MainRoom", new Vector3(2, 1, 0), Spots.Event(EventType.GET_ITEM, "item902")), "Object", "item902");
        });
        Scene.TapWorld(new Vector3(0, 1, 0));
        Assert.Equal("ただのメッセージ", Message.text);
        // While only a plain message shows, a slot tap selects the slot and hides the message.
        Frame(0, true);
        Assert.False(Game.MessageArea.activeSelf);

        Scene.TapWorld(new Vector3(2, 1, 0));
        Assert.True(Game.popupDialog1.activeSelf);
        // While the popup for a new item is open, the tap is ignored and slot 1 stays unselected;
        // the gimmick dialog and the home screen below are checked in the same way.
        Frame(1, false);
        Close();

        Scene.TapWorld(new Vector3(1, 1, 0));
        Assert.True(Game.popupDialog3.activeSelf);
        Frame(1, false);
        Close();

        Scene.Press("ButtonClickForHome");
        Frame(1, false);
        Assert.Empty(Engine.Exceptions);
    }

    // A tap on the slot, and whether its frame shows after it.
    void Frame(int slot, bool selected)
    {
        Scene.Press("slot", slot);
        Assert.Equal(selected, Slot(slot).Find("Frame").gameObject.activeSelf);
    }

    [Fact]
    public void CombiningTheOpenItemWithTheSelectedOneMakesTheirProduct()
    {
        Play(new[] { "item901", "item902" }, prepare: () => ItemPrefab("item901", (PopupSpot, Spots.Event(EventType.ITEM_SYNTHESIZE))));
        Scene.Press("slot", 0);
        Scene.Press("slot", 0);
        // With only the open item itself selected, nothing is made.
        Scene.TapWorld(PopupSpot);
        Assert.Equal("item901x1,item902x1", Items);

        // Selects item902 while item901's popup is open; the spot then uses both and leaves only
        // the product, which moves into slot 0.
        Scene.Press("slot", 1);
        Scene.TapWorld(PopupSpot);
        Assert.Equal("item903x1", Items);
        Assert.Equal("『組立品』を手に入れた", Message.text);
        Assert.True(Played("se_synthitem") > 0);
        Assert.Equal("item903", Slot(0).Find("Image").GetComponent<Image>().sprite.name);
        Assert.False(Slot(1).Find("Image").gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TakingApartUsesUpOneAndAddsItsPartsWithTheToolOnlyWhileSelected()
    {
        Play(new[] { "item903", "item903", "item005" }, prepare: () => ItemPrefab("item903",
            (PopupSpot, Spots.Event(EventType.ITEM_DISASSEMBLE)),
            (PopupSpot2, Spots.Event(EventType.ITEM_DISASSEMBLE, "", "item005"))));
        // Two copies of item903 stack in slot 0, which shows the count "2".
        Assert.Equal("2", Slot(0).Find("Text").GetComponent<Text>().text);

        Scene.Press("slot", 0);
        Scene.Press("slot", 0);
        // This spot names item005, so it does nothing until item005 is selected.
        Scene.TapWorld(PopupSpot2);
        Assert.Equal("item903x2,item005x1", Items);
        Scene.Press("slot", 1);
        Scene.TapWorld(PopupSpot2);
        // One item903 is used and both of its parts are added; the message names the part added
        // last.
        Assert.Equal("item903x1,item005x1,item901x1,item902x1", Items);
        Assert.Equal("『部品B』を手に入れた", Message.text);
        // With one item903 left, the count text is empty.
        Assert.Equal(string.Empty, Slot(0).Find("Text").GetComponent<Text>().text);
        Close();

        Scene.Press("slot", 0);
        Scene.Press("slot", 0);
        // This spot needs no tool. The last item903 is taken apart, the slots shift left, and
        // item901 in slot 1 now shows "2".
        Scene.TapWorld(PopupSpot);
        Assert.Equal("item005x1,item901x2,item902x2", Items);
        Assert.Equal("2", Slot(1).Find("Text").GetComponent<Text>().text);
        Assert.False(Slot(3).Find("Image").gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ChangingItem018TurnsItIntoTheEventsItemAndUsesOneItem017()
    {
        Play(new[] { "item017", "item017", "item018" }, prepare: () => ItemPrefab("item018", (PopupSpot, Spots.Event(EventType.ITEM_CHANGE_SELF, "item019"))));
        Scene.Press("slot", 1);
        Scene.Press("slot", 1);
        Scene.TapWorld(PopupSpot);
        // item018 becomes item019 and one item017 is used; the message takes item018's name from
        // the KeyItems table.
        Assert.Equal("item017x1,item019x1", Items);
        Assert.Equal(KeyItems.GetKeyItemFromId("item018").keyNameJP + "からアイテムを取り出した", Message.text);
        Assert.Equal(string.Empty, Slot(0).Find("Text").GetComponent<Text>().text);
        // item019 takes the slot item018 held.
        Assert.Equal("item019", Slot(1).Find("Image").GetComponent<Image>().sprite.name);
        Assert.False(Slot(2).Find("Image").gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DraggingTheItemBarSnapsToCellsAndSetsTheArrows()
    {
        Play(new string[0]);
        // The drags start at the screen point of the bar's grandparent.
        Vector3 bar = Camera.main.WorldToScreenPoint(Scene.ItemBar.parent.parent.position);
        float left() => Game.arrowLeft.GetComponent<Image>().color.a;
        float right() => Game.arrowRight.GetComponent<Image>().color.a;

        Scene.Drag(bar.x, bar.y, bar.x - 300, bar.y);
        // A 300-unit drag settles on a whole cell: -280 is two cells of 140.
        Assert.Equal(-280f, Scene.ItemBar.anchoredPosition.x);
        Assert.True(left() > 0 && right() > 0);

        Scene.Drag(bar.x, bar.y, bar.x - 2400, bar.y);
        // 2400 units is over 17 cells, but the bar stops at 16 cells, -2240, with the right arrow
        // faded out.
        Assert.Equal(-16 * 140f, Scene.ItemBar.anchoredPosition.x);
        Assert.True(left() > 0 && right() == 0);

        // Dragging back by more than the way travelled stops at 0, with the left arrow faded out.
        Scene.Drag(bar.x, bar.y, bar.x + 2850, bar.y);
        Assert.Equal(0f, Scene.ItemBar.anchoredPosition.x);
        Assert.True(left() == 0 && right() > 0);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ANewItemScrollsItsSlotIntoViewAndEmitsTheEffect()
    {
        string[] ids = KeysOfShippedItems().Take(16).ToArray();
        Play(ids);
        // Slot 15 came in: slots 11 to 15 show, 16 to 19 are still to the right.
        Assert.Equal(-11 * 140f, Scene.ItemBar.anchoredPosition.x);
        Assert.True(Game.arrowLeft.GetComponent<Image>().color.a > 0);
        Assert.True(Game.arrowRight.GetComponent<Image>().color.a > 0);
        var effect = Scene.Root.transform.Find("NewItemEffect");
        // The effect emitted 16 times, one for each item picked up, and it last sits over slot
        // 15's image.
        Assert.Equal(16, effect.GetComponent<ParticleSystem>().EmittedCount);
        Assert.Equal(Slot(15).Find("Image").position.x, effect.position.x);
        Assert.Empty(Engine.Exceptions);
    }

    static string[] KeysOfShippedItems() =>
        File.ReadAllLines(Path.Combine(ShippedResources, "Text", "items.txt")).Select(l => l.Split('\t')[0]).ToArray();
}
