/*
 * Drives the game's menus through simulated clicks at fixed screen coordinates and checks the
 * resulting scene, the text and textures on screen, UserData and the saved PlayerPrefs. Each test
 * starts from the main menu with its own saved values. Editor adds a play count and a coin balance
 * to those values and clicks into the base editor. The small helpers name the screen spots that
 * each click targets. Steps within a test depend on their order, since each click acts on whatever
 * panel the clicks before it opened.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BaseTests
{
    /// <summary>The base editor as PLAY reaches it from the menu, past the base tutorial.</summary>
    static BaseEditor Editor(int coins, params (string, object)[] saved)
    {
        // The helper's playCount and Coins pairs come after the test's own pairs, and the click at
        // (100, 200) must land in the editor, as the next assertion checks.
        Play.Start("Main Menu", saved.Concat(new (string, object)[] { ("playCount", 2), ("Coins", coins) }).ToArray());
        Play.Click(100, 200);
        Assert.Equal("Base Editor", Engine.Scene);
        return Camera.main.GetComponent<BaseEditor>();
    }

    /// <summary>
    /// Slots lie 141.5 pixels apart from x = 118 along y = 426, so slot 2 is clicked at (401, 426).
    /// </summary>
    static void Change(int slot) { Play.Click(118 + 141.5f * slot, 426); }
    static void Forward(int times = 1) { for (int i = 0; i < times; i++) Play.Click(568, 209); }
    static void Back(int times = 1) { for (int i = 0; i < times; i++) Play.Click(239, 209); }
    /// <summary>
    /// The same button sits 32 pixels higher (y = 283) when a bonus panel rather than a building
    /// panel is open.
    /// </summary>
    static void SelectOrAdd(bool bonus = false) { Play.Click(317, bonus ? 283 : 315); }
    /// <summary>
    /// Bonus slots lie 43 pixels apart, so slot 1 is clicked at (720, 60).
    /// </summary>
    static void BonusSlot(int slot) { Play.Click(677 + 43 * slot, 60); }
    /// <summary>
    /// Reads the child named Shield under the building that stands first in the spot.
    /// </summary>
    static bool ShieldShown(BaseEditor e, int spot) { return e.spots[spot].GetChild(0).FindChild("Shield").gameObject.activeSelf; }

    [Fact]
    public void SavedBuildingsStandWithShieldsWhileAGeneratorIsPlaced()
    {
        BaseEditor editor = Editor(0, ("Building0", 0), ("Building1", 8));
        string[] names = Enumerable.Range(0, 5).Select(i => editor.spots[i].GetChild(0).name).ToArray();
        Assert.Equal(new[] { "missile launcher(Clone)", "tesla coil(Clone)", "shield generator(Clone)", "missile launcher(Clone)", "mine(Clone)" }, names);
        Assert.True(ShieldShown(editor, 0));
        // Opening spot 2 (the shield generator), stepping back twice to the missile launcher and
        // selecting replaces the generator; after a short wait the mine in spot 4 no longer shows
        // its shield.
        Change(2);
        Back(2);
        SelectOrAdd();
        Play.Wait(0.1f);
        Assert.False(ShieldShown(editor, 4));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void BrowsingShowsEachBuildingAndSelectSavesIt()
    {
        BaseEditor editor = Editor(0, ("healthUpgrade", 2));
        Change(0);
        Assert.True(Play.Shows("mine") && Play.Shows("health\n385") && Play.Shows("shield\n250"));
        // One step back reaches the missile launcher, which draws no back arrow, so it is the
        // first entry; eight steps forward reach the tesla coil, the last entry, with no forward
        // arrow.
        Back();
        Assert.True(Play.Shows("missile launcher"));
        Assert.DoesNotContain(Play.Screen(), l => l.Contains("arrowBackStyle"));
        Forward(8);
        Assert.True(Play.Shows("tesla coil"));
        Assert.DoesNotContain(Play.Screen(), l => l.Contains("arrowForwardStyle"));
        // Six steps back from the tesla coil (index 8) land on index 2, the shield generator,
        // which is the value saved for spot 0.
        Back(6);
        SelectOrAdd();
        Assert.Equal(2, UserData.buildings[0]);
        Assert.Equal(2, PlayerPrefs.GetInt("Building0"));
        // Spot 4 was not touched, yet it reads 1 rather than the -1 default, so selecting also
        // writes spots that did not change.
        Assert.Equal(5, PlayerPrefs.GetInt("Building4", -1) + 4);
        Play.Wait(0.1f);
        Assert.Equal("shield generator(Clone)", editor.spots[0].GetChild(0).name);
    }

    [Fact]
    public void UnlockingTakesCoinsAndOpensUpgrades()
    {
        Editor(2600);
        Change(0);
        // Three steps forward from the mine (index 1) reach locked building 4, priced 2500.
        Forward(3);
        Assert.True(Play.Shows("2500M"));
        Assert.Contains(Play.Screen(), l => l.StartsWith("texture lockTexture"));
        SelectOrAdd();
        // 2600 - 2500 leaves 100 coins, which is then too few for the next locked entry ("funds
        // low").
        Assert.Equal(100, UserData.coins);
        Assert.Equal(1, UserData.unlockedUpgrades[8]);
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedBuilding4"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedUpgrade8"));
        Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
        Assert.True(Play.Shows("a new upgrade is available") && Play.Shows("select"));
        Forward();
        Assert.True(Play.Shows("funds low"));
    }

    [Fact]
    public void UnlockingTheLastBuildingOpensTheLastTwoUpgrades()
    {
        Editor(15000, ("UnlockedBuilding3", 1), ("UnlockedBuilding4", 1), ("UnlockedBuilding5", 1), ("UnlockedBuilding6", 1));
        Change(0);
        // Six steps from index 1 reach building 7; buying it leaves upgrade 13 locked, and only
        // buying building 8 next opens it.
        Forward(6);
        SelectOrAdd();
        Assert.Equal(0, UserData.unlockedUpgrades[13]);
        Forward();
        SelectOrAdd();
        Assert.Equal(1, UserData.unlockedUpgrades[13]);
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedUpgrade14"));
        // All nine buildings read as unlocked: 3 to 6 were saved as unlocked, and 7 and 8 were
        // bought here.
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 1, 1 }, UserData.unlockedBuildings);
    }

    [Fact]
    public void BonusSlotsChargeRefundAndNeedAShield()
    {
        Editor(1000);
        BonusSlot(0);
        Assert.True(Play.Shows("repair buildings") && Play.Shows("200M"));
        Back();
        Assert.DoesNotContain(Play.Screen(), l => l.Contains("arrowBackStyle"));
        Forward(10);
        Assert.True(Play.Shows("tesla missiles"));
        Assert.DoesNotContain(Play.Screen(), l => l.Contains("arrowForwardStyle"));
        Back(10);
        // Repair at 200 takes 1000 down to 800. Swapping slot 0 to the bonus two steps on refunds
        // 200 and charges 250 (750). Bonus 8 in slot 1 costs 350 (400).
        SelectOrAdd(true);
        Assert.Equal(800, UserData.coins);
        BonusSlot(0);
        Assert.True(Play.Shows("remove"));
        Forward(2);
        SelectOrAdd(true);
        Assert.Equal(750, UserData.coins);
        BonusSlot(1);
        Forward(8);
        SelectOrAdd(true);
        Assert.Equal(400, UserData.coins);
        BonusSlot(2);
        Forward(10);
        Assert.True(Play.Shows("funds low"));
        // Removing slot 0's bonus refunds its 250 (400 + 250 = 650).
        BonusSlot(0);
        SelectOrAdd(true);
        Assert.Equal(650, UserData.coins);
        Assert.Equal(new[] { -1, 8, -1 }, UserData.selectedBonuses);
        // Replacing the shield generator with a launcher clears every bonus and refunds bonus 8's
        // 350, giving 1000; a bonus can then no longer be chosen ("need shield").
        Change(2);
        Back(2);
        SelectOrAdd();
        Assert.Equal(1000, UserData.coins);
        Assert.Equal(new[] { -1, -1, -1 }, UserData.selectedBonuses);
        BonusSlot(0);
        Forward();
        Assert.True(Play.Shows("need shield"));
    }

    [Fact]
    public void StartNeedsALauncher()
    {
        Editor(500, ("Building1", 1), ("Building3", 1));
        // The saved layout leaves no missile launcher, so the start button at (707, 238) keeps the
        // editor open and shows the warning.
        Play.Click(707, 238);
        Assert.Equal("Base Editor", Engine.Scene);
        Assert.True(Play.Shows("You must select\nat least one Missile Launcher to play."));
        Change(1);
        Back();
        SelectOrAdd();
        BonusSlot(2);
        Forward(2);
        SelectOrAdd(true);
        Play.Click(707, 238);
        Assert.Equal("Game", Engine.Scene);
        Assert.Equal(0, UserData.buildings[1]);
        Assert.Equal("Crate(Clone)", GameObject.Find("_Bonus Holder").transform.GetChild(0).name);
    }

    [Fact]
    public void UpgradesMainMenuAndEscape()
    {
        Editor(0);
        // (707, 178) opens Upgrades. Escape there returns to the editor, where Change(3) opens a
        // panel.
        Play.Click(707, 178);
        Assert.Equal("Upgrades", Engine.Scene);
        Play.Escape();
        Change(3);
        // This first Escape only closes the building panel and stays in the editor; the next one
        // goes back to the main menu.
        Play.Escape();
        Assert.Equal("Base Editor", Engine.Scene);
        Assert.False(Play.Shows("select"));
        Play.Escape();
        Assert.Equal("Main Menu", Engine.Scene);
        Play.Click(100, 200);
        // (93, 208) is the editor's way back to the main menu.
        Play.Click(93, 208);
        Assert.Equal("Main Menu", Engine.Scene);
    }

    [Fact]
    public void BaseTutorialCoversTheEditorOnEarlyPlays()
    {
        Play.Start("Main Menu", ("playCount", 1));
        Play.Click(100, 200);
        // While playCount is 1, start is drawn as a label until the tutorial ends.
        Assert.Contains(Play.Screen(), l => l.StartsWith("label \"start\""));
        Play.Click(707, 238);
        Assert.Equal("Base Editor", Engine.Scene);
        // (455, 291) steps the tutorial forward and (345, 291) steps it back. Five more steps from
        // text 0 reach the page that offers "done".
        Play.Click(455, 291);
        Assert.True(Play.Shows(Lang.baseTutorialTexts[1]));
        Play.Click(345, 291);
        Assert.True(Play.Shows(Lang.baseTutorialTexts[0]));
        for (int i = 0; i < 5; i++) Play.Click(455, 291);
        Assert.True(Play.Shows("done"));
        Play.Click(455, 291);
        Assert.Equal(2, UserData.playCount);
        Assert.Contains(Play.Screen(), l => l.StartsWith("button \"start\""));
        // Skipping at (400, 330) or pressing Escape also turns start into a button, but unlike
        // finishing, it leaves playCount at 1.
        foreach (bool skip in new[] { true, false })
        {
            Play.Start("Main Menu", ("playCount", 1));
            Play.Click(100, 200);
            if (skip) Play.Click(400, 330); else Play.Escape();
            Assert.Equal(1, UserData.playCount);
            Assert.Contains(Play.Screen(), l => l.StartsWith("button \"start\""));
        }
    }

    /// <summary>
    /// A grid of three columns 258.3 pixels apart and rows 47 pixels apart: cell 7 is column 1, row
    /// 2, clicked at (400.3, 161).
    /// </summary>
    static void Cell(int i) { Play.Click(142 + (i % 3) * 258.3f, 67 + (i / 3) * 47); }

    [Fact]
    public void UpgradesChargeTheirPriceAndSaveTheLevel()
    {
        Editor(6000, ("shieldUpgrade", 5), ("fireRateUpgrade", 2));
        Play.Click(707, 178);
        Cell(7);
        Assert.True(Play.Shows(Lang.upgradeTextsLocked[7]) && Play.Shows("locked"));
        Cell(1);
        // With shieldUpgrade saved at 5, cell 1 shows max level; with fireRateUpgrade at 2, cell 2
        // costs 2800.
        Assert.True(Play.Shows("max level"));
        Cell(2);
        Assert.True(Play.Shows("cost\n2800"));
        Cell(0);
        Assert.True(Play.Shows(Lang.UpgradeTexts(0)) && Play.Shows("cost\n500"));
        // The buy button at (400, 405) takes 500 from 6000 (5500). The next level costs 2500 (3000
        // left), and the level after that, at 5000, is out of reach.
        Play.Click(400, 405);
        Assert.Equal(5500, UserData.coins);
        Assert.Equal(1, UserData.healthUpgrade);
        Assert.Equal(1, PlayerPrefs.GetInt("healthUpgrade"));
        Assert.Equal(5500, PlayerPrefs.GetInt("Coins"));
        Assert.Contains(Play.Screen(), l => l.StartsWith("texture stars0 (79, 73,"));
        Assert.True(Play.Shows("cost\n2500"));
        Play.Click(400, 405);
        Assert.Equal(3000, UserData.coins);
        Assert.True(Play.Shows("cost\n5000") && Play.Shows("funds low"));
        // (659, 405) leaves Upgrades for the base editor.
        Play.Click(659, 405);
        Assert.Equal("Base Editor", Engine.Scene);
    }
}
