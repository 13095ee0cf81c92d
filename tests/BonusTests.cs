/*
 * Drives full games through the scripted Play harness to check the bonus crates: how they are
 * dropped, how they land and what each one does when used. Dropped and Crates build a game with
 * chosen crates, and Use clicks one crate. The tests then read the LevelManager flags and the HUD
 * texts, and some of them move objects or set counters directly to reach an edge case quickly.
 * Each test starts its own game through Play, so no state is carried from one test to the next.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BonusTests
{
    /// <summary>"Game" with the given starting bonuses bought in the base editor, dropped.</summary>
    static Payload[] Dropped(string building2, params int[] bonuses)
    {
        // Building2 is 2 when no name is given and 1 otherwise, and in RepairShieldAndAmmoRefill
        // the value 1 is what makes the shield bonus report that shields are unavailable. The 5000
        // coins let the chosen bonuses be paid for.
        Play.Start("Main Menu", ("playCount", 2), ("showTips", 0), ("Building2", building2 == null ? 2 : 1), ("Coins", 5000));
        Play.Click(100, 200);
        // The chosen bonuses fill the selection from slot 0 in order, so any later slot keeps
        // whatever UserData already holds. They must be written between the two clicks, before the
        // second click starts the game.
        for (int i = 0; i < bonuses.Length; i++) UserData.selectedBonuses[i] = bonuses[i];
        Play.Click(707, 238);
        // Only crates that exist as soon as the level starts are returned, so the order of the
        // array is the order in bonusHolder.
        return Play.Level.bonusHolder.GetComponentsInChildren<Payload>();
    }

    /// <summary>The same, landed.</summary>
    static Payload[] Crates(string building2, params int[] bonuses)
    {
        Payload[] crates = Dropped(building2, bonuses);
        // Landing takes up to 4.5 seconds here; StartingCratesThatOverlapStillLand allows 5
        // seconds after it moves a crate.
        Play.Wait(4.5f);
        return crates;
    }

    [Fact]
    public void StartingCratesThatOverlapStillLand()
    {
        Payload[] crates = Dropped(null, 0, 1, 2);
        // Crate 1 is pulled to 2 units beside crate 0 so that the two overlap while they fall, and
        // each must still come to rest below a height of 2.1.
        crates[1].transform.position = crates[0].transform.position + new Vector3(2, 0, 0);
        Play.Wait(5);
        Assert.All(crates, c => Assert.True(c.touchedGround && c.transform.position.y < 2.1f));
    }

    /// <summary>Clicks the crate, then lets the shot delay that the click sets run out.</summary>
    static void Use(Payload crate) { Play.ClickAt(crate.transform.position); Play.Wait(0.3f); }

    [Fact]
    public void ZeppelinDropsACrateEachIntervalUnlessTheStockIsFull()
    {
        LevelManager level = Play.Game();
        // The first zeppelin is expected just after 30 seconds, and its crate is expected to have
        // landed 8 seconds later, with the rigid parachute gone and only the cloth one left
        // active.
        Play.Wait(30.2f);
        Assert.True(GameObject.Find("Zeppelin(Clone)"));
        Play.Wait(8);
        Payload crate = level.bonusHolder.GetComponentInChildren<Payload>();
        Assert.True(crate.touchedGround);
        Assert.False(crate.parachute);
        Assert.True(crate.clothParachute.gameObject.activeSelf);
        Play.Wait(22.2f);
        Transform zeppelin = GameObject.Find("Zeppelin(Clone)").transform;
        // The zeppelin is lined up over the landed crate, so the next drop falls onto it and rests
        // 4 units higher, which is one crate's height in this scene.
        zeppelin.position = new Vector3(crate.transform.position.x, zeppelin.position.y, zeppelin.position.z);
        Play.Wait(10);
        Payload stacked = level.bonusHolder.GetComponentsInChildren<Payload>().Last();
        Assert.True(stacked.touchedGround);
        Assert.Equal(crate.transform.position.y + 4, stacked.transform.position.y, 0);
        // The launchers' total ammo is saved first so the test can prove that using a crate whose
        // bonus slot is empty fires nothing and changes no ammo. Only the used crate is destroyed.
        int ammo = level.launchers.Sum(l => l.ammoCount);
        Use(stacked);
        Play.Wait(0.6f);
        Assert.False(stacked);
        Assert.True(crate);
        Assert.Equal(ammo, level.launchers.Sum(l => l.ammoCount));
        Assert.Empty(level.missilesHolder.GetComponentsInChildren<CounterMissile>());
        // With bonusCapacityUpgrade 1 the stock holds 6 crates, as the start test in GameTests
        // asserts. With bonusIntervalUpgrade 4, six drops arrive within 65 seconds, and the next
        // drop 6 seconds later is cancelled instead of stacking a seventh crate.
        level = Play.Game(("bonusCapacityUpgrade", 1), ("bonusIntervalUpgrade", 4));
        Play.Wait(65);
        Assert.Equal(6, level.bonusHolder.childCount);
        Assert.False(Play.Shows("Bonus Stock Full"));
        Play.Wait(6);
        Assert.True(Play.Shows("Bonus Stock Full") && Play.Shows("Reinforcement Cancelled"));
        Assert.False(GameObject.Find("Zeppelin(Clone)"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void RepairShieldAndAmmoRefill()
    {
        Payload[] crates = Crates(null, 0, 1, 2);
        LevelManager level = Play.Level;
        // The mine in slot 0 starts with 275 health, as EnemyTests shows. The repair crate must
        // bring 100 lost health back to 275 and 100 lost shield back to 250, and the refill crate
        // must raise launcher 0 from 3 ammo to its capacity of 15.
        Building mine = EnemyTests.Slot(level, 0);
        mine.GotHit(100);
        mine.HitShield(100);
        level.launchers[0].ammoCount = 3;
        foreach (Payload crate in crates) Use(crate);
        Assert.Equal(275f, EnemyTests.Field(mine, "health"));
        Assert.Equal(250f, EnemyTests.Field(mine, "shield"));
        Assert.Equal(15, level.launchers[0].ammoCount);
        Assert.True(Play.Shows("Ammo Refill"));
        // The second game uses the Building2 value 1. Here the shield boost crate (bonus 8) shows
        // "Shields Not Available" and leaves bonusImmuneActive off.
        crates = Crates("none", 1, 8);
        Use(crates[0]);
        Use(crates[1]);
        Assert.True(Play.Shows("Shields Not Available"));
        Assert.False(Play.Level.bonusImmuneActive);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void FlakBarrageAndNukeClearTheField()
    {
        Payload[] crates = Crates(null, 3, 4);
        LevelManager level = Play.Level;
        // The enemy is held still at height 40, so only the flak barrage can kill it. The flak
        // collider must exist after 1 second and be gone after 7.
        GameObject a = GameTests.Enemy(level, 0, new Vector3(0, 40, 0));
        Use(crates[0]);
        Play.Wait(1);
        Assert.Contains(Engine.Objects, o => o.name == "Bonus Flak Collider(Clone)");
        Play.Wait(6);
        Assert.DoesNotContain(Engine.Objects, o => o.name == "Bonus Flak Collider(Clone)");
        Assert.False(a.GetComponent<Missle>().alive);
        GameObject b = GameTests.Enemy(level, 0, new Vector3(-40, 50, 0));
        // The nuke shakes the camera. The resting position is saved so the test can check that the
        // camera has moved 0.1 seconds after use and is back in the same place by 1.6 seconds.
        Vector3 rest = Camera.main.transform.position;
        Use(crates[1]);
        Play.Wait(0.1f);
        Assert.NotEqual(rest, Camera.main.transform.position);
        Play.Wait(1.5f);
        Assert.False(b.GetComponent<Missle>().alive);
        Assert.Equal(rest, Camera.main.transform.position);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void SlowAndFreezeTogether()
    {
        Payload[] crates = Crates(null, 5, 6);
        LevelManager level = Play.Level;
        Missle m = GameTests.Enemy(level, 0, new Vector3(0, 60, 0)).GetComponent<Missle>();
        // Slow time sets speedMultiplier to 0.25 and scales the missile's own originalSpeed by it.
        // Freeze then sets the speed to 0 and clears the slow flag, so the two effects never
        // stack.
        float original = level.originalSpeed;
        Use(crates[0]);
        Assert.Equal(0.25f, level.speedMultiplier);
        Assert.Equal(m.originalSpeed * 0.25f, m.speed);
        Assert.True(Play.Shows("Slow Time"));
        Use(crates[1]);
        Assert.Equal(0f, m.speed);
        Assert.False(level.bonusSlowActive);
        Assert.True(Play.Shows("Freeze Time") && !Play.Shows("send"));
        // For the 10 seconds of the freeze, both the break countdown and the missile's height must
        // stay exactly as they were. After it ends, level.originalSpeed comes back as the
        // multiplier.
        float pause = level.breakDuration, y = m.transform.position.y;
        Play.Wait(5);
        Assert.Equal(pause, level.breakDuration);
        Assert.Equal(y, m.transform.position.y);
        Play.Wait(5);
        Assert.False(level.bonusFreezeActive);
        Assert.Equal(original, level.speedMultiplier);
        Assert.Equal(m.originalSpeed * original, m.speed);
        Assert.False(Play.Shows("Freeze Time"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void InfiniteAmmoAndShieldBoostLastTheirTime()
    {
        Payload[] crates = Crates(null, 7, 8);
        LevelManager level = Play.Level;
        Use(crates[0]);
        Use(crates[1]);
        Assert.True(Play.Shows("Infinite Ammo") && Play.Shows("Shield Boost"));
        Building mine = EnemyTests.Slot(level, 0);
        Assert.True(mine.immuneShield);
        // While the shield boost is active, a 100-point shield hit leaves the shield at 250, and
        // the shield model grows to a scale of 23 within a second.
        mine.HitShield(100);
        Assert.Equal(250f, EnemyTests.Field(mine, "shield"));
        MainBuilding launcher = level.launchers[0];
        // The ammo is set to 0 so the click proves that infinite ammo fires without spending ammo
        // and without a count going below zero.
        launcher.ammoCount = 0;
        Play.ClickAt(new Vector3(launcher.transform.position.x, 40, 0));
        Assert.Equal(0, launcher.ammoCount);
        Assert.Contains(Engine.Objects, o => o.name == "Counter Missile(Clone)");
        Play.Wait(1);
        Assert.Equal(23f, mine.shieldModel.localScale.x, 0);
        // About 20 seconds after use, both effects, their flags and the mine's immuneShield are
        // expected to be off together.
        Play.Wait(19.2f);
        Assert.False(level.bonusAmmoActive || level.bonusImmuneActive || mine.immuneShield);
        Assert.False(Play.Shows("Infinite Ammo") || Play.Shows("Shield Boost"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void InstantAndTeslaMissilesEndWhenUsedUp()
    {
        Payload[] crates = Crates(null, 9, 10);
        LevelManager level = Play.Level;
        Use(crates[0]);
        // Instant shots spawn a Counter Collider at the click instead of a counter missile and
        // leave the launcher ammo as it was. The HUD shows their stock, 34 after the first shot.
        int ammo = level.launchers.Sum(l => l.ammoCount);
        Play.ClickAt(new Vector3(0, 40, 0));
        Assert.Equal(ammo, level.launchers.Sum(l => l.ammoCount));
        Assert.Contains(Engine.Objects, o => o.name == "Counter Collider(Clone)");
        Assert.True(Play.Shows("Instant Shots") && Play.Shows("34"));
        // Setting the stock to 0 makes the next click end the bonus, so the exhaustion path is
        // tested without firing every shot.
        level.instaShotAmmo = 0;
        Play.ClickAt(new Vector3(0, 40, 0));
        Assert.False(level.bonusInstaShotActive);
        Assert.False(Play.Shows("Instant Shots"));
        Use(crates[1]);
        Assert.True(Play.Shows("Tesla Missiles") && Play.Shows("25"));
        GameObject m = GameTests.Enemy(level, 0, new Vector3(5, 45, 0));
        // With one tesla shot left, the arc must kill the enemy about 10 units away and switch the
        // bonus off. After the 0.3-second shot delay, clicks fire ordinary counter missiles again.
        level.teslaAmmo = 1;
        Play.ClickAt(new Vector3(-5, 40, 0));
        Assert.Contains(Engine.Objects, o => o.name == "Counter Tesla(Clone)");
        Play.Wait(1.5f);
        Assert.False(m.GetComponent<Missle>().alive);
        Assert.False(level.bonusTeslaActive);
        Play.Wait(0.3f);
        Play.ClickAt(new Vector3(-5, 40, 0));
        Assert.Contains(Engine.Objects, o => o.name == "Counter Missile(Clone)");
        Assert.Empty(Play.Errors);
    }
}
