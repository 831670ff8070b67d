/*
 * Drives the game's hint screen through the test scene: each test starts a game with
 * GameTest.NewGame, presses named buttons, then checks SelectHintController's list and detail
 * views, its two message dialogs, the save data in memory and on disk, and the counters of the
 * fake Maio, nend and AdMob video objects. UnlockWith and AssertUnlocked are used as a pair: the
 * first makes one network report a loaded video and confirms an unlock on the first entry, and the
 * second checks that only the asked-for part opened and that the change reached the SAVE_V1.0.0
 * file. Every test ends by asserting that the engine recorded no exception.
 */
using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using NendUnityPlugin.AD.Video;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The hint screen: the list, the detail view, and unlocking by a rewarded video.
public class HintTests : GameTest
{
    SelectHintController Hints => Scene.Hints;

    /// <summary>
    /// Entry i's button, taken as child i of the list content; the first test shows these children
    /// follow the order of saveData.hintDatas.
    /// </summary>
    Transform Button(int i) => Hints.listParentView.transform.Find("Viewport/Content").GetChild(i);

    /// <summary>
    /// Reads the named lock image on the first entry only; an enabled image means that part is
    /// still locked.
    /// </summary>
    bool LockShown(string image) => Button(0).Find(image).GetComponent<Image>().enabled;

    /// <summary>
    /// Serves both message dialogs, which share the Container/MessageBlock/Message path.
    /// </summary>
    static string Message(GameObject dialog) => dialog.transform.Find("Container/MessageBlock/Message").GetComponent<Text>().text;

    // Pages through the opening story into play (as GameTest.NewGame does after Start).
    void PlayStory()
    {
        Scene.Wait(2f);
        // Taps the screen point (375, 667) once per story page and stops as soon as the story
        // dialog is hidden; the cap of 50 keeps a story that never closes from looping forever.
        for (int page = 0; page < 50 && Game.StoryDialog.activeInHierarchy; page++)
        {
            Scene.Tap(375, 667);
        }
        Scene.Wait(8f);
    }

