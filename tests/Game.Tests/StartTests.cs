/*
 * Drives a first launch through the scene host. Boot shows the title with the main music, a top
 * banner and a freshly written save. Start hides the title, the opening story is paged by tapping
 * the screen centre, and after the transition the first room is built with its message area open.
 * One more tap must change the message line.
 */
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The start: the scene boots to the title, and a new game plays the opening story into the first room.
public class StartTests : GameTest
{
    [Fact]
    public void BootsToTitleThenOpeningStoryLandsInFirstRoom()
    {
        Boot();
        Assert.True(Game.topView.activeSelf);
        Assert.Equal("bgm_main", BgmManager.Instance.CurrentAudioSource.clip.name);
        Assert.True(BgmManager.Instance.CurrentAudioSource.isPlaying);
        Assert.Contains(BannerView.All, b => b.Position == AdPosition.Top && b.IsShown);
        Assert.True(File.Exists(Path.Combine(DataFolder, "SAVE_V1.0.0")));

        Scene.Press("ButtonClickForStart");
        Scene.Wait(2f);
        Assert.False(Game.topView.activeSelf);
        var story = Game.StoryDialog.transform.Find("Container/StoryItems/Text").GetComponent<Text>();
        var pages = new System.Collections.Generic.List<string>();
        // Taps go on only while the story dialog is open, and at most 20 of them, so a dialog that
        // never closes ends the loop; only distinct page texts are counted.
        for (int i = 0; i < 20 && Game.StoryDialog.activeSelf; i++)
        {
            if (!pages.Contains(story.text))
            {
                pages.Add(story.text);
            }
            Scene.Tap(375, 667);
        }
        Assert.Equal(StoryItems.GetStoryListFromId("story001").Count, pages.Count);
        // Eight seconds covers the move from the story into the first room.
        Scene.Wait(8f);
        Assert.Equal("bg_game01_01", Scene.Rooms.CurrentRoomItem.roomId);
        Assert.NotNull(Scene.Rooms.BaseRoom.transform.Find("bg_game01_01"));
        Text message = Game.MessageArea.transform.Find("Text").GetComponent<Text>();
        Assert.True(Game.MessageArea.activeSelf);
        string first = message.text;

        // A tap through the engine's input reaches GameManager.OnGestureDown and dismisses one line.
        Scene.Tap(375, 667);
        // A changed text shows the tap was taken as a gesture and moved to the next line.
        Assert.NotEqual(first, message.text);
        Assert.Empty(Engine.Exceptions);
    }
}
