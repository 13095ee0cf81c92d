/*
 * Provides shared reflection and spawning helpers for the other test classes, and tests the enemy
 * types. Field and Call reach private members, Slot finds a building by its position index, and
 * Fire spawns a moving missile aimed along a chosen line. The tests trace each enemy from spawn to
 * explosion, reading private health and shield values and the reward counters in UserData and
 * LevelManager.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    public static float Field(object o, string name)
    {
        // A private field declared in a base class is not returned by GetField on a derived type,
        // so the loop walks up BaseType with DeclaredOnly. Each level is searched only for its own
        // fields, and the first match wins.
        for (System.Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            // Convert.ToSingle lets int fields such as counters be compared as floats. A name that
            // is found nowhere in the hierarchy throws an ArgumentException with that name.
            if (f != null) return System.Convert.ToSingle(f.GetValue(o));
        }
        throw new System.ArgumentException(name);
    }

    public static Building Slot(LevelManager level, int slot)
    {
        // First throws if no building has that pos, so it can only be used for slots that are
        // still in buildingsHolder.
        return level.buildingsHolder.GetComponentsInChildren<Building>().First(b => b.pos == slot);
    }

    /// <summary>A flying missile of the given kind, turned from one point at another after its own aim.</summary>
    public static T Fire<T>(LevelManager level, int kind, Vector3 from, Vector3 at) where T : Component
    {
        var m = (GameObject)Object.Instantiate(level.enemyPrefabs[kind], from, Quaternion.identity);
        m.transform.parent = level.missilesHolder;
        // The short wait lets the missile's own start-up aim and placement run first. The position
        // and rotation set after it then override that aim, so the flight path is the one the test
        // chose.
        Play.Wait(0.02f);
        m.transform.position = from;
        // LookRotation points the missile's forward axis from the start point toward the aim
        // point.
        m.transform.rotation = Quaternion.LookRotation(at - from);
        return m.GetComponent<T>();
    }

    /// <summary>
    /// Only non-public instance methods are looked up, and they are invoked with no arguments. A
    /// public or missing method gives a null lookup and fails the call.
    /// </summary>
    internal static void Call(object o, string method) { o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, null); }

    [Fact]
    public void ShieldTakesHitsBeforeTheHullAndComesBackAfterItsCoolDown()
    {
        LevelManager level = Play.Game();
        Building mine = Slot(level, 0);
        Play.Wait(0.1f);
        // A basic missile aimed at the mine (slot 0, x -50) hits only the shield, which ends
        // between 175 and 190 while the health stays at 275. Missile kind 4 then takes the shield
        // down and disables its collider, so the next hit of kind 1 reaches the hull: 275 - 100 =
        // 175.
        Fire<Missle>(level, 0, new Vector3(-33.3f, 30, 2), new Vector3(-50, 0, 3));
        Play.Wait(3);
        Assert.InRange(Field(mine, "shield"), 175, 190);
        Assert.Equal(275f, Field(mine, "health"));
        Fire<Missle>(level, 4, new Vector3(-50, 25, 0), new Vector3(-50, 5, 0));
        Play.Wait(1.5f);
        Assert.True(mine.shieldDown);
        Assert.False(mine.shieldModel.collider.enabled);
        Fire<Missle>(level, 1, new Vector3(-50, 25, 0), new Vector3(-50, 5, 0));
        Play.Wait(2);
        Assert.Equal(175f, Field(mine, "health"));
        Assert.True(mine.flames.isPlaying == false);
        // Three seconds later the shield is back up with 25 to 40 points. A 40-point hit is then
        // enough to start the flames, and 500 destroys the mine.
        Play.Wait(3);
        Assert.False(mine.shieldDown);
        Assert.InRange(Field(mine, "shield"), 25, 40);
        mine.GotHit(40);
        Assert.True(mine.flames.isPlaying);
        mine.GotHit(500);
        Play.Wait(0.1f);
        Assert.False(mine.alive);
        Assert.True(Play.Shows("Mine Destroyed"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void NuclearMissileDropsAndItsTwoEnds()
    {
        LevelManager level = Play.Game(("healthUpgrade", 5));
        Play.Wait(0.1f);
        var nuclear = (GameObject)Object.Instantiate(level.enemyPrefabs[2], new Vector3(0, 90, 0), Quaternion.identity);
        nuclear.transform.parent = level.missilesHolder;
        Play.Wait(0.02f);
        // Two hundredths of a second after spawning at height 90, the nuclear missile stands at
        // 95, pitched 90 degrees.
        Assert.Equal(95f, nuclear.transform.position.y, 0);
        Assert.Equal(90f, nuclear.transform.eulerAngles.x, 1);
        Object.Destroy(nuclear);
        GameObject shot = GameTests.Enemy(level, 2, new Vector3(0, 40, 0));
        GameTests.Enemy(level, 0, new Vector3(11, 37, 0));
        GameTests.Enemy(level, 0, new Vector3(11, 43, 0));
        // The click at (-9, 40) hits the nuclear missile, and its explosion must take the two
        // missiles 20 units away at x 11 with it. Together they give 10 coins, a score of 50 and a
        // "2 Chain Hits" message.
        Play.ClickAt(new Vector3(-9, 40, 0));
        Play.Wait(2.5f);
        Assert.Equal(0, level.missilesHolder.childCount);
        Assert.Equal(10, level.coins);
        Assert.Equal(50, level.score);
        Assert.True(Play.Shows("2 Chain Hits"));
        int count = UserData.nuclearsDestroyed;
        NuclearMissile twice = GameTests.Enemy(level, 2, new Vector3(30, 60, 0)).GetComponent<NuclearMissile>();
        // Calling Explode twice must count one destroyed nuclear missile and leave a single
        // MissileCollider.
        twice.Explode();
        twice.Explode();
        Assert.Equal(count + 1, UserData.nuclearsDestroyed);
        Assert.Single(LevelManager.collidersHolder.GetComponentsInChildren<MissileCollider>());
        Building launcher = Slot(level, 1);
        // With healthUpgrade 5, a nuclear missile still destroys the launcher in slot 1. The
        // generator, with the immune shield on, is left at 450 health.
        Fire<NuclearMissile>(level, 2, new Vector3(-25, 30, 0), new Vector3(-25, 5, 0));
        Play.Wait(3);
        Assert.False(launcher.alive);
        level.bonusImmuneActive = true;
        Building generator = Slot(level, 2);
        generator.SetImmuneShield();
        Fire<NuclearMissile>(level, 2, new Vector3(0, 30, 0), new Vector3(0, 5, 0));
        Play.Wait(3);
        Assert.Equal(450f, Field(generator, "health"));
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void SwarmSplitsShieldBusterLosesItsEmpHomingSpins()
    {
        LevelManager level = Play.Game();
        Play.Wait(0.1f);
        Fire<SwarmMissle>(level, 3, new Vector3(0, 80, 0), new Vector3(0, 0, 0));
        Play.Wait(3);
        // The swarm fired from height 80 must have split into 3 small missiles, with no
        // SwarmMissle left, within 3 seconds.
        Assert.Equal(3, level.missilesHolder.GetComponentsInChildren<SmallMissle>().Length);
        Assert.Empty(level.missilesHolder.GetComponentsInChildren<SwarmMissle>());
        ShieldBusterMissile buster = GameTests.Enemy(level, 4, new Vector3(30, 50, 0)).GetComponent<ShieldBusterMissile>();
        GameObject emp = buster.emp.gameObject;
        buster.Explode();
        Play.Wait(0.1f);
        // When the shield buster explodes, its emp object must be destroyed too.
        Assert.False(emp);
        var m = (GameObject)Object.Instantiate(level.enemyPrefabs[5], new Vector3(0, 90, 0), Quaternion.identity);
        m.transform.parent = level.missilesHolder;
        Play.Wait(0.02f);
        HomingMissile homing = m.GetComponent<HomingMissile>();
        // The homing missile moves to height 95 right above its target's x, and it must turn
        // within 0.2 seconds.
        Assert.Equal(95f, homing.transform.position.y, 0);
        Assert.Equal(homing.target.position.x, homing.transform.position.x, 1);
        Quaternion before = homing.transform.rotation;
        Play.Wait(0.2f);
        Assert.True(before != homing.transform.rotation);
        HeavyMissle heavy = Fire<HeavyMissle>(level, 1, new Vector3(0, 60, 0), Vector3.zero);
        Play.Wait(1);
        Assert.True(heavy.accel > 1.4f);
        // Once every building is gone, a new homing missile has no target and stays at its spawn
        // height of 90.
        foreach (Building b in level.buildingsHolder.GetComponentsInChildren<Building>()) b.GotHit(5000);
        m = (GameObject)Object.Instantiate(level.enemyPrefabs[5], new Vector3(0, 90, 0), Quaternion.identity);
        Play.Wait(0.1f);
        Assert.Equal(90f, m.transform.position.y);
        Assert.Empty(Play.Errors);
    }

    [Fact]
    public void BomberCrossesDropsBombsAndPaysWhenShotDown()
    {
        LevelManager level = Play.Game();
        Play.Wait(0.1f);
        Call(level, "SpawnBomber");
        Play.Wait(0.02f);
        Bomber bomber = level.enemyHolder.GetComponentInChildren<Bomber>();
        // The first bomber starts at x -125, is over the base between -56 and 56 after 4 seconds,
        // and has dropped bombs. It is gone 10 seconds later.
        Assert.Equal(-125f, bomber.transform.position.x, 0);
        Play.Wait(4);
        Assert.InRange(bomber.transform.position.x, -56, 56);
        Assert.NotEmpty(level.missilesHolder.GetComponentsInChildren<Bomb>());
        Play.Wait(10);
        Assert.False(bomber);
        Call(level, "SpawnBomber");
        Play.Wait(0.02f);
        bomber = level.enemyHolder.GetComponentInChildren<Bomber>();
        Assert.True(bomber.transform.position.x > 100);
        // The second bomber comes from the other side, beyond x 100. Setting both the level
        // multiplier and its own speed to 0 holds it still, and up to four counter colliders are
        // placed on it 0.6 seconds apart until it is down.
        level.speedMultiplier = 0;
        bomber.SendMessage("SetSpeed", (object)0f);
        int coins = level.coins;
        for (int i = 0; i < 4 && bomber; i++)
        {
            Object.Instantiate(level.counterColliderPrefap, bomber.transform.position, Quaternion.identity);
            Play.Wait(0.6f);
        }
        Assert.False(bomber);
        Assert.Equal(100, level.score);
        Assert.Equal(coins + 20, level.coins);
        // Play.Errors are joined into the failure message here, so every logged error shows in the
        // report.
        if (Play.Errors.Any()) Assert.Fail(string.Join("|", Play.Errors));
    }

    [Fact]
    public void KamikazeTakesTwoCounterHitsOrSixFlakAndGoesThroughShields()
    {
        LevelManager level = Play.Game(("Building0", 2), ("Building2", 5));
        Play.Wait(2);
        // With these buildings in place, a kamikaze flown in from spawn 0 must be destroyed within
        // 6 seconds and pay 25 coins.
        var flown = (GameObject)Object.Instantiate(level.kamikazePlane, level.kamikazeSpawns[0].position, level.kamikazeSpawns[0].rotation);
        flown.transform.parent = level.enemyHolder;
        Play.Wait(6);
        Assert.Equal(1, UserData.kamikazesDestroyed);
        Assert.Equal(25, level.coins);
        Assert.Empty(Play.Errors);
        level = Play.Game();
        Play.Wait(0.1f);
        Call(level, "SpawnKamikaze");
        Play.Wait(0.02f);
        Kamikaze k = level.enemyHolder.GetComponentInChildren<Kamikaze>();
        while (k.transform.position.z > 16) Play.Wait(0.02f);
        Play.ClickAt(k.transform.position);
        Play.Wait(0.22f);
        Play.ClickAt(k.transform.position);
        for (int i = 0; i < 50 && !k.smoke.isPlaying; i++) Play.Wait(0.02f);
        // No score is given while the plane is smoking. The 150 points and 25 coins only arrive
        // after it falls.
        Assert.Equal(0, level.score);
        Play.Wait(1);
        Assert.Equal(150, level.score);
        Assert.Equal(25, level.coins);
        level.speedMultiplier = 1;
        // A kamikaze at slot 2 takes 200 health whether or not the building has a shield, and it
        // leaves the shield value as it was. It is blocked only when the immune shield is on.
        foreach (bool immune in new[] { false, true })
        {
            Building target = Slot(level, 2);
            level.bonusImmuneActive = immune;
            target.SetImmuneShield();
            float shield = Field(target, "shield"), health = Field(target, "health");
            var plane = (GameObject)Object.Instantiate(level.kamikazePlane, level.kamikazeSpawns[2].position, level.kamikazeSpawns[2].rotation);
            plane.transform.parent = level.enemyHolder;
            Play.Wait(12);
            Assert.Equal(immune ? health : health - 200, Field(target, "health"));
            Assert.Equal(shield, Field(target, "shield"), 0);
        }
        Assert.Empty(Play.Errors);
    }
}
