/*
 * Plays the title screen and the screens around the game through the scene host: the start-over
 * prompt with its save wipe, Continue after a restart, Home from the menu, hints and ending, the
 * quit dialog and back key, the menu save, the sound toggle, the outgoing links and share text,
 * and banner visibility per screen. The helpers tap through messages and story pages with capped
 * loops, and PlayIntoCloseUp builds a save with an item, flags and a close-up room that the
 * Continue and start-over tests then inspect. Waits are in seconds of scene time, sized to the
 * transitions being crossed.
 */
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using SaveGameFree;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The title, the menu and the screens around the game.
public class TitleTests : GameTest
{
    // The first room: item005 to pick up at (1, -1) and the ending's key event at (-1, -1); the living room: a spot
    // at (-1, 1) into its close-up.
    static void Rooms(GameScene scene)
    {
        Spots.Room("bg_game01_01", view =>
        {
            // An Object child under the pickup event makes the pickup write the "bg_game01_01
            // Event1 Object object005" flag checked after restart.
            Spots.Child(Spots.Add(view, "Event1", "MainRoom", new Vector3(1, -1, 0), Spots.Event(EventType.GET_ITEM, "item005")), "Object", "object005");
            Spots.Add(view, "Event2", "MainRoom", new Vector3(-1, -1, 0), Spots.Event(EventType.KEY_EVENT, "ke023"));
        });
        // bg_game01_02a is the close-up room id that Continue must return to.
        Spots.Room("bg_game01_02", view => Spots.Add(view, "Event2", "MainRoom", new Vector3(-1, 1, 0),
            Spots.Event(EventType.MOVE_SUB_ROOM, "bg_game01_02a")));
    }

    /// <summary>
    /// Taps until the message area closes, with at most 10 taps so a message that never closes
    /// still ends the loop.
    /// </summary>
    void Dismiss()
    {
        for (int i = 0; i < 10 && Game.MessageArea.activeSelf; i++)
        {
            Scene.Tap(100, 100);
        }
    }

    /// <summary>
    /// Taps the screen centre until the story closes, capped at 50 taps.
    /// </summary>
    void PageStory()
    {
        for (int i = 0; i < 50 && Game.StoryDialog.activeSelf; i++)
        {
            Scene.Tap(375, 667);
        }
    }

    /// <summary>
    /// Presses a button, then advances scene time by wait seconds so its transition can finish.
    /// </summary>
    void Press(string button, float wait)
    {
        Scene.Press(button);
        Scene.Wait(wait);
    }

    // A new game played into a save: item005 picked up, then the living room's close-up entered.
    void PlayIntoCloseUp()
    {
        NewGame(Rooms);
        Dismiss();
        // Taps item005's spot, then closes what the pickup opened and moves right into the living
        // room.
        Scene.TapWorld(new Vector3(1, -1, 0));
        Press("ButtonClickForClose", 0);
        Press("ButtonClickForRight", 1);
        Dismiss();
        Scene.TapWorld(new Vector3(-1, 1, 0));
        Scene.Wait(1);
    }

    /// <summary>
    /// Single requires exactly one banner for the position, so a missing or duplicate banner fails
    /// here.
    /// </summary>
    bool Shown(AdPosition position) => BannerView.All.Single(b => b.Position == position).IsShown;

    /// <summary>
    /// The menu banner is a separate component on MenuAdArea, not a BannerView.
    /// </summary>
    bool MenuBannerShown => Game.MenuAdArea.GetComponent<ZucksBanner>().IsShown;

