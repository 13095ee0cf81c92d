/*
 * Checks the buildings that can be placed in the base by starting games with chosen buildings and
 * upgrades, then destroying buildings or placing still enemies. The tests read LevelManager rates
 * and totals, launcher fields through EnemyTests.Field, and HUD messages. Capacity checks use
 * ammoCapacity on every launcher, because the launchers split a single shared total.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BuildingTests
{
    /// <summary>
    /// ammoCapacity is read by reflection through the class hierarchy, and its value is converted
    /// to float so that it can be compared with float arrays.
    /// </summary>
    static float Capacity(MainBuilding l) { return EnemyTests.Field(l, "ammoCapacity"); }

    [Fact]
    public void LaunchersShareTheCapacityAndDepotAndFactoryChangeIt()
    {
        LevelManager level = Play.Game(("Building0", 3), ("Building2", 4));
        Play.Wait(0.1f);
        // With these buildings the two launchers hold 20 each, a total of 40, and reloadRate is
        // 25.
        Assert.Equal(new[] { 20f, 20f }, level.launchers.Select(Capacity));
        Assert.Equal(25f, level.reloadRate);
        // Losing slot 0 lowers the total to 30. Each launcher drops to 15 and its ammo is cut to
        // fit, and the HUD reports the total of 30, not the 15 per launcher.
        EnemyTests.Slot(level, 0).GotHit(1000);
        Play.Wait(0.1f);
        Assert.Equal(new[] { 15f, 15f }, level.launchers.Select(Capacity));
        Assert.True(level.launchers.All(l => l.ammoCount == 15));
        Assert.True(Play.Shows("Ammo Capacity Reduced to 30"));
        EnemyTests.Slot(level, 2).GotHit(1000);
        Play.Wait(0.1f);
        Assert.Equal(20f, level.reloadRate);
        Assert.True(Play.Shows("Reload Rate Reduced"));
        // GetComponentsInChildren includes the root transform itself, so Skip(1) leaves only the
        // text lines. The third and fourth lines must sit 0.04 apart, which shows that the
        // messages stack instead of overlapping.
        Transform[] texts = GameObject.Find("_Center Texts").transform.GetComponentsInChildren<Transform>().Skip(1).ToArray();
        Assert.Equal(0.04f, texts[3].position.y - texts[2].position.y, 3);
        Play.Wait(3);
        Assert.False(Play.Shows("Reload Rate Reduced"));
        // Once the launcher in slot 1 is destroyed, the single remaining launcher takes the whole
        // total of 30.
        EnemyTests.Slot(level, 1).GotHit(1000);
        Play.Wait(0.1f);
        Assert.Equal(new[] { 30f }, level.launchers.Select(Capacity));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void MinesPayAndTheLastGeneratorTakesTheShields()
    {
        LevelManager level = Play.Game(("productionSpeedUpgrade", 1), ("productionOutputUpgrade", 2));
        Play.Wait(5.1f);
        // The 12 coins after 5.1 seconds are twice the shown payout of 6. The regeneration rate of
        // 5 falls to 0, and every shield model is removed, once the building in slot 2 is
        // destroyed.
        Assert.Equal(12, level.coins);
        Assert.True(Play.Shows("+ 6M"));
        Assert.Equal(5f, level.regenRate);
        Building generator = EnemyTests.Slot(level, 2);
        generator.GotHit(1000);
        Play.Wait(0.1f);
        Assert.Equal(0f, level.regenRate);
        Assert.True(Play.Shows("Shields Are Down"));
        Assert.All(level.buildingsHolder.GetComponentsInChildren<Building>(), b => Assert.False(b.shieldModel));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void AATurretFiresFlakAtWhatComesInRange()
    {
        LevelManager level = Play.Game(("Building2", 5));
        GameObject m = GameTests.Enemy(level, 0, new Vector3(10, 50, 0));
        // The still missile at (10, 50) must survive 1.5 seconds and be dead by 3.5, which earns a
        // score of 10.
        Play.Wait(1.5f);
        Assert.True(m.GetComponent<Missle>().alive);
        Play.Wait(2);
        Assert.False(m.GetComponent<Missle>().alive);
        Assert.Equal(10, level.score);
        level = Play.Game(("Building2", 5));
        GameObject left = GameTests.Enemy(level, 0, new Vector3(-3, 30, 0)), above = GameTests.Enemy(level, 0, new Vector3(-0.01f, 75, 0));
        Play.Wait(2.5f);
        Assert.False(left.GetComponent<Missle>().alive);
        // The missile at height 75 is only asserted dead after it is moved down to 60, while the
        // low one to the left must fall within the first 2.5 seconds.
        above.transform.position = new Vector3(-0.01f, 60, 0);
        Play.Wait(2.5f);
        Assert.False(above.GetComponent<Missle>().alive);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void AttractorDrawsTheMissilesAndPulses()
    {
        LevelManager level = Play.Game(("Building0", 6), ("attractorUpgrade", 5));
        Play.Wait(0.5f);
        AttractorTower attractor = level.buildingsHolder.GetComponentInChildren<AttractorTower>();
        Assert.InRange(attractor.beaconLight.intensity, 1, 5);
        // Ten missiles are spawned at (50, 90), and ten kamikazes through the private
        // SpawnKamikaze method. Every missile must take the attractor as its target, and every
        // kamikaze must sit at x -50.
        var missiles = Enumerable.Range(0, 10).Select(i => (GameObject)Object.Instantiate(level.enemyPrefabs[0], new Vector3(50, 90, 0), Quaternion.identity)).ToList();
        for (int i = 0; i < 10; i++) EnemyTests.Call(level, "SpawnKamikaze");
        Play.Wait(0.1f);
        Assert.All(missiles, m => Assert.Same(attractor.transform, m.GetComponent<Missle>().target));
        Assert.All(level.enemyHolder.GetComponentsInChildren<Kamikaze>(), k => Assert.Equal(-50f, k.transform.position.x));
        Play.Wait(1);
        Assert.InRange(attractor.beaconLight.intensity, 0, 4);
    }

    [Fact]
    public void LaserTowerHoldsItsBeamUntilTheMissileExplodes()
    {
        LevelManager level = Play.Game(("Building2", 7));
        GameObject m = GameTests.Enemy(level, 0, new Vector3(10, 50, 0));
        Play.Wait(2.2f);
        LaserTower laser = level.buildingsHolder.GetComponentInChildren<LaserTower>();
        Assert.True(laser.laserLight.enabled);
        Assert.True(m.GetComponent<Missle>().alive);
        Play.Wait(1.2f);
        Assert.False(m.GetComponent<Missle>().alive);
        Assert.False(laser.laserLight.enabled);
        SwarmMissle swarm = GameTests.Enemy(level, 3, new Vector3(10, 80, 0)).GetComponent<SwarmMissle>();
        // divisionAlt is private, so it is set by reflection. Set to 40, the swarm splits below
        // 40, so moving it to 39 destroys it while the laser is on it. Unity's bool check on a
        // destroyed object then returns false.
        typeof(SwarmMissle).GetField("divisionAlt", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(swarm, 40f);
        swarm.transform.position = new Vector3(10, 50, 0);
        Play.Wait(2.5f);
        Assert.True(laser.laserLight.enabled);
        swarm.transform.position = new Vector3(10, 39, 0);
        Play.Wait(0.2f);
        Assert.False(swarm);
        Assert.False(laser.laserLight.enabled);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void TeslaCoilArcsToTheNearestMissile()
    {
        LevelManager level = Play.Game(("Building2", 8));
        // Both missiles are in play, but only the closer one at (10, 30) must be dead 2.6 seconds
        // later, while the one at (-40, 50) survives.
        GameObject far = GameTests.Enemy(level, 0, new Vector3(-40, 50, 0)), near = GameTests.Enemy(level, 0, new Vector3(10, 30, 0));
        Play.Wait(2.2f);
        Assert.True(level.buildingsHolder.GetComponentInChildren<TeslaCoil>().teslaLight.enabled);
        Play.Wait(0.4f);
        Assert.False(near.GetComponent<Missle>().alive);
        Assert.True(far.GetComponent<Missle>().alive);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void ADestroyedBuildingsBlastTakesTheMissilesInIt()
    {
        LevelManager level = Play.Game();
        // The two missiles sit at z -13.5 and 13.5 beside the building in slot 0. Its blast must
        // destroy both, giving a score of 120 and the "Aftermath x2" message.
        GameTests.Enemy(level, 0, new Vector3(-50, 3, -13.5f));
        GameTests.Enemy(level, 0, new Vector3(-50, 3, 13.5f));
        EnemyTests.Slot(level, 0).GotHit(1000);
        Play.Wait(0.6f);
        Assert.Equal(120, level.score);
        Assert.True(Play.Shows("Aftermath x2"));
    }
}