    [Fact]
    public void HintButtonSavesOpensListOfSavedHintsAndCloseHidesIt()
    {
        NewGame();
        string save = Path.Combine(DataFolder, "SAVE_V1.0.0");
        // The save file is deleted first, so the check below proves that pressing the hint button
        // writes it again.
        File.Delete(save);
        Scene.Press("ButtonClickForHint");
        Assert.True(File.Exists(save));
        Assert.True(Game.HintDialog.activeSelf);
        var content = Hints.listParentView.transform.Find("Viewport/Content");
        Assert.NotEmpty(Game.saveData.hintDatas);
        // One button per saved hint, and each button's title matches the hint at the same index.
        Assert.Equal(Game.saveData.hintDatas.Count, content.childCount);
        for (int i = 0; i < content.childCount; i++)
        {
            Assert.Equal(Game.saveData.hintDatas[i].hintTitleJP, Button(i).Find("TitleText").GetComponent<Text>().text);
        }
        // A new game starts with both the hint and the answer of the first entry locked.
        Assert.True(LockShown("HintLockImage") && LockShown("AnswerLockImage"));

        Scene.Press("ButtonClickForHintClose");
        Assert.False(Game.HintDialog.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void UnlockedHintAndAnswerOpenDetailWithLineBreaksAndBackSlidesBack()
    {
        NewGame();
        Scene.Press("ButtonClickForHint");
        var hint = Game.saveData.hintDatas[0];
        // Sets both flags straight on the save data, with no video, so that both taps below open
        // the detail view.
        hint.unlockHint = hint.unlockAnswer = true;
        // The string holds a backslash followed by n, and the assertion after the tap expects a
        // real line break, so the detail view must convert the pair.
        hint.hintDescriptionJP = "one\\ntwo";
        hint.hintAnswerDescriptionJP = "three\\nfour";
        var text = Hints.detailParentView.transform.Find("Viewport/Content/Text").GetComponent<Text>();
        // The list was already built by the press above, so the fields changed here only show if
        // the detail view reads them when the entry is tapped.
        float x = Hints.parentView.transform.localPosition.x;

        Scene.Press("hint", 0);
        Assert.Equal("one\ntwo", text.text);
        Assert.True(Hints.detailParentView.activeSelf && Hints.backButton.activeSelf);
        Assert.False(Hints.listParentView.activeSelf);
        // Opening the detail view slides parentView 750 to the left, and the back button slides it
        // back to where it started.
        Assert.Equal(x - 750f, Hints.parentView.transform.localPosition.x);

        // The hint screen's back button (GameManager has a room-arrow method of the same name).
        Hints.ButtonClickForBack();
        Assert.Equal(x, Hints.parentView.transform.localPosition.x);
        Assert.True(Hints.listParentView.activeSelf);
        Assert.False(Hints.detailParentView.activeSelf || Hints.backButton.activeSelf);

        Scene.Press("answer", 0);
        Assert.Equal("three\nfour", text.text);
        Assert.Equal(x - 750f, Hints.parentView.transform.localPosition.x);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LockedHintWithNoVideoShowsErrorReloadsEveryNetworkAndCancelCloses()
    {
        NewGame();
        Scene.Press("ButtonClickForHint");
        var nend = NendAdRewardedVideo.Created[0];
        // The counts are recorded before the tap because NewGame and the screen opening may
        // already have asked for loads.
        int maioStarts = Maio.StartCount, nendLoads = nend.LoadCount, admobLoads = RewardBasedVideoAd.Instance.LoadRequestCount;

        Scene.Press("hint", 0);
        Assert.True(Hints.messageDialog2.activeSelf);
        Assert.Equal("動画を視聴して\nヒントを解放しますか？", Message(Hints.messageDialog2));
        Assert.False(Hints.detailParentView.activeSelf);

        // Confirming with no network loaded shows the error text in messageDialog1 and asks each
        // of the three networks to load again, exactly once each.
        Scene.Press("ButtonClickForUnlockOk");
        Assert.False(Hints.messageDialog2.activeSelf);
        Assert.True(Hints.messageDialog1.activeSelf);
        Assert.Equal("動画広告の読み込みができません。時間を空けて再度お試しください", Message(Hints.messageDialog1));
        Assert.Equal(maioStarts + 1, Maio.StartCount);
        Assert.Equal(nendLoads + 1, nend.LoadCount);
        Assert.Equal(admobLoads + 1, RewardBasedVideoAd.Instance.LoadRequestCount);
        Assert.False(Game.saveData.hintDatas[0].unlockHint);
        Assert.True(LockShown("HintLockImage"));

        Scene.Press("answer", 0);
        Assert.Equal("動画を視聴して\n答えを解放しますか？", Message(Hints.messageDialog2));
        // Cancel closes both message dialogs.
        Scene.Press("ButtonClickForUnlockCancel");
        Assert.False(Hints.messageDialog1.activeSelf || Hints.messageDialog2.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    // Opens the hint screen, loads a video on one network, asks for the hint or answer and watches it.
    void UnlockWith(Action load, string which)
    {
        Scene.Press("ButtonClickForHint");
        // The video is made ready after the screen opens and before the entry is tapped, so
        // confirming finds it loaded.
        load();
        Scene.Press(which, 0);
        Scene.Press("ButtonClickForUnlockOk");
    }

    void AssertUnlocked(bool answer)
    {
        var hint = Game.saveData.hintDatas[0];
        // The other part must stay locked, so an unlock that opened both the hint and the answer
        // fails.
        Assert.True(answer ? hint.unlockAnswer : hint.unlockHint);
        Assert.False(answer ? hint.unlockHint : hint.unlockAnswer);
        Assert.False(LockShown(answer ? "AnswerLockImage" : "HintLockImage"));
        Assert.True(LockShown(answer ? "HintLockImage" : "AnswerLockImage"));
        Assert.True(Hints.messageDialog1.activeSelf);
        Assert.Equal(answer ? "答えを解放しました！" : "ヒントを解放しました！", Message(Hints.messageDialog1));
        // Reads the save back from disk, so this checks what was written and not only the object
        // in memory.
        var saved = SaveGameFree.Saver.Load<SaveGameFree.SaveData>("SAVE_V1.0.0").hintDatas[0];
        Assert.True(answer ? saved.unlockAnswer : saved.unlockHint);
    }

    [Fact]
    public void MaioVideoUnlocksHintWhichSurvivesRestart()
    {
        NewGame();
        // A save keeps its room only once the player has moved; else a restart starts a new game.
        Scene.Press("ButtonClickForRight");
        Scene.Wait(1f);
        // A saved hint that the table no longer holds is kept on load, and no table hint comes twice.
        Game.saveData.hintDatas.Add(new SaveGameFree.HintItem { hintId = "hint999" });
        UnlockWith(() => Maio.LoadForTest(), "hint");
        Assert.Equal(1, Maio.ShowCount);
        AssertUnlocked(false);
        Assert.Empty(Engine.Exceptions);

        // Restart on the same data folder: Continue, and the rebuilt list shows the hint unlocked.
        Boot();
        // The whole sequence is compared, so a dropped hint999, a repeated table hint or a changed
        // order all fail.
        Assert.Equal(new[] { HintItems.hintItems[0].hintId, "hint999" }, Game.saveData.hintDatas.Select(h => h.hintId));
        Scene.Press("ButtonClickForContinue");
        Scene.Wait(3.5f);
        Scene.Press("ButtonClickForHint");
        // After Continue the list is rebuilt from the loaded save: the hint is open and the answer
        // is still locked.
        Assert.False(LockShown("HintLockImage"));
        Assert.True(LockShown("AnswerLockImage"));
        Scene.Press("hint", 0);
        // An unlocked hint goes straight to the detail view, with no video prompt.
        Assert.True(Hints.detailParentView.activeSelf);
        Assert.False(Hints.messageDialog2.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NendVideoUnlocksAnswer()
    {
        NewGame();
        UnlockWith(() => NendAdRewardedVideo.Created[0].LoadForTest(), "answer");
        Assert.Equal(1, NendAdRewardedVideo.Created[0].ShowCount);
        AssertUnlocked(true);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AdMobVideoUnlocksHint()
    {
        NewGame();
        UnlockWith(() => RewardBasedVideoAd.Instance.LoadForTest(), "hint");
        Assert.Equal(1, RewardBasedVideoAd.Instance.ShowCount);
        AssertUnlocked(false);
        Assert.Empty(Engine.Exceptions);
    }

    // After "start over" the list must follow the new save, so a later unlock is kept.
    [Fact]
    public void WipeRelocksEveryHintAndLaterUnlockIsKept()
    {
        NewGame();
        // The second UnlockWith presses the hint button again while the screen is open, then
        // unlocks the answer of the same entry.
        UnlockWith(() => Maio.LoadForTest(), "hint");
        UnlockWith(() => Maio.LoadForTest(), "answer");
        // Closes the success message left open by the second unlock.
        Scene.Press("ButtonClickForUnlockCancel");
        Scene.Press("ButtonClickForHintClose");
        Scene.Press("ButtonClickForHome");
        Scene.Wait(2f);
        Scene.Press("ButtonClickForStart");
        // Confirms starting over, which replaces the save.
        Scene.Press("ButtonClickForInitOk");
        PlayStory();

        Scene.Press("ButtonClickForHint");
        var content = Hints.listParentView.transform.Find("Viewport/Content");
        Assert.Equal(Game.saveData.hintDatas.Count, content.childCount);
        Assert.False(Game.saveData.hintDatas[0].unlockHint || Game.saveData.hintDatas[0].unlockAnswer);
        Assert.True(LockShown("HintLockImage") && LockShown("AnswerLockImage"));
        // The tap asks for a video again, which shows the rebuilt list reads the new save's locked
        // flags.
        Scene.Press("hint", 0);
        Assert.True(Hints.messageDialog2.activeSelf);
        Scene.Press("ButtonClickForUnlockCancel");

        UnlockWith(() => RewardBasedVideoAd.Instance.LoadForTest(), "hint");
        // AssertUnlocked reloads the file, so this proves the unlock made after the wipe went into
        // the new save.
        AssertUnlocked(false);
        Assert.Empty(Engine.Exceptions);
    }
}