    [Fact]
    public void StartWithSaveAsksThenWipesIntoOpeningStorySeenOnce()
    {
        PlayIntoCloseUp();
        Press("ButtonClickForHome", 2);
        Scene.Press("ButtonClickForStart");
        // With a save present, Start asks before wiping anything.
        Assert.True(Game.initDialog.activeSelf);
        Assert.Equal("セーブデータを削除して\n最初からやり直しますか？", Game.initDialog.transform.Find("Container/ConstInitLabel").GetComponent<Text>().text);
        Scene.Press("ButtonClickForInitCancel");
        Assert.False(Game.initDialog.activeSelf);
        Assert.True(Game.topView.activeSelf);
        // Cancel keeps the save, so the one picked item is still there.
        Assert.Single(Game.saveData.itemDatas);

        Scene.Press("ButtonClickForStart");
        // OK wipes the save: the item list is emptied, the first item slot's image is hidden, and
        // the opening story plays again.
        Press("ButtonClickForInitOk", 2);
        Assert.False(Game.initDialog.activeSelf || Game.topView.activeSelf);
        Assert.True(Game.StoryDialog.activeSelf);
        Assert.Equal("bg_game01_01", Scene.Rooms.CurrentRoomItem.roomId);
        Assert.Empty(Game.saveData.itemDatas);
        Assert.False(Scene.ItemBar.GetChild(0).Find("Image").gameObject.activeSelf);
        PageStory();
        Scene.Wait(8);
        Dismiss();

        // The opening story, once seen after the wipe, does not come back at Continue.
        Press("ButtonClickForHome", 2);
        // 3.1 s is enough for Continue's transition to release touch.
        Press("ButtonClickForContinue", 3.1f);
        Assert.False(Game.StoryDialog.activeSelf);
        Assert.False(Game.restrictTouchFlag);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ContinueAfterRestartReturnsToSavedCloseUpItemsAndFlags()
    {
        PlayIntoCloseUp();
        Boot(Rooms);
        Assert.True(Game.topView.activeSelf);
        // At 2.9 s touch is still blocked, and 0.2 s later it is free, so the block ends between
        // those two times.
        Press("ButtonClickForContinue", 2.9f);
        Assert.True(Game.restrictTouchFlag);
        Scene.Wait(0.2f);
        Assert.False(Game.restrictTouchFlag);
        Assert.False(Game.topView.activeSelf || Game.StoryDialog.activeSelf);
        Assert.Equal("bg_game01_02a", Scene.Rooms.CurrentRoomItem.roomId);
        Assert.True(Scene.Rooms.CurrentSubRoomRect.activeInHierarchy);
        Assert.Equal("item005", Game.saveData.itemDatas.Single().keyId);
        Assert.True(Scene.ItemBar.GetChild(0).Find("Image").gameObject.activeSelf);
        // keM01 is never set directly here, yet it must come back true from the save.
        Assert.True(Game.saveData.gameBoolDatas["keM01"]);
        Assert.True(Game.saveData.gameBoolDatas["bg_game01_01 Event1 Object object005"]);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HomeBringsBackTitleFromMenuHintsAndEnding()
    {
        NewGame(Rooms);
        Dismiss();
        // For both the menu and the hints, Home returns to the title with the main music, and
        // Continue then goes back to the room for the next pass.
        foreach (string screen in new[] { "ButtonClickForMenu", "ButtonClickForHint" })
        {
            Scene.Press(screen);
            Press("ButtonClickForHome", 1.6f);
            Assert.True(Game.topView.activeSelf);
            Assert.False(Game.MenuDialog.activeSelf || Game.HintDialog.activeSelf);
            Assert.Equal("bgm_main", BgmManager.Instance.CurrentAudioSource.clip.name);
            Press("ButtonClickForContinue", 3.1f);
        }

        // The ending: the key event's story, then the ending screen.
        Scene.TapWorld(new Vector3(-1, -1, 0));
        Scene.Wait(5);
        PageStory();
        Scene.Wait(2);
        Assert.True(Game.EndingDialog.activeSelf);
        // No banner of any kind shows on the ending screen.
        AssertBanners(false, false, false);
        Press("ButtonClickForHome", 1.6f);
        Assert.True(Game.topView.activeSelf);
        Assert.False(Game.EndingDialog.activeSelf);
        Assert.Equal("bgm_main", BgmManager.Instance.CurrentAudioSource.clip.name);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void QuitAsksThenEndsAndBackKeyAsksOnlyOnAndroidTitle()
    {
        Boot();
        Text label = Game.finishDialog.transform.Find("Container/ConstFinishLabel").GetComponent<Text>();
        Scene.Press("ButtonClickForFinish");
        Assert.True(Game.finishDialog.activeSelf);
        Assert.Equal("アプリを終了しますか？", label.text);
        Scene.Press("ButtonClickForFinishCancel");
        Assert.False(Game.finishDialog.activeSelf);
        Assert.False(Application.QuitRequested);

        // The language is read when the dialog opens, so the next opening shows the English label.
        Application.systemLanguage = SystemLanguage.English;
        BackKey();
        Assert.True(Game.finishDialog.activeSelf);
        Assert.Equal("Do you want to finish?", label.text);
        Scene.Press("ButtonClickForFinishOk");
        Assert.True(Application.QuitRequested);

        // Not Android, or not on the title: the back key does nothing.
        Scene.Press("ButtonClickForFinishCancel");
        // Leaving Android while the title is showing turns the back key into a no-op.
        Application.platform = RuntimePlatform.IPhonePlayer;
        BackKey();
        Assert.False(Game.finishDialog.activeSelf);
        Application.platform = RuntimePlatform.Android;
        Press("ButtonClickForStart", 2);
        BackKey();
        Assert.False(Game.finishDialog.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Holds Escape for one frame and releases it for one frame, so both the press and the release
    /// are seen.
    /// </summary>
    void BackKey()
    {
        Input.SetKey(KeyCode.Escape, true);
        Scene.Wait(GameScene.FrameTime);
        Input.SetKey(KeyCode.Escape, false);
        Scene.Wait(GameScene.FrameTime);
    }

    [Fact]
    public void MenuOpensAndClosesWithSaveOnlyWhileTouchIsFree()
    {
        Boot();
        Press("ButtonClickForStart", 2);
        Scene.Press("ButtonClickForMenu");
        Assert.False(Game.MenuDialog.activeSelf);
        PageStory();
        Scene.Wait(8);
        // While the story plays, Menu is ignored and the save file still reads saved as false.
        Assert.False(Saver.Load<SaveData>("SAVE_V1.0.0").saved);

        Scene.Press("ButtonClickForMenu");
        Assert.True(Game.MenuDialog.activeSelf);
        Assert.True(Saver.Load<SaveData>("SAVE_V1.0.0").saved);
        // The file is deleted first, so finding it again after Close proves that closing the menu
        // writes the save too.
        File.Delete(Path.Combine(DataFolder, "SAVE_V1.0.0"));
        Scene.Press("ButtonClickForMenuClose");
        Assert.False(Game.MenuDialog.activeSelf);
        Assert.True(Saver.Load<SaveData>("SAVE_V1.0.0").saved);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SoundToggleMutesEffectsAndSurvivesRestart()
    {
        Boot();
        Scene.Press("ButtonClickForSound");
        // Pressing PR after the toggle makes a button sound whose playing or silence AssertSound
        // checks.
        Scene.Press("ButtonClickForPR");
        AssertSound(true);
        Boot();
        AssertSound(true);
        Scene.Press("ButtonClickForSound");
        Scene.Press("ButtonClickForPR");
        AssertSound(false);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// The muted state must agree everywhere: the SOUND pref, the BGM volume, both button sprites,
    /// and whether se_button1 has ever played.
    /// </summary>
    void AssertSound(bool muted)
    {
        string state = muted ? "off" : "on";
        Assert.Equal(muted, PlayerPrefsX.GetBool("SOUND"));
        Assert.Equal(muted ? 0f : 1f, BgmManager.Instance.CurrentAudioSource.volume);
        Assert.Equal("bt_menu_sound_" + state + "(Clone)", Game.soundButtonForMenu.GetComponent<Image>().sprite.name);
        Assert.Equal("bt_sound_" + state + "(Clone)", Game.soundButton.GetComponent<Image>().sprite.name);
        Assert.Equal(muted, !SeManager.Instance.GetComponents<AudioSource>().Any(a => a.clip.name == "se_button1" && a.PlayCount > 0));
    }

    [Fact]
    public void ReportReviewMoreAppsAndPrOpenTheirUrls()
    {
        Boot();
        // The first Report press happens in Japanese and the second in English, so urls[0] and
        // urls[1] differ only by language.
        Scene.Press("ButtonClickForReport");
        Application.systemLanguage = SystemLanguage.English;
        foreach (string button in new[] { "ButtonClickForReport", "ButtonClickForReview", "ButtonClickForMoreApps", "ButtonClickForPR" })
        {
            Scene.Press(button);
        }
        var urls = Application.OpenedUrls;
        // The subject is its prefix, the title and the version; the body ends with the device's lines.
        string[] prefixes = { "不具合報告：", "Defect Report：" };
        string[] languages = { "Japanese", "English" };
        // Each mail link's subject starts with its language's prefix and carries the version in
        // parentheses, and the body ends with the version and language lines.
        for (int i = 0; i < 2; i++)
        {
            Assert.StartsWith("mailto:bugreport@escapegame.example?subject=" + System.Uri.EscapeDataString(prefixes[i]), urls[i]);
            Assert.Contains(System.Uri.EscapeDataString("(1.0.0)") + "&body=", urls[i]);
            Assert.EndsWith(System.Uri.EscapeDataString("Ver      : 1.0.0\nLanguage : " + languages[i] + "\n"), urls[i]);
        }
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", urls[2]);
        Assert.StartsWith("https://play.google.com/store/apps/developer?id=", urls[3]);
        Assert.Equal("http://promo.example/pr/promotion.html", urls[4]);
        // Exactly five links open; no button opens anything more.
        Assert.Equal(5, urls.Count);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ShareHandsJapaneseOrEnglishTextWithTheStorePageToTheShareSheet()
    {
        Boot();
        Scene.Press("ButtonClickForShare");
        Assert.Equal("アプリをシェアする", AndroidSocialGate.LastCaption);
        string[] japanese = AndroidSocialGate.LastMessage.Split('\n');
        // The message's second line is the store page, kept to check the English message ends with
        // the same link.
        string storePage = japanese[1];
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", storePage);
        Assert.StartsWith("#脱出ゲーム ", japanese[2]);
        Application.systemLanguage = SystemLanguage.English;
        Scene.Press("ButtonClickForShare");
        Assert.Equal("App Share", AndroidSocialGate.LastCaption);
        Assert.EndsWith("\n" + storePage + "\n#EscapeGame #Escape", AndroidSocialGate.LastMessage);
        // Both shares reach the share sheet, and neither sets a subject.
        Assert.Equal(2, AndroidSocialGate.ShareCount);
        Assert.Equal(string.Empty, AndroidSocialGate.LastSubject);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BannersFollowTheScreen()
    {
        Boot();
        // The flags are top, bottom and menu; the title shows only the top banner.
        AssertBanners(true, false, false);
        Press("ButtonClickForStart", 2);
        AssertBanners(false, false, false);
        PageStory();
        Scene.Wait(8);
        AssertBanners(true, true, false);
        Scene.Press("ButtonClickForMenu");
        AssertBanners(false, false, true);
        Scene.Press("ButtonClickForMenuClose");
        AssertBanners(true, true, false);
        Scene.Press("ButtonClickForHint");
        // The hint screen keeps only the bottom banner.
        AssertBanners(false, true, false);
        Scene.Press("ButtonClickForHintClose");
        AssertBanners(true, true, false);

        // Debug mode shows no banners and hides all three ad areas.
        Boot(scene => scene.Game.DebugMode = true);
        AssertBanners(false, false, false);
        Assert.False(Game.HeaderAdArea.activeSelf || Game.FooterAdArea.activeSelf || Game.MenuAdArea.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    void AssertBanners(bool top, bool bottom, bool menu)
    {
        // All three are compared as one tuple, so a failure reports every banner's state together.
        Assert.Equal((top, bottom, menu), (Shown(AdPosition.Top), Shown(AdPosition.Bottom), MenuBannerShown));
    }
}
