/*
 * Drives the main menu, the tutorial and the how-to-play pages through Play, which writes a fresh
 * PlayerPrefs file from the given pairs and restarts engine and game state for each test. Clicks
 * use an 800 by 450 screen with y growing downward, as Play.ClickAt maps it. Each test checks
 * where a click or Escape leads and what is stored afterwards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SavedProgressLoadsWhenTheMenuWakes()
    {
        // Play.Start writes each pair as an int or float line of the test's own prefs file.
        Play.Start("Main Menu", ("BestScore", 1234), ("Coins", 560), ("Building2", 5), ("laserUpgrade", 3), ("showTips", 0));
        Assert.Equal(1234, UserData.bestScore);
        Assert.Equal(560, UserData.coins);
        // Only index 2 was saved (5); the other entries are what the menu has with no saved value.
        Assert.Equal(new[] { 1, 0, 5, 0, 1 }, UserData.buildings);
        Assert.Equal(3, UserData.laserUpgrade);
        Assert.False(UserData.showTips);
        // No playCount was saved, so -1 is the value for a first launch.
        Assert.Equal(-1, UserData.playCount);
        Assert.Empty(Play.Errors);
    }

    [Theory]
    [InlineData(null, "Tutorial")]
    [InlineData(0, "Game")]
    [InlineData(2, "Base Editor")]
    public void PlayGoesWhereThePlayCountLeads(int? playCount, string scene)
    {
        if (playCount == null) Play.Start("Main Menu");
        else Play.Start("Main Menu", ("playCount", playCount.Value));
        // The same point is PLAY in every case; only the saved playCount picks the scene.
        Play.Click(100, 200);
        Assert.Equal(scene, Engine.Scene);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void OptionsStoreTheSlidersAndTips()
    {
        Play.Start("Main Menu");
        UserData.mute = true;
        Play.Click(100, 255);
        Assert.True(Play.Shows("sfx") && Play.Shows("music"));
        Play.Click(240, 209);
        // The last argument compares to 2 decimal places.
        Assert.Equal(0.5f, AudioListener.volume, 2);
        Assert.True(Camera.main.audio.isPlaying);
        Assert.False(UserData.mute);
        Play.Click(148, 249);
        Assert.Equal(0.1f, GameObject.Find("Music(Clone)").audio.volume, 2);
        Play.Click(132, 289);
        Play.Click(85, 392);
        // A default of -1 makes an unsaved key fail instead of matching a stored value.
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("sfx", -1), 2);
        Assert.Equal(0.1f, PlayerPrefs.GetFloat("music", -1), 2);
        Assert.Equal(0, PlayerPrefs.GetInt("showTips"));
        Assert.True(Play.Shows("PLAY"));
    }

    [Fact]
    public void HowToPlayAndCredits()
    {
        Play.Start("Main Menu");
        Play.Click(100, 305);
        Assert.True(Play.Shows("Alex Rivera") && Play.Shows("Sam Porter"));
        Play.Click(85, 392);
        Assert.False(Play.Shows("Alex Rivera"));
        Play.Click(100, 280);
        Assert.Equal("How to Play", Engine.Scene);
    }

    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        Play.Start("Main Menu");
        Play.Click(100, 255);
        // The first Escape only closes options; the second brings up the quit question.
        Play.Escape();
        Assert.True(Play.Shows("OPTIONS"));
        Play.Escape();
        Assert.True(Play.Shows("Do you want to quit?"));
        Play.Click(550, 240);
        Assert.True(Play.Shows("PLAY"));
        Play.Escape();
        Play.Escape();
        Assert.True(Engine.QuitRequested);
        // A fresh start tests the confirm button apart from the Escape path above.
        Play.Start("Main Menu");
        Play.Escape();
        Play.Click(250, 240);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void StoreButtonHandsThePageItsScript()
    {
        Play.Start("Main Menu");
        Play.Click(150, 400);
        Assert.Contains(Engine.Log, l => l.StartsWith("ExternalEval: window.open("));
    }

    [Fact]
    public void MusicIsMadeOnceAndKeptAcrossScenes()
    {
        Play.Start("Main Menu", ("music", 0.4f));
        AudioSource music = GameObject.Find("Music(Clone)").audio;
        // The volume is read after a tenth of a second of play, not on the first frame.
        Play.Wait(0.1f);
        Assert.Equal(0.4f, music.volume, 3);
        Play.Click(100, 280);
        UserData.mute = true;
        Play.Escape();
        Assert.Equal("Main Menu", Engine.Scene);
        // Returning to the menu must not make a second music object, and the first must still
        // exist.
        Assert.Single(Engine.Objects, o => o.name == "Music(Clone)");
        Assert.True(music);
        Assert.Equal(0f, music.volume);
    }

    [Fact]
    public void PortalLoginArrivesThroughThePage()
    {
        Play.Start("Main Menu");
        Assert.Contains(Engine.Log, l => l.Contains("initAPI('KongObj', 'OnKongregateAPILoaded')"));
        // The payload is split on "|" into user id, name and token.
        Program.Command(new[] { "message", "KongObj", "OnKongregateAPILoaded", "7|ann|tok" });
        Kong kong = Play.Find<Kong>("KongObj");
        Assert.True(kong.isKongregate);
        Assert.Equal(7, kong.userId);
        Assert.Equal("ann", kong.username);
        Assert.Equal("tok", kong.gameAuthToken);
        Play.Click(100, 280);
        // The same instance survives the scene change.
        Assert.Same(kong, Play.Find<Kong>("KongObj"));
    }

    [Fact]
    public void TutorialPagesThenGameWithTheFixedLayout()
    {
        Play.Start("Main Menu");
        UserData.buildings = new[] { 0, 0, 0, 0, 0 };
        Play.Click(100, 200);
        Play.Click(734, 211);
        Assert.True(Play.Shows(Lang.tutorialTexts[1]));
        Play.Click(64, 211);
        Assert.True(Play.Shows(Lang.tutorialTexts[0]));
        // From page 0, 11 forward clicks reach the last page, which shows "done"; one more loads
        // Game.
        for (int i = 0; i < 11; i++) Play.Click(734, 211);
        Assert.True(Play.Shows("done"));
        Play.Click(734, 211);
        Assert.Equal("Game", Engine.Scene);
        Assert.Equal(new[] { 1, 0, 2, 0, 1 }, UserData.buildings);
        Assert.True(UserData.playCount >= 0);
        foreach (bool skip in new[] { true, false })
        {
            Play.Start("Tutorial");
            // Both the skip button and Escape must lead to Game.
            if (skip) Play.Click(766, 429); else Play.Escape();
            Assert.Equal("Game", Engine.Scene);
            Assert.True(UserData.playCount >= 0);
        }
    }

    [Fact]
    public void HowToPlayEndsOnThePageBeforeTheLast()
    {
        Play.Start("How to Play");
        // Ten clicks reach page 10, which here already shows "done", one page earlier than the
        // tutorial.
        for (int i = 0; i < 10; i++) Play.Click(734, 211);
        Assert.True(Play.Shows(Lang.tutorialTexts[10]) && Play.Shows("done"));
        Play.Click(734, 211);
        Assert.Equal("Main Menu", Engine.Scene);
        // -5 as the default tells a written 0 from a missing key.
        Assert.Equal(0, PlayerPrefs.GetInt("playCount", -5));
        Play.Start("How to Play", ("playCount", 4));
        UserData.playCount = 4;
        Play.Click(766, 429);
        Assert.Equal("Main Menu", Engine.Scene);
        Assert.Equal(4, PlayerPrefs.GetInt("playCount"));
        // On the menu, Escape only asks to quit, so the scene stays.
        Play.Escape();
        Assert.Equal("Main Menu", Engine.Scene);
    }
}
