/*
 * Covers the main game loop: the start from the menu with upgrades, the waves, firing the
 * launchers, the HUD buttons, game over and the Game Over screen. Enemy is the shared way to place
 * a still missile, and Launchers gives the launchers in left-to-right order. The tests check state
 * through LevelManager fields, PlayerPrefs, the scene name, the cursor texture and the texts on
 * screen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Sorting by x makes index 0 the left launcher (x -25) and index 1 the right one (x 25).
    /// </summary>
    static List<MainBuilding> Launchers(LevelManager level) { return level.launchers.OrderBy(l => l.transform.position.x).ToList(); }

    /// <summary>A still enemy missile of the given kind at a point of the battlefield.</summary>
    public static GameObject Enemy(LevelManager level, int kind, Vector3 at)
    {
        // The level multiplier is set to 0 during the spawn wait, so the missile's start-up does
        // not move it. The saved multiplier is then restored, and the position is set again to put
        // the missile exactly at the chosen point.
        float speed = level.speedMultiplier;
        level.speedMultiplier = 0;
        var m = (GameObject)Object.Instantiate(level.enemyPrefabs[kind], at, Quaternion.identity);
        m.transform.parent = level.missilesHolder;
        Play.Wait(0.02f);
        level.speedMultiplier = speed;
        m.transform.position = at;
        return m;
    }

    [Fact]
    public void StartPlacesTheBaseWithUpgradesBonusesAndTips()
    {
        Play.Start("Main Menu", ("playCount", 2), ("capacityUpgrade", 2), ("reloadUpgrade", 1), ("counterSpeedUpgrade", 1), ("bonusIntervalUpgrade", 2), ("bonusCapacityUpgrade", 1), ("Building4", 3));
        Play.Click(100, 200);
        // Only bonus slots 0 and 2 are set, to 0 and 4. That gives the two crates with the health
        // and nuke textures, in that order.
        UserData.selectedBonuses[0] = 0;
        UserData.selectedBonuses[2] = 4;
        Play.Click(707, 238);
        LevelManager level = Play.Level;
        // The tips panel holds the game pending at a time scale of 0.0001, and starting a game
        // raises playCount from 2 to 3.
        Assert.True(LevelManager.isPending);
        Assert.Equal(0.0001f, Time.timeScale);
        Assert.True(Play.Shows("CLOSE"));
        Assert.Equal(3, PlayerPrefs.GetInt("playCount"));
        string[] names = Enumerable.Range(0, 5).Select(i => level.buildingsHolder.GetChild(i).name).ToArray();
        Assert.Equal(new[] { "Mine(Clone)", "Missile Launcher(Clone)", "Shield Generator(Clone)", "Missile Launcher(Clone)", "Missile Depot(Clone)" }, names);
        Assert.Equal(new[] { -50f, -25, 0, 25, 50 }, Enumerable.Range(0, 5).Select(i => level.buildingsHolder.GetChild(i).position.x));
        Assert.Equal(new[] { "textureHealth", "textureNuke" }, level.bonusHolder.GetComponentsInChildren<Payload>().Select(p => p.crateMesh.renderer.material.mainTexture.name));
        Play.Wait(0.02f);
        // These upgrade levels give a reloadRate of 24, a counterSpeed of 72, a bonusInterval of
        // 20, a bonusCapacity of 6 and 28 ammo per launcher.
        Assert.Equal(24f, level.reloadRate, 3);
        Assert.Equal(72f, level.counterSpeed, 3);
        Assert.Equal(20f, level.bonusInterval);
        Assert.Equal(6f, level.bonusCapacity);
        Assert.Equal(new[] { "28", "28" }, Launchers(level).Select(l => l.ammoDisplay.text));
        // The two clicks close the tips, which sets the time scale back to 1 and saves showTips as
        // 0.
        Play.Click(496, 316);
        Play.Click(400, 316);
        Assert.False(LevelManager.isPending);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("showTips"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void WavesComeAfterTheBreakAndSendCallsTheNextForCoins()
    {
        LevelManager level = Play.Game();
        Assert.True(Play.Shows("Wave 1"));
        // No missile appears in the first 3.2 seconds. By 3.5 seconds the siren plays, the speed
        // is 1.1 and waveReached is saved as 1. By 5 seconds one to three missiles are in play.
        Play.Wait(3.2f);
        Assert.Equal(0, level.missilesHolder.childCount);
        Play.Wait(0.3f);
        Assert.True(level.siren.audio.isPlaying);
        Assert.Equal(1.1f, level.speedMultiplier);
        Assert.Equal(1, PlayerPrefs.GetInt("waveReached"));
        Play.Wait(1.5f);
        Assert.InRange(level.missilesHolder.childCount, 1, 3);
        Assert.False(level.waveActive);
        // Calling the next wave early while the first is still on screen pays 50 coins and moves
        // the wave to 2.
        Play.Click(655, 18);
        Assert.Equal(50, level.coins);
        Assert.True(Play.Shows("+50") && Play.Shows("Wave 2"));
        Assert.Equal(2, UserData.waveReached);
    }

    [Fact]
    public void WaveTableAndSpeedSteps()
    {
        LevelManager level = Play.Game();
        MethodInfo setWave = typeof(LevelManager).GetMethod("SetWave", BindingFlags.NonPublic | BindingFlags.Instance);
        FieldInfo list = typeof(LevelManager).GetField("waveList", BindingFlags.NonPublic | BindingFlags.Instance);
        // Each listed wave must produce exactly these missile kinds, in any order, together with
        // its speed step. SetWave also raises waveCount by 1.
        var expect = new Dictionary<int, (int[] kinds, float speed)>
        {
            { 5, (Enumerable.Repeat(0, 15).ToArray(), 1.1f) },
            { 10, (Enumerable.Repeat(1, 5).ToArray(), 1.2f) },
            { 15, (Enumerable.Repeat(2, 10).ToArray(), 1.3f) },
            { 40, (Enumerable.Repeat(6, 6).ToArray(), 1.6f) },
            { 50, (Enumerable.Repeat(7, 5).ToArray(), 1.65f) },
        };
        foreach (var e in expect)
        {
            level.waveCount = e.Key;
            setWave.Invoke(level, null);
            Assert.Equal(e.Value.kinds, ((List<int>)list.GetValue(level)).OrderBy(k => k));
            Assert.Equal(e.Value.speed, level.speedMultiplier);
            Assert.Equal(e.Key + 1, level.waveCount);
        }
        level.waveCount = 3;
        setWave.Invoke(level, null);
        // Wave 3 is not in the fixed table and only its size of 1 to 5 missiles is checked.
        Assert.InRange(((List<int>)list.GetValue(level)).Count, 1, 5);
        // While slow time is active, SetWave stores the new speed of 1.4 for wave 20 in
        // originalSpeed and leaves speedMultiplier at 1.1.
        level.bonusSlowActive = true;
        level.waveCount = 20;
        setWave.Invoke(level, null);
        Assert.Equal(1.1f, level.speedMultiplier);
        Assert.Equal(1.4f, level.originalSpeed);
    }

    [Fact]
    public void AClickFiresTheNearestLauncherAndTheBurstScores()
    {
        LevelManager level = Play.Game();
        List<MainBuilding> launchers = Launchers(level);
        GameObject a = Enemy(level, 0, new Vector3(20, 40, 0)), b = Enemy(level, 0, new Vector3(21, 41, 0));
        // A click at x 20 is nearest the right launcher at x 25, so only that one drops from 15 to
        // 14. The burst kills both missiles about 1.4 units apart, for a score of 20, 4 coins and
        // "2 Hits". The ammo is back to 15 within 6 seconds.
        Play.ClickAt(new Vector3(20, 40, 0));
        Assert.Equal(new[] { "15", "14" }, launchers.Select(l => l.ammoDisplay.text));
        Assert.True(GameObject.Find("Target(Clone)") && GameObject.Find("Counter Missile(Clone)"));
        Assert.Equal(20f, GameObject.Find("Crosshair").transform.position.x, 0);
        Play.Wait(1.5f);
        Assert.False(a.GetComponent<Missle>().alive || b.GetComponent<Missle>().alive);
        Assert.Equal(20, level.score);
        Assert.Equal(4, level.coins);
        Assert.True(Play.Shows("2 Hits") && Play.Shows("+4"));
        Assert.False(GameObject.Find("Target(Clone)"));
        Play.Wait(6);
        Assert.Equal("15", launchers[1].ammoDisplay.text);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void LauncherChoiceHeightLimitsAndEmptyAmmo()
    {
        LevelManager level = Play.Game();
        List<MainBuilding> launchers = Launchers(level);
        Enemy(level, 0, new Vector3(-20, 40, 0));
        Play.Wait(0.2f);
        // With the right launcher empty, a click near it fires from the left one instead.
        launchers[1].ammoCount = 0;
        Play.ClickAt(new Vector3(20, 40, 0));
        Assert.Equal(14, launchers[0].ammoCount);
        Assert.Equal("laserCrosshair", Engine.CursorTexture.name);
        Play.Wait(0.3f);
        // Clicks at height 75 and at height 6 show the x cursor and fire nothing, so the left ammo
        // stays at 14.
        Play.ClickAt(new Vector3(20, 75, 0));
        Assert.Equal("xCrosshair", Engine.CursorTexture.name);
        Play.Wait(0.3f);
        Play.ClickAt(new Vector3(20, 6, 0));
        Assert.Equal("xCrosshair", Engine.CursorTexture.name);
        Assert.Equal(14, launchers[0].ammoCount);
        Play.Wait(0.3f);
        launchers[0].ammoCount = 0;
        Play.ClickAt(new Vector3(20, 40, 0));
        // With both launchers empty, the cursor turns to noAmmoCrosshair and nothing is fired: the
        // only object under Missiles is the enemy. The normal cursor is back within 0.5 seconds.
        Assert.Equal("noAmmoCrosshair", Engine.CursorTexture.name);
        Assert.Equal(1, GameObject.Find("Missiles").transform.childCount);
        Play.Wait(0.5f);
        Assert.Equal("laserCrosshair", Engine.CursorTexture.name);
    }

    [Fact]
    public void HudMutePauseAndQuit()
    {
        LevelManager level = Play.Game(("sfx", 0.8f), ("music", 0.6f));
        Assert.True(Play.Shows("score") && Play.Shows("Wave 1"));
        AudioSource music = GameObject.Find("Music(Clone)").audio;
        // Mute sets the listener and the music volume to 0 and saves mute as 1. Unmuting restores
        // the saved sfx level of 0.8 and music level of 0.6.
        Play.Click(53, 18);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0f, music.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("mute"));
        Play.Click(53, 18);
        Assert.Equal(0.8f, AudioListener.volume, 3);
        Assert.Equal(0.6f, music.volume, 3);
        Assert.Equal(0, PlayerPrefs.GetInt("mute"));
        Play.Click(23, 18);
        Assert.True(Play.Shows("GAME IS PAUSED"));
        Assert.Equal(0.0001f, Time.timeScale);
        Play.Click(400, 225);
        Assert.Equal(1f, Time.timeScale);
        Play.Click(23, 18);
        // While paused, Escape resumes the game. The quit path from the pause menu goes to the
        // Main Menu.
        Play.Escape();
        Assert.False(LevelManager.isPaused);
        Play.Click(23, 18);
        Play.Click(400, 303);
        Assert.Equal("Main Menu", Engine.Scene);
        float angle = 0;
        Play.Game();
        Play.Wait(2);
        // After 2 seconds in a new game, the search light's pitch must lie between 270 and 345
        // degrees.
        angle = GameObject.Find("SearchLight").transform.eulerAngles.x;
        Assert.InRange(angle, 270, 345);
    }

    [Fact]
    public void LosingTheLastBuildingSavesAndEndsTheGame()
    {
        LevelManager level = Play.Game(("Coins", 100), ("BestScore", 5));
        Enemy(level, 0, new Vector3(20, 40, 0));
        level.score = 40;
        level.coins = 30;
        UserData.missilesDestroyed = 7;
        // Each building is sent GotHit, which ends the game. The 30 coins earned are added to the
        // 100 saved, the score of 40 replaces the best of 5, firstRun becomes 0 and the kill count
        // is saved.
        foreach (Transform b in level.buildings.Cast<Transform>().ToList()) b.SendMessage("GotHit", 100000f);
        Play.Wait(0.1f);
        Assert.Equal(130, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(40, PlayerPrefs.GetInt("BestScore"));
        Assert.Equal(0, PlayerPrefs.GetInt("firstRun", 1));
        Assert.Equal(7, PlayerPrefs.GetInt("missilesDestroyed"));
        Assert.True(Play.Shows("Mine Destroyed"));
        // The Game Over scene loads between 3.9 and 4.1 seconds after the loss.
        Play.Wait(3.8f);
        Assert.Equal("Game", Engine.Scene);
        Play.Wait(0.2f);
        Assert.Equal("Game Over", Engine.Scene);
        Assert.True(Play.Shows("GAME OVER") && Play.Shows("40") && Play.Shows("30") && Play.Shows("1"));
        Play.Click(400, 366);
        Assert.Equal("Base Editor", Engine.Scene);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void GameOverButtons()
    {
        Play.Start("Game Over");
        // A Game Over screen opened directly shows no retry text, and Escape returns to the Main
        // Menu.
        Assert.False(Play.Shows("retry"));
        Play.Escape();
        Assert.Equal("Main Menu", Engine.Scene);
        Play.Start("Game Over");
        // playCount is set to 2 before the click, and with it the click leads into the Game scene.
        UserData.playCount = 2;
        Play.Click(204, 366);
        Assert.Equal("Game", Engine.Scene);
        Play.Start("Game Over");
        Play.Click(596, 366);
        Assert.Equal("Main Menu", Engine.Scene);
    }
}
