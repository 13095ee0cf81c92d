// Stands in for the Unity player's scene data: each of the seven scenes is built here in code, in
// its plainest working form (../shared/SCENES.md). Art, sound and styles are blank placeholders.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Registers a builder with Engine for each scene name, and each builder assembles in code the
/// objects, prefabs and field values that the scene's scripts read. Prefabs go through Engine.Asset
/// so they stay inert until cloned. Helpers such as Blank, Building, Missile and Burst carry the
/// setup that many prefabs share, and a Kit passes along the text, explosion and collider prefabs
/// they reference. The Game builder fills LevelManager's holders, spawn points, tuning numbers and
/// prefab arrays.
/// </summary>
public static class Scenes
{
    public const int ScreenLayer = 8, BonusLayer = 9;
    static readonly float[] slotX = { -50, -25, 0, 25, 50 };

    public static void Register()
    {
        Engine.RegisterScene("Main Menu", MainMenuScene);
        Engine.RegisterScene("Tutorial", () => Tutorial<TutorialManager>());
        Engine.RegisterScene("How to Play", () => Tutorial<TutorialManager2>());
        Engine.RegisterScene("Base Editor", BaseEditorScene);
        Engine.RegisterScene("Upgrades", UpgradesScene);
        Engine.RegisterScene("Game", GameScene);
        Engine.RegisterScene("Game Over", () => Blank(Camera().AddComponent<GameOver>()));
    }

    // ---- helpers ----

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Unity keeps prefabs as project assets outside the scene; here each prefab is an ordinary
    /// object flagged as an asset, built again each time its scene's builder runs.
    /// </summary>
    static GameObject Prefab(string name) { return Engine.Asset(new GameObject(name)); }

    static GameObject Camera()
    {
        GameObject cam = Make("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        return cam;
    }

    /// <summary>Fills the script's empty public styles, textures and clips with blank placeholders
    /// named after their fields.</summary>
    static T Blank<T>(T script)
    {
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(script) != null) continue;
            if (f.FieldType == typeof(GUIStyle)) f.SetValue(script, new GUIStyle { name = f.Name });
            else if (f.FieldType == typeof(Texture) || f.FieldType == typeof(Texture2D)) f.SetValue(script, new Texture2D { name = f.Name });
            else if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip { name = f.Name });
        }
        return script;
    }

    static Texture[] Textures(string name, int count)
    {
        var list = new Texture[count];
        for (int i = 0; i < count; i++) list[i] = new Texture2D { name = name + i };
        return list;
    }

    static T Collider<T>(GameObject go, bool trigger, string tag) where T : Collider
    {
        T c = go.AddComponent<T>();
        c.isTrigger = trigger;
        if (tag != null) go.tag = tag;
        return c;
    }

    static SphereCollider Sphere(GameObject go, float radius, string tag, bool trigger = true)
    {
        SphereCollider c = Collider<SphereCollider>(go, trigger, tag);
        c.radius = radius;
        return c;
    }

    static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, string tag, bool trigger)
    {
        BoxCollider c = Collider<BoxCollider>(go, trigger, tag);
        c.size = size;
        c.center = center;
        return c;
    }

    static ParticleSystem Particles(string name, Transform parent, bool playing = false, bool selfRemoving = false)
    {
        GameObject go = Make(name, parent);
        ParticleSystem ps = go.AddComponent<ParticleSystem>();
        if (playing) ps.Play();
        if (selfRemoving) go.AddComponent<DestroyParticleSystem>();
        return ps;
    }

    static Light LightOn(GameObject go, float intensity)
    {
        Light l = go.AddComponent<Light>();
        l.intensity = intensity;
        return l;
    }

    static Transform Model(Transform parent, string name = "Model")
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Renderer>();
        return go.transform;
    }

    // ---- menus ----

    static void MainMenuScene()
    {
        GameObject music = Prefab("Music");
        // The clip is a blank placeholder given a fixed length of 120 seconds, where a real clip's
        // length comes from its audio data.
        music.AddComponent<AudioSource>().clip = new AudioClip { name = "music", length = 120 };
        music.AddComponent<MusicController>();

        GameObject cam = Camera();
        MainMenu menu = Blank(cam.AddComponent<MainMenu>());
        menu.musicPrefab = music.GetComponent<AudioSource>();

        Make("KongObj").AddComponent<Kong>();
    }

    static void Tutorial<T>() where T : MonoBehaviour
    {
        T tutorial = Blank(Camera().AddComponent<T>());
        Type t = typeof(T);
        t.GetField("arrowRects").SetValue(tutorial, new Rect[10]);
        t.GetField("arrowY").SetValue(tutorial, new int[10]);
        t.GetField("tutorialArrows").SetValue(tutorial, Textures("tutorialArrow", 10));
    }

    static void BaseEditorScene()
    {
        GameObject cam = Camera();
        BaseEditor editor = Blank(cam.AddComponent<BaseEditor>());
        editor.spots = new Transform[5];
        for (int i = 0; i < 5; i++) editor.spots[i] = Make("Spot" + i, null, slotX[i]).transform;
        editor.prefabs = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            GameObject model = Prefab(Lang.buildingNames[i]);
            model.AddComponent<Renderer>();
            model.AddComponent<DummyBuilding>();
            Model(model.transform, "Shield");
            editor.prefabs[i] = model;
        }
        editor.buildingImages = Textures("buildingImage", 9);
        editor.bonusIcons = Textures("bonusIcon", 11);

        BaseTutorialManager tutorial = Blank(Make("Base Tutorial").AddComponent<BaseTutorialManager>());
        tutorial.baseEditor = editor;
        tutorial.arrowRects = new Rect[6];
        tutorial.arrowY = new int[6];
        tutorial.tutorialArrows = Textures("tutorialArrow", 6);
    }

    static void UpgradesScene()
    {
        UpgradesMenu menu = Blank(Camera().AddComponent<UpgradesMenu>());
        menu.starsRect = new Rect[15];
        menu.locksRect = new Rect[15];
        menu.stars = Textures("stars", 5);
    }

    // ---- the level ----

    class Kit
    {
        public GUIText fading, coinPop, scorePop, minePop;
        public ParticleSystem explosion;
        public GameObject counterCollider;
    }

    static GUIText Text<T>(string name, float x, float y) where T : Component
    {
        GameObject go = Prefab(name);
        go.transform.position = new Vector3(x, y, 0);
        GUIText text = go.AddComponent<GUIText>();
        go.AddComponent<T>();
        return text;
    }

    static ParticleSystem Explosion(string name)
    {
        GameObject go = Prefab(name);
        ParticleSystem ps = go.AddComponent<ParticleSystem>();
        ps.Play();
        LightOn(go, 2);
        go.AddComponent<ExplosionLight>();
        return ps;
    }

    static T Burst<T>(string name, string tag, float scale, float duration, Kit kit) where T : ExplosionCollider
    {
        GameObject go = Prefab(name);
        go.transform.localScale = new Vector3(scale, scale, scale);
        Sphere(go, 1, tag);
        T burst = go.AddComponent<T>();
        burst.duration = duration;
        burst.comboPopPrefab = kit.scorePop;
        burst.coinPopPrefab = kit.coinPop;
        return burst;
    }

    static void GameScene()
    {
        var kit = new Kit
        {
            fading = Text<FadingText>("Fading Text", 0.5f, 0.6f),
            coinPop = Text<CoinFadingText>("Coin Pop", 0.15f, 0.9f),
            scorePop = Text<ScorePop>("Score Pop", 0.5f, 0.5f),
            minePop = Text<MineFadingText>("Mine Pop", 0.5f, 0.5f),
            explosion = Explosion("Explosion"),
        };
        kit.scorePop.GetComponent<ScorePop>().duration = 0.5f;
        kit.counterCollider = Burst<CounterCollider>("Counter Collider", "CounterHit", 9, 0.5f, kit).gameObject;

        GameObject cam = Camera();
        cam.transform.position = new Vector3(0, 40, -78);
        LevelManager level = Blank(cam.AddComponent<LevelManager>());
        UserInterface ui = Blank(cam.AddComponent<UserInterface>());
        ui.bonusIcons = Textures("bonusIcon", 6);

        Make("Colliders"); Make("FX"); Make("_Center Texts"); Make("_Coin Texts");
        level.missilesHolder = Make("Missiles").transform;
        level.enemyHolder = Make("_Enemy Holder").transform;
        level.bonusHolder = Make("_Bonus Holder").transform;
        level.buildingsHolder = Make("Buildings").transform;

        GameObject screen = Make("Screen");
        screen.layer = ScreenLayer;
        Box(screen, new Vector3(2000, 2000, 0.2f), Vector3.zero, null, false);
        Box(Make("Ground"), new Vector3(2000, 2, 2000), new Vector3(0, -1, 0), "Ground", false);
        level.screenMask = 1 << ScreenLayer;
        level.bonusLayerMask = 1 << BonusLayer;
        Make("Crosshair").AddComponent<Crosshair>().screenMask = 1 << ScreenLayer;
        Make("SearchLight", null, -60, 0, 10).AddComponent<SearcLightLeft>().speed = 20;
        level.siren = Make("Siren");
        level.siren.AddComponent<AudioSource>();

        level.placeHolders = new Transform[5];
        level.kamikazeSpawns = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            level.placeHolders[i] = Make("Slot" + i, null, slotX[i]).transform;
            level.kamikazeSpawns[i] = Make("Kamikaze Spawn" + i, null, slotX[i], 11, 20).transform;
            level.kamikazeSpawns[i].rotation = Quaternion.Euler(0, 180, 0);
        }
        level.bomberSpawns = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            level.bomberSpawns[i] = Make("Bomber Spawn" + i, null, i == 0 ? -125 : 125, 70).transform;
            level.bomberSpawns[i].rotation = Quaternion.Euler(0, 90, 0);
        }

        level.attractChance = 4;
        level.fireRate = 0.2f;
        level.baseAmmoCapacity = 30;
        level.reloadRate = 20;
        level.counterSpeed = 60;
        level.bonusInterval = 30;
        level.bonusCapacity = 5;
        level.breakLength = 10;
        level.fadingTextPrefab = kit.fading;
        level.coinPopPrefab = kit.coinPop;
        level.explosionPrefab = kit.explosion;
        level.counterColliderPrefap = kit.counterCollider;
        level.bonusFlakExplosion = Explosion("Bonus Flak Explosion");
        level.bonusFlakCollider = Burst<BonusFlakCollider>("Bonus Flak Collider", "Flak", 2, 0.3f, kit).collider;

        GameObject nuke = Prefab("Nuke FX");
        nuke.transform.position = new Vector3(0, 30, 0);
        nuke.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        nuke.AddComponent<ParticleSystem>();
        Sphere(nuke, 0.5f, "Nuke");
        GameObject nukeLight = Make("Nuke Light", nuke.transform);
        nukeLight.AddComponent<NukeLight>();
        nuke.AddComponent<NukeCollider>().expLight = LightOn(nukeLight, 0);
        level.nukeFX = nuke.GetComponent<ParticleSystem>();

        level.payload = Crate(kit);
        GameObject zeppelin = Prefab("Zeppelin");
        BonusZeppelin zep = zeppelin.AddComponent<BonusZeppelin>();
        zep.payload = level.payload;
        zep.psLeft = Particles("Exhaust Left", zeppelin.transform, true, true);
        zep.psRight = Particles("Exhaust Right", zeppelin.transform, true, true);
        level.bonusPlane = zeppelin.transform;

        level.enemyPrefabs = Enemies(kit);
        level.missilePrefab = level.enemyPrefabs[0];
        level.heavyMissilePrefab = level.enemyPrefabs[1];
        level.nuclearMissilePrefab = level.enemyPrefabs[2];
        level.swarmMissilePrefab = level.enemyPrefabs[3];
        level.shieldBusterMissilePrefab = level.enemyPrefabs[4];
        level.homingMissilePrefab = level.enemyPrefabs[5];
        level.bomberPlane = BomberPrefab(kit);
        level.kamikazePlane = KamikazePrefab(kit);
        level.buildingPrefabs = Buildings(kit);
    }

    static Transform Crate(Kit kit)
    {
        GameObject crate = Prefab("Crate");
        crate.layer = BonusLayer;
        Box(crate, new Vector3(4, 4, 4), Vector3.zero, "Bonus", false);
        crate.AddComponent<Rigidbody>();
        crate.AddComponent<AudioSource>();
        Payload payload = Blank(crate.AddComponent<Payload>());
        payload.crateMesh = Model(crate.transform, "Crate Mesh");
        payload.parachute = Model(crate.transform, "Parachute");
        payload.clothParachute = Model(crate.transform, "Cloth Parachute");
        payload.clothParachute.gameObject.SetActive(false);
        payload.bonusExplosion = kit.explosion;
        payload.bonusPopPrefab = kit.fading;
        return crate.transform;
    }

    static T Missile<T>(string name, Kit kit, float speed, float hull, float shield, int score) where T : Missle
    {
        GameObject go = Prefab(name);
        Sphere(go, 1, "Missile");
        go.AddComponent<AudioSource>();
        T m = go.AddComponent<T>();
        m.missileModel = Model(go.transform);
        m.ps = Particles("Trail", go.transform, true, true);
        m.front = Make("Front", go.transform, 0, 0, 2).transform;
        m.explosionPrefab = kit.explosion;
        m.speed = speed;
        m.hullDamage = hull;
        m.shieldDamage = shield;
        m.accuracy = 0.03f;
        m.score = score;
        m.shakePower = 0.5f;
        return m;
    }

    static GameObject[] Enemies(Kit kit)
    {
        NuclearMissile nuclear = Missile<NuclearMissile>("Nuclear Missile", kit, 8, 1500, 400, 30);
        nuclear.MissileColliderPrefab = Burst<MissileCollider>("Chain Collider", "CounterHit", 3, 1, kit).gameObject;
        SwarmMissle swarm = Missile<SwarmMissle>("Swarm Missile", kit, 10, 50, 75, 10);
        swarm.smallMissilePrefab = Missile<SmallMissle>("Small Missile", kit, 12, 25, 40, 5).gameObject;
        ShieldBusterMissile buster = Missile<ShieldBusterMissile>("Shield Buster Missile", kit, 10, 50, 300, 20);
        buster.emp = Particles("EMP", buster.transform, true);
        return new[]
        {
            Missile<Missle>("Missile", kit, 10, 50, 75, 10).gameObject,
            Missile<HeavyMissle>("Heavy Missile", kit, 8, 100, 150, 20).gameObject,
            nuclear.gameObject, swarm.gameObject, buster.gameObject,
            Missile<HomingMissile>("Homing Missile", kit, 12, 75, 100, 25).gameObject,
        };
    }

    static GameObject BomberPrefab(Kit kit)
    {
        GameObject go = Prefab("Bomber");
        Box(go, new Vector3(12, 3, 4), Vector3.zero, "Enemy", true);
        Bomber bomber = go.AddComponent<Bomber>();
        bomber.scoreValue = 100;
        bomber.coinValue = 20;
        bomber.health = 100;
        bomber.smokeLeft = Particles("Smoke Left", go.transform, true, true);
        bomber.smokeRight = Particles("Smoke Right", go.transform, true, true);
        bomber.hatch = Make("Hatch", go.transform, 0, -2).transform;
        bomber.healthBar = Make("Health Bar", go.transform, 0, 4).transform;
        bomber.explosionFX = kit.explosion;
        bomber.coinPopPrefab = kit.coinPop;
        bomber.payloads = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject b = Prefab("Bomb" + i);
            Sphere(b, 0.8f, "Bomb");
            b.AddComponent<AudioSource>();
            Bomb bomb = b.AddComponent<Bomb>();
            bomb.missileModel = Model(b.transform);
            bomb.front = Make("Front", b.transform, 0, -1).transform;
            bomb.explosionPrefab = kit.explosion;
            bomb.hullDamage = 40 + 40 * i;
            bomb.shieldDamage = 60 + 60 * i;
            bomb.score = 5;
            bomb.originalSpeed = 5;
            bomb.shakePower = 0.3f;
            bomber.payloads[i] = b;
        }
        return go;
    }

    static GameObject KamikazePrefab(Kit kit)
    {
        GameObject go = Prefab("Kamikaze");
        Box(go, new Vector3(8, 3, 6), Vector3.zero, "Enemy", true);
        go.AddComponent<AudioSource>();
        Kamikaze k = Blank(go.AddComponent<Kamikaze>());
        k.scoreValue = 150;
        k.coinValue = 25;
        k.originalSpeed = 1;
        k.explosion = kit.explosion;
        k.front = Make("Front", go.transform, 0, 0, 3).transform;
        k.smoke = Particles("Smoke", go.transform);
        k.planeModel = Model(go.transform);
        k.trailLeft = Particles("Trail Left", go.transform, true);
        k.trailRight = Particles("Trail Right", go.transform, true);
        k.coinPopPrefab = kit.coinPop;
        return go;
    }

    // ---- buildings, in LevelManager.AddBuildings' prefab order ----

    static GameObject[] Buildings(Kit kit)
    {
        var prefabs = new GameObject[9];

        MainBuilding launcher = Building<MainBuilding>("Missile Launcher", 0, kit);
        Transform lt = launcher.transform;
        GameObject target = Prefab("Target");
        Sphere(target, 1, "Target");
        launcher.missileTargetPrefab = target;
        launcher.counterMissilePrefab = Counter<CounterMissile>("Counter Missile", kit).gameObject;
        CounterTesla tesla = Counter<CounterTesla>("Counter Tesla", kit);
        tesla.speed = 60;
        tesla.teslaBoltPrefab = TeslaBoltPrefab();
        tesla.counterColliderPrefab = kit.counterCollider;
        launcher.counterTeslaPrefab = tesla.gameObject;
        launcher.reloadBar = Make("Reload Bar", lt).transform;
        launcher.pillar = Make("Pillar", lt, 0, 4).transform;
        launcher.launcherHead = Make("Launcher Head", lt, 0, 8).transform;
        launcher.barrelTips = new[] { Make("Barrel Tip0", launcher.launcherHead, -1, 2).transform, Make("Barrel Tip1", launcher.launcherHead, 1, 2).transform };
        launcher.exhaust = Explosion("Exhaust");
        launcher.ammoDisplay = Make("Ammo Display", lt).AddComponent<TextMesh>();
        prefabs[0] = launcher.gameObject;

        ShieldGenerator generator = Building<ShieldGenerator>("Shield Generator", 2, kit);
        generator.regenRate = 5;
        prefabs[1] = generator.gameObject;
        MissileDepot depot = Building<MissileDepot>("Missile Depot", 3, kit);
        depot.capacity = 10;
        prefabs[2] = depot.gameObject;
        MissileFactory factory = Building<MissileFactory>("Missile Factory", 4, kit);
        factory.reloadRate = 5;
        prefabs[3] = factory.gameObject;

        AttractorTower attractor = Building<AttractorTower>("Attractor Tower", 6, kit);
        attractor.beaconLight = LightOn(Make("Beacon", attractor.transform, 0, 12), 0);
        prefabs[4] = attractor.gameObject;

        AATower aa = Building<AATower>("AA Turret", 5, kit);
        aa.flakExpPrefab = Explosion("Flak Explosion");
        aa.flakColliderPrefab = Burst<FlakCollider>("Flak Collider", "Flak", 9, 0.3f, kit).gameObject;
        aa.fireRate = 2;
        aa.towerHead = Make("Tower Head", aa.transform, 0, 8).transform;
        aa.muzzles = new ParticleSystem[4];
        for (int i = 0; i < 4; i++) aa.muzzles[i] = Particles("Muzzle" + i, aa.towerHead);
        GameObject muzzleLight = Make("Muzzle Light", aa.towerHead);
        aa.muzzleLight = LightOn(muzzleLight, 0);
        muzzleLight.AddComponent<FlakMuzzleLight>();
        prefabs[5] = aa.gameObject;

        LaserTower laser = Building<LaserTower>("Laser Tower", 7, kit);
        laser.fireRate = 2;
        laser.laserDuration = 1;
        laser.towerHead = Make("Tower Head", laser.transform, 0, 8).transform;
        laser.laserLight = LightOn(Make("Laser Light", laser.towerHead), 3);
        laser.laser = Make("Laser", laser.towerHead, 0, 2).AddComponent<LineRenderer>();
        laser.dishLasers = Make("Dish Lasers", laser.towerHead).transform;
        prefabs[6] = laser.gameObject;

        TeslaCoil coil = Building<TeslaCoil>("Tesla Coil", 8, kit);
        coil.fireRate = 2;
        coil.teslaLight = LightOn(Make("Tesla Light", coil.transform, 0, 12), 3);
        coil.laser = Make("Arc", coil.transform, 0, 12).AddComponent<LineRenderer>();
        coil.teslaBolt = TeslaBoltPrefab();
        prefabs[7] = coil.gameObject;

        Mine mine = Building<Mine>("Mine", 1, kit);
        mine.productionRate = 10;
        mine.productionAmount = 2;
        mine.bonusPopPrefab = kit.minePop;
        mine.mineLight = LightOn(Make("Mine Light", mine.transform, 0, 10), 1);
        mine.progressBar = Make("Progress Bar", mine.transform).transform;
        prefabs[8] = mine.gameObject;
        return prefabs;
    }

    static T Building<T>(string displayName, int order, Kit kit) where T : Building
    {
        GameObject go = Prefab(displayName);
        Box(go, new Vector3(10, 10, 10), new Vector3(0, 5, 0), "Base", false);
        go.AddComponent<AudioSource>();
        T b = Blank(go.AddComponent<T>());
        b.order = order;
        b.displayName = displayName;
        b.buildingModel = Model(go.transform);
        GameObject shield = Make("Shield", go.transform);
        shield.transform.localScale = new Vector3(20, 20, 20);
        Sphere(shield, 0.5f, "Shield", false).center = new Vector3(0, 0.25f, 0);
        shield.AddComponent<Renderer>();
        shield.AddComponent<Shield>();
        b.shieldModel = shield.transform;
        b.healthBar = Make("Health Bar", go.transform).transform;
        b.shieldBar = Make("Shield Bar", go.transform).transform;
        b.coolerBar = Make("Cooler Bar", go.transform).transform;
        b.flames = Particles("Flames", go.transform);
        b.fadingTextPrefab = kit.fading;
        b.shieldExplosion = kit.explosion;
        BaseExplosionCollider blast = Burst<BaseExplosionCollider>(displayName + " Blast", "CounterHit", 10, 0.5f, kit);
        blast.gameObject.AddComponent<ParticleSystem>();
        b.baseExplosion = blast.GetComponent<ParticleSystem>();
        return b;
    }

    static T Counter<T>(string name, Kit kit) where T : MonoBehaviour
    {
        GameObject go = Prefab(name);
        Sphere(go, 0.5f, null);
        T counter = go.AddComponent<T>();
        Type t = typeof(T);
        t.GetField("explosionPrefab").SetValue(counter, kit.explosion);
        t.GetField("ps").SetValue(counter, Particles("Trail", go.transform, true, true));
        t.GetField("missileModel").SetValue(counter, Model(go.transform).gameObject);
        if (t.GetField("counterColliderPrefap") != null) t.GetField("counterColliderPrefap").SetValue(counter, kit.counterCollider);
        return counter;
    }

    static GameObject TeslaBoltPrefab()
    {
        GameObject go = Prefab("Tesla Bolt");
        go.AddComponent<LineRenderer>();
        TeslaBolt bolt = go.AddComponent<TeslaBolt>();
        bolt.life = 1;
        bolt.range = 400;
        bolt.teslaBolt = go;
        return go;
    }
}
