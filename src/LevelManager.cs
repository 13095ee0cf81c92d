/*
 * Runs one play session of the defence game. Start applies the stored UserData upgrades, spawns
 * the chosen building into each of the five placeholders and drops the pre-selected bonus crates.
 * Each frame, Update counts down the break between waves; then SetWave turns GetWave's per-type
 * counts into a shuffled spawn list, and the SpawnWave coroutine instantiates those enemies one at
 * a time with delays. The speedMultiplier field is shared state: the wave tier and the slow and
 * freeze bonuses write it and broadcast SetSpeed under the missile and enemy holders. Mouse input
 * goes through FireCounterMissile, and once the buildings list is empty EndGame saves the results
 * and loads the game over scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class LevelManager : MonoBehaviour 
{
	/// <summary>
	/// Static so other scripts can read it. Update skips all gameplay while it is true but still
	/// polls Escape, so the game can be resumed.
	/// </summary>
	public static bool isPaused;
	/// <summary>
	/// Current game speed factor. It scales the break countdown in WaveTimer and the spawn gaps
	/// under slow or freeze, and it is broadcast as SetSpeed. It is 0 under freeze, 0.25 under slow
	/// and originalSpeed otherwise.
	/// </summary>
	public float speedMultiplier=1;
	/// <summary>
	/// Speed of the current wave tier, set by SetWave. Slow and freeze restore speedMultiplier to
	/// this value when they end.
	/// </summary>
	public float originalSpeed=1;
	/// <summary>
	/// The aim ray hits these layers to find the world point a click targets.
	/// </summary>
	public LayerMask screenMask;
	public LayerMask bonusLayerMask;
	public Transform[] placeHolders;
	public GameObject[] buildingPrefabs;
	public Transform missilesHolder;
	public Transform enemyHolder;
	public Transform bonusHolder;
	/// <summary>
	/// Transforms of every spawned building. Update starts EndGame once the count is zero, and
	/// SpawnWave skips spawns while it is empty.
	/// </summary>
	public ArrayList buildings;
	/// <summary>
	/// Holds only the MainBuilding components. FireCounterMissile re-sorts this list by distance on
	/// every shot, so its order changes during play.
	/// </summary>
	public List<MainBuilding> launchers;
	public List<Mine> mines;
	public ArrayList generators;
	/// <summary>
	/// Attractor transforms. When the attract roll succeeds, SpawnKamikaze always aims at the first
	/// entry.
	/// </summary>
	public ArrayList attractors;
	/// <summary>
	/// Indexed by the type value from the wave list; SpawnWave passes only values below 6 here.
	/// </summary>
	public GameObject[] enemyPrefabs;
	public GameObject missilePrefab;
	public GameObject heavyMissilePrefab;
	public GameObject nuclearMissilePrefab;
	public GameObject swarmMissilePrefab;
	public GameObject shieldBusterMissilePrefab;
	public GameObject homingMissilePrefab;
	public GameObject loopingMissilePrefab;
	/// <summary>
	/// Compared against a roll of 0 to 9 in SpawnKamikaze. A value of 0 pulls to an attractor 1
	/// time in 10, and 9 or more always pulls. Start raises it by the attractor upgrade.
	/// </summary>
	public int attractChance;
	/// <summary>
	/// Minimum seconds between counter shots, enforced through nextFireTime.
	/// </summary>
	public float fireRate;
	float nextFireTime;
	public int waveCount=1;
	public Transform buildingsHolder;
	public float baseAmmoCapacity;
	public float reloadRate;
	public float counterSpeed;
	public float regenRate;
	/// <summary>
	/// Static containers found by name in Start, used as parents for spawned colliders and effects.
	/// </summary>
	public static Transform collidersHolder;
	public static Transform FXHolder;
	public Transform bonusPlane;
	/// <summary>
	/// Seconds between bonus plane attempts. Each interval upgrade level removes 5 seconds in
	/// Start.
	/// </summary>
	public float bonusInterval;
	/// <summary>
	/// Upper limit on bonusHolder's child count. At or above it, a due bonus plane is cancelled.
	/// </summary>
	public float bonusCapacity;
	float nextBonusTime;
	public string waveName;
	/// <summary>
	/// Full pause between waves, counted in speed-scaled seconds. The break before wave 1 is a
	/// third of it.
	/// </summary>
	public float breakLength=1;
	public float breakDuration;
	/// <summary>
	/// True from the start of a wave until SpawnWave has gone through every entry. The break timer
	/// only runs while this is false.
	/// </summary>
	public bool waveActive;
	/// <summary>
	/// One entry per enemy to spawn, holding its type: values below 6 come from enemyPrefabs, 6 is
	/// a bomber and 7 is a kamikaze.
	/// </summary>
	List<int> waveList;
	public int score;
	public int coins;
	public bool bonusSlowActive;
	/// <summary>
	/// Each bonus timer counts down only while its active flag is set. It is reset to the full
	/// UserData duration when the bonus ends, so the next activation starts full.
	/// </summary>
	public float bonusSlowTimer;    
	public bool bonusFreezeActive;
	public float bonusFreezeTimer;
	public bool bonusAmmoActive;
	public float bonusAmmoTimer;
	public bool bonusImmuneActive;
	public float bonusImmuneTimer;
	public bool bonusInstaShotActive;
	/// <summary>
	/// Shots left for the instant-shot bonus. After it reaches zero, the next click ends the bonus.
	/// </summary>
	public int instaShotAmmo;
	public bool bonusTeslaActive;
	/// <summary>
	/// Charges left for tesla. Each launcher shot spends one while tesla is active, and Update
	/// switches tesla off at zero.
	/// </summary>
	public int teslaAmmo;
	public Collider bonusFlakCollider;
	public ParticleSystem bonusFlakExplosion;
	public GameObject bomberPlane;
	public Transform[] bomberSpawns;
	/// <summary>
	/// Alternates between 0 and 1, so SpawnBomber uses only the first two bomberSpawns.
	/// </summary>
	int curBomberSpawn;
	public GameObject kamikazePlane;
	public Transform[] kamikazeSpawns;
	public GameObject siren;
	public GameObject counterColliderPrefap;
	public ParticleSystem explosionPrefab;
	public bool gameOver;	
	public ParticleSystem nukeFX;
	public GUIText fadingTextPrefab;
	/// <summary>
	/// Camera local position captured in Start. ShakeCamera offsets the camera around it and snaps
	/// back to it.
	/// </summary>
	Vector3 originalPosition;
	/// <summary>
	/// Shake amplitude. ShakeCamera adds its argument to this value and halves it each cycle, and
	/// the field is not reset between shakes.
	/// </summary>
	float shakeDistance=0.1f;
	float decreasePercentage=0.5f;
	public Transform payload;
	float shakeSpeed=25.0f;
	public AudioClip soundBonusNuke;
	public GUIText coinPopPrefab;
	public Texture2D laserCrosshair;
	public Texture2D xCrosshair;
	public Texture2D noAmmoCrosshair;
	int numberOfShakes=3;
    /// <summary>
    /// While true, the tips screen holds the game at a near-zero time scale. StartGame clears it,
    /// also when triggered by Escape.
    /// </summary>
    public static bool isPending=true;

	void Awake()
	{
	}
	void Start()
	{
		// Resets time scale and pause state first; the tips check below may then override the time
		// scale.
		ResumeGame();
        // On the first play this block is skipped, so isPending keeps the value it already has,
        // which is true on first load.
        if (UserData.playCount > 0)
        {
            if (UserData.showTips)
            {
                isPending = true;
                // A tiny time scale rather than zero leaves the game nearly frozen while tips are
                // shown.
                Time.timeScale = 0.0001f;
            }
            else
            {
                isPending = false;
                Time.timeScale = 1.0f;
            }
        }
		UserData.playCount++;
		PlayerPrefs.SetInt("playCount",UserData.playCount);
		// Example: a base interval of 30 with upgrade level 2 gives 20 seconds between bonus
		// planes.
		bonusInterval-=UserData.bonusIntervalUpgrade*5.0f;
		bonusCapacity+=UserData.bonusCapacityUpgrade;
		// Each upgrade level adds 20% of the base value. For example, reloadRate 10 at level 3
		// becomes 10*3*0.2+10 = 16. Ammo capacity and counter speed use the same formula.
		reloadRate=reloadRate*UserData.reloadUpgrade*0.2f+reloadRate;
		baseAmmoCapacity=baseAmmoCapacity*UserData.capacityUpgrade*0.2f+baseAmmoCapacity;
		// The delay between shots drops by 0.01 seconds per upgrade level.
		fireRate-=UserData.fireRateUpgrade*0.01f;
		counterSpeed=counterSpeed*UserData.counterSpeedUpgrade*0.2f+counterSpeed;
		attractChance+=UserData.attractorUpgrade;
		score=0;
		coins=0;
		// GameObject.Find needs objects named Colliders and FX in the scene; if either is missing,
		// reading .transform throws.
		collidersHolder=GameObject.Find("Colliders").transform;
		FXHolder=GameObject.Find("FX").transform;
		// These lists must exist before AddBuildings fills them.
		buildings=new ArrayList();
		launchers=new List<MainBuilding>();
		mines=new List<Mine>();
		generators=new ArrayList();
		attractors=new ArrayList();
		AddBuildings();
		// The first wave comes after a third of the normal break; WaveTimer then resets the break
		// to breakLength.
		breakDuration=breakLength/3;
		bonusSlowTimer=UserData.bonusSlowDuration;
		bonusFreezeTimer=UserData.bonusFreezeDuration;
		bonusAmmoTimer=UserData.bonusAmmoDuration;
		bonusImmuneTimer=UserData.bonusImmuneDuration;
		// The first bonus plane is due one interval after start.
		nextBonusTime=Time.time+bonusInterval;
		originalPosition = camera.transform.localPosition;
		AddBonuses();
		// SetWave increments waveCount after building a wave, so from then on waveCount is one
		// ahead of the wave named in waveName. EndGame passes that value to GameOver.wave.
		waveCount=1;
		waveName="Wave "+waveCount;
	}
	/// <summary>
	/// Counts the break down by deltaTime times speedMultiplier. Under slow the break lasts longer,
	/// and under freeze (multiplier 0) it does not advance. When it reaches zero, it reloads the
	/// full break, builds the next wave and starts spawning.
	/// </summary>
	void WaveTimer()
	{
		breakDuration-=Time.deltaTime*speedMultiplier;
		if(breakDuration<=0)
		{
			siren.audio.Play();
			breakDuration=breakLength;
			SetWave();
			StartCoroutine(SpawnWave());
			waveActive=true;
		}
	}
	/// <summary>
	/// Records the best wave reached, expands GetWave's counts into a flat spawn list, shuffles it,
	/// picks the speed tier and advances waveCount.
	/// </summary>
	void SetWave()
	{
		if(UserData.waveReached<waveCount)
		{
			UserData.waveReached=waveCount;
		}
		print(UserData.waveReached);
		PlayerPrefs.SetInt("waveReached",UserData.waveReached);
		waveName="Wave "+waveCount;
		int[] tempWave=GetWave(waveCount);
		waveList=new List<int>(tempWave.Length);
		// Example: counts {3,1,0,...} expand to [0,0,0,1] before shuffling.
		for(int i=0;i<tempWave.Length;i++)
		{
			for(int j=0;j<tempWave[i];j++)
			{
				waveList.Add(i);
			}
		}
		// Each entry draws its random key once, so the order is a fair shuffle.
		waveList=waveList.OrderBy(x => Random.value).ToList();
		// Speed tier by wave: waves 1 to 8 run at 1.1, rising in steps to 1.95 for waves 94 to 98
		// and 2 at wave 99. Wave 100 matches no branch and keeps the previous value. Past 100,
		// each wave adds 0.5% to the previous speed, so 2 becomes 2.01.
		if(waveCount<9)
		{
			originalSpeed=1.1f;
		}
		else if(waveCount<14)
		{
			originalSpeed=1.2f;
		}
		else if(waveCount<19)
		{
			originalSpeed=1.3f;
		}
		else if(waveCount<24)
		{
			originalSpeed=1.4f;
		}
		else if(waveCount<29)
		{
			originalSpeed=1.5f;
		}
		else if(waveCount<39)
		{
			originalSpeed=1.55f;
		}
		else if(waveCount<49)
		{
			originalSpeed=1.6f;
		}
		else if(waveCount<59)
		{
			originalSpeed=1.65f;
		}
		else if(waveCount<69)
		{
			originalSpeed=1.7f;
		}
		else if(waveCount<79)
		{
			originalSpeed=1.75f;
		}
		else if(waveCount<84)
		{
			originalSpeed=1.8f;
		}
		else if(waveCount<89)
		{
			originalSpeed=1.85f;
		}
		else if(waveCount<94)
		{
			originalSpeed=1.9f;
		}
		else if(waveCount<99)
		{
			originalSpeed=1.95f;
		}
		else if(waveCount<100)
		{
			originalSpeed=2;
		}
		else if(waveCount>100)
		{
			originalSpeed+=originalSpeed*0.005f;
		}
		waveCount++;
		// While slow is active, the new tier is only stored in originalSpeed; CoolDownBonusSlow
		// applies it when slow ends.
		if(!bonusSlowActive)
		{
			speedMultiplier=originalSpeed;
		}
	}
	/// <summary>
	/// Spawns the list in order, skipping spawns once no buildings remain, then clears waveActive
	/// so the next break starts.
	/// </summary>
	IEnumerator SpawnWave()
	{
		for(int i=0;i<waveList.Count;i++)
		{
			if(waveList[i]<6)
			{
				if(	buildings.Count>0)
				{
					SpawnMissiles(waveList[i]);
				}
			}
			else if(waveList[i]==6)
			{
				if(	buildings.Count>0)
				{
					SpawnBomber();
				}
			}
			else if(waveList[i]==7)
			{
				if(	buildings.Count>0)
				{
					SpawnKamikaze();
				}
			}
			// Under slow or freeze, the gap is 2 minus speedMultiplier plus 0.05 to 0.35 seconds:
			// 2.05 to 2.35 s with freeze (0) and 1.8 to 2.1 s with slow (0.25). Otherwise bombers
			// wait 2 s, kamikazes 1.75 s, type 5 waits 1.5 s and all other types wait 0.05 to 0.35
			// s.
			if(bonusFreezeActive||bonusSlowActive)
			{
				yield return new WaitForSeconds(Random.Range(0.05f,0.35f)+2-speedMultiplier);
			}
			else if(waveList[i]==6)
			{
				yield return new WaitForSeconds(2.0f);
			}
			else if(waveList[i]==7)
			{
				yield return new WaitForSeconds(1.75f);
			}
			else if(waveList[i]==5)
			{
				yield return new WaitForSeconds(1.5f);
			}
			else
			{
				yield return new WaitForSeconds(Random.Range(0.05f,0.35f));
			}
		}
		waveActive=false;
	}
	/// <summary>
	/// Returns how many of each enemy type to spawn, indexed like the wave list. Every fifth wave
	/// up to 100 has a fixed set, and the waves between use random counts. The integer Random.Range
	/// excludes its upper bound, so Random.Range(5,11) yields 5 to 10.
	/// </summary>
	int[] GetWave(int _level)
	{
		int[] missilePack;
		// Example: wave 3 gives 1 to 5 standard missiles, from Random.Range(1,6).
		if(_level<5)
		{
			missilePack=new int[] {
				Random.Range(1,3+_level),
				0,
				0,
				0,
				0,
				0,
				0,
				0
			};
		}
		else if(_level==5)
		{
			missilePack=new int[] {
				15,
				0,
				0,
				0,
				0,
				0,
				0,
				0
			};

		}
		else if(_level>5&&_level<10)
		{
			missilePack=new int[] {
				Random.Range(5,2+_level),
				0,
				0,
				0,
				0,
				0,
				0,
				0
			};
			
		}
		else if(_level==10)
		{
			missilePack=new int[] {
				0,
				5,
				0,
				0,
				0,
				0,
				0,
				0,
				0,
				0
			};
			
		}
		else if(_level>10&&_level<15)
		{
			missilePack=new int[] {
				Random.Range(4,_level),
				Random.Range(1,_level/2),
				0,
				0,
				0,
				0,
				0,
				0,
			};	
		}
		else if(_level==15)
		{
			missilePack=new int[] {
				0,
				0,
				10,
				0,
				0,
				0,
				0,
				0,
				0,
				0,
			};
		}
		else if(_level>15&&_level<20)
		{
			missilePack=new int[] {
				Random.Range(1,_level/4),//standard
				Random.Range(1,_level/4),//heavy
				Random.Range(2,_level/4),//NUKE
				0,
				0,
				0,
				0,
				0,
			};
		}
		else if(_level==20)
		{
			missilePack=new int[] {
				0,
				0,
				0,
				10,
				0,
				0,
				0,
				0,	
			};

		}
		else if(_level>20&&_level<25)
		{
			missilePack=new int[] {
				5,//standard
				Random.Range(2,6),//heavy
				Random.Range(2,4),//NUKE
				Random.Range(2,6),//SWARM
				0,
				0,
				0,
				0,
			};
		}
		else if(_level==25)
		{
			missilePack=new int[] {
				0,
				0,
				0,
				0,
				20,
				0,
				0,
				0
			};
			
		}
		else if(_level>25&&_level<30)
		{
			missilePack=new int[] {
				5,//standard
				5,//heavy
				5,//NUKE
				5,//SWARM
				Random.Range(5,11),//shieldbuster
				0,
				0,
				0,
			};
		}
		else if(_level==30)
		{
			missilePack=new int[] {
				0,
				0,
				0,
				0,
				0,
				5,
				0,
				0,
			};
			
		}
		else if(_level>30&&_level<35)
		{
			missilePack=new int[] {
				5,//standard
				Random.Range(5,11),//heavy
				0,//NUKE
				0,//SWARM 
				Random.Range(5,11),//shieldbuster
				Random.Range(1,4),
				0,
				0,
			};
		}
		else if(_level==35)
		{
			missilePack=new int[] {
				0,
				0,
				15,//nuke
				10,//swarm
				0,//sb
				8,//homing
				0,
				0,
			};
			
		}
		else if(_level>35&&_level<40)
		{
			missilePack=new int[] {
				10,//standard
				Random.Range(3,6),//heavy
				Random.Range(5,11),//nuke
				5,//SWARM 
				Random.Range(1,6),//shieldbuster
				Random.Range(1,3),
				0,
				0,
			};
		}
		else if(_level==40)
		{
			missilePack=new int[] {
				0,
				0,
				0,
				0,
				0,
				0,
				6,
				0,
			};
			
		}
		else if(_level>40&&_level<45)
		{
			missilePack=new int[] {
				10,//standard
				5,//heavy
				Random.Range(1,6),//nuke
				5,//SWARM 
				0,//sb
				0,
				Random.Range(2,6),
				0,
			};
		}
		else if(_level==45)
		{
			missilePack=new int[] {
				0,
				5,//heavy
				0,//nuke
				10,//SWARM 
				0,//sb
				2,
				6,
				0,
			};
		}
		else if(_level>45&&_level<50)
		{
			missilePack=new int[] {
				Random.Range(5,11),//standard
				Random.Range(2,6),//heavy
				0,//nuke
				Random.Range(5,11),//SWARM 
				Random.Range(10,21),//sb
				0,
				2,
				0,
			};
		}
		else if(_level==50)
		{
			missilePack=new int[] {
				0,
				0,
				0,
				0,
				0,
				0,
				0,
				5,
			};
			
		}
		else if(_level>50&&_level<55)
		{
			missilePack=new int[] {
				5,//standard
				Random.Range(3,7),//heavy
				Random.Range(3,7),//nuke
				Random.Range(5,16),//SWARM 
				0,//sb
				Random.Range(0,2),
				Random.Range(0,2),
				Random.Range(1,3),
			};
		}
		else if(_level==55)
		{
			missilePack=new int[] {
				5,//standard
				20,//heavy
				5,//nuke
				10,//SWARM 
				5,//sb
				0,
				0,
				0,
			};
		}
		else if(_level>55&&_level<60)
		{
			missilePack=new int[] {
				Random.Range(5,16),//standard
				Random.Range(5,11),//heavy
				Random.Range(5,11),//nuke
				Random.Range(5,11),//SWARM 
				Random.Range(5,11),//sb
				0,
				0,
				Random.Range(0,3),
			};
		}
		else if(_level==60)
		{
			missilePack=new int[] {
				0,
				0,
				0,
				15,
				0,
				0,
				10,
				2,
			};

		}
		else if(_level>60&&_level<65)
		{
			missilePack=new int[] {
				Random.Range(10,21),//standard
				Random.Range(5,16),//heavy
				Random.Range(5,11),//nuke
				Random.Range(5,11),//SWARM 
				0,//sb
				0,
				Random.Range(0,3),
				Random.Range(0,3),
			};
		}
		else if(_level==65)
		{
			missilePack=new int[] {
				0,
				0,
				0,
				0,
				0,
				15,
				0,
				0,
			};
		}
		else if(_level>65&&_level<70)
		{
			missilePack=new int[] {
				Random.Range(15,21),//standard
				Random.Range(5,11),//heavy
				Random.Range(5,11),//nuke
				5,//SWARM 
				Random.Range(1,11),//sb
				Random.Range(0,4),
				Random.Range(0,2),
				Random.Range(0,2),
			};
		}
		else if(_level==70)
		{
			missilePack=new int[] {
				15,//standard
				5,//heavy
				25,//nuke
				15,//SWARM 
				0,//sb
				0,
				0,
				0,
			};
		}
		else if(_level>70&&_level<75)
		{
			missilePack=new int[] {
				Random.Range(10,21),//standard
				Random.Range(5,11),//heavy
				Random.Range(10,16),//nuke
				Random.Range(5,11),//SWARM 
				Random.Range(5,11),//sb
				Random.Range(0,4),
				Random.Range(0,3),
				Random.Range(0,3),
			};
		}
		else if(_level==75)
		{
			missilePack=new int[] {
				0,
				0,
				0,
				25,
				35,
				5,
				0,
				0,
			};
		}
		else if(_level>75&&_level<80)
		{
			missilePack=new int[] {
				10,//standard
				Random.Range(5,16),//heavy
				Random.Range(5,16),//nuke
				0,
				0,
				Random.Range(0,2),
				Random.Range(0,3),
				Random.Range(0,3),
			};
		}
		else if(_level==80)
		{
			missilePack=new int[] {
				0,
				0,
				0,
				20,
				0,
				0,
				15,
				5,
			};
		}
		else if(_level>80&&_level<85)
		{
			missilePack=new int[] {
				Random.Range(11,21),//standard
				Random.Range(11,21),//heavy
				Random.Range(11,31),//nuke
				Random.Range(11,21),//SWARM 
				0,
				Random.Range(1,4),
				0,
				0,
			};
		}
		else if(_level==85)
		{
			missilePack=new int[] {
				0,
				0,
				10,//nuke
				0,//swarm
				25,
				0,
				5,
				10,
			};
		}
		else if(_level>85&&_level<90)
		{
			missilePack=new int[] {
				Random.Range(15,21),//standard
				Random.Range(15,21),//heavy
				Random.Range(5,11),//nuke
				Random.Range(5,21),//SWARM 
				Random.Range(5,11),//sb
				Random.Range(0,6),
				Random.Range(0,6),
				Random.Range(0,6),
			};
		}
		else if(_level==90)
		{
			missilePack=new int[] {
				25,//standard
				20,//heavy
				20,//nuke
				20,//SWARM 
				15,//sb
				5,
				0,
				0,
			};
		}
		else if(_level>90&&_level<95)
		{
			missilePack=new int[] {
				Random.Range(15,21),//standard
				Random.Range(15,21),//heavy
				Random.Range(15,21),//nuke
				Random.Range(15,21),//SWARM 
				0,//sb
				2,
				Random.Range(0,2),
				Random.Range(0,2),
			};
		}
		else if(_level==95)
		{
			missilePack=new int[] {
				25,//standard
				15,//heavy
				15,//nuke
				20,//SWARM 
				20,//sb
				5,
				1,
				1,
			};
		}
		else if(_level>95&&_level<100)
		{
			missilePack=new int[] {
				Random.Range(15,26),//standard
				Random.Range(10,21),//heavy
				Random.Range(5,16),//nuke
				Random.Range(5,11),//SWARM 
				Random.Range(5,11),//sb
				Random.Range(1,6),
				Random.Range(0,3),
				Random.Range(0,3),
			};
		}
		else if(_level==100)
		{
			missilePack=new int[] {
				50,//standard
				30,//heavy
				15,//nuke
				20,//SWARM 
				10,//sb
				10,
				10,
				5,
			};
		}
		else
		{
			// Past wave 100 the bounds grow with the level. At wave 120, standard is 20 to 39
			// (120/3 = 40), heavy is 15 to 29 and the last slot is 0 to 5.
			missilePack=new int[] {
				Random.Range(20,_level/3),//standard
				Random.Range(15,_level/4),//heavy
				Random.Range(15,_level/4),//nuke
				Random.Range(5,_level/3),//SWARM 
				Random.Range(5,_level/5),//sb
				Random.Range(2,_level/5),
				Random.Range(1,_level/10),
				Random.Range(0,_level/20),
			};
		}

		return missilePack;
	}
	/// <summary>
	/// Drops a crate for each of the three pre-game bonus slots that holds a choice, then clears
	/// the selection.
	/// </summary>
	void AddBonuses()
	{
		for(int i=0;i<3;i++)
		{
			if(UserData.selectedBonuses[i]>-1)
			{
				// Crates start at a random x within ±45, height 67 and z 20, tilted up to 40
				// degrees on each axis.
				Transform crate=Instantiate(payload,new Vector3(Random.Range(-45f,45f),67,20),Quaternion.Euler(Random.Range(-40f,40f),Random.Range(-40f,40f),Random.Range(-40f,40f)))as Transform;
				crate.transform.parent=bonusHolder;
				// Init receives the bonus name from SelectBonus. With DontRequireReceiver, a crate
				// without Init raises no error.
				crate.SendMessage("Init",SelectBonus(UserData.selectedBonuses[i]),SendMessageOptions.DontRequireReceiver);
			}
		}
		// Because the slots are reset to -1, a later session gets no crates unless bonuses are
		// chosen again.
		UserData.selectedBonuses=new int[] {-1,-1,-1};
	}
	/// <summary>
	/// Maps a stored bonus index from 0 to 10 to the name passed to crate Init; any other value
	/// returns an empty string.
	/// </summary>
	string SelectBonus(int _b)
	{
		string type=string.Empty;
		switch(_b)
		{
				case 0:
				{
					type="health";
		break;
				}
				case 1:
				{
					type="shield";
		break;
				}
				case 2:
				{
					type="ammo";
		break;
				}
				case 3:
				{
					type="flak";
		break;
				}
				case 4:
				{
					type="nuke";
		break;
				}
				case 5:
				{
					type="slow";
		break;
				}
				case 6:
				{
					type="freeze";
		break;
				}
				case 7:
				{
					type="infiniteammo";
		break;
				}
				case 8:
				{
					type="immune";
		break;
				}
				case 9:
				{
					type="instant";
		break;
				}
				case 10:
				{
					type="tesla";
		break;
				}
		}
		return type;
	}
	/// <summary>
	/// Spawns the building stored for each of the five slots at the matching placeholder. Every
	/// building is added to buildings, parented under buildingsHolder and sent its slot index.
	/// Launchers, mines, generators and attractors are also added to their own lists. The
	/// type-to-prefab mapping is not in order: type 1 uses prefab 8, type 5 uses prefab 5 and type
	/// 6 uses prefab 4.
	/// </summary>
	void AddBuildings()
	{
		GameObject build;
		for(int i=0;i<5;i++)
		{
			// A slot value outside 0 to 8 leaves that placeholder empty.
			switch(UserData.buildings[i])
			{
				case 0:
				{
					build=Instantiate(buildingPrefabs[0],placeHolders[i].position,placeHolders[i].rotation)as GameObject;
					buildings.Add(build.transform);
					launchers.Add(build.GetComponent<MainBuilding>());
					build.transform.parent=buildingsHolder;
					// With RequireReceiver, Unity logs an error if no component on the spawned
					// object has SetPos.
					build.SendMessage("SetPos",i,SendMessageOptions.RequireReceiver);
				break;
				}
				case 1:
				{
					build=Instantiate(buildingPrefabs[8],placeHolders[i].position,placeHolders[i].rotation)as GameObject;
					buildings.Add(build.transform);
					mines.Add(build.GetComponent<Mine>());
					build.transform.parent=buildingsHolder;
					build.SendMessage("SetPos",i,SendMessageOptions.RequireReceiver);
					break;
				}
				case 2:
				{
					build=Instantiate(buildingPrefabs[1],placeHolders[i].position,placeHolders[i].rotation)as GameObject;
					buildings.Add(build.transform);
					build.transform.parent=buildingsHolder;
					generators.Add(build.transform);
					build.SendMessage("SetPos",i,SendMessageOptions.RequireReceiver);
					break;
				}
				case 3:
				{
					build=Instantiate(buildingPrefabs[2],placeHolders[i].position,placeHolders[i].rotation)as GameObject;
					buildings.Add(build.transform);
					build.transform.parent=buildingsHolder;
					build.SendMessage("SetPos",i,SendMessageOptions.RequireReceiver);
					break;
				}
				case 4:
				{
					build=Instantiate(buildingPrefabs[3],placeHolders[i].position,placeHolders[i].rotation)as GameObject;
					buildings.Add(build.transform);
					build.transform.parent=buildingsHolder;
					build.SendMessage("SetPos",i,SendMessageOptions.RequireReceiver);
					break;
				}
				case 5:
				{
					build=Instantiate(buildingPrefabs[5],placeHolders[i].position,placeHolders[i].rotation)as GameObject;
					buildings.Add(build.transform);
					build.transform.parent=buildingsHolder;
					build.SendMessage("SetPos",i,SendMessageOptions.RequireReceiver);
					break;
				}
				case 6:
				{
					build=Instantiate(buildingPrefabs[4],placeHolders[i].position,placeHolders[i].rotation)as GameObject;
					buildings.Add(build.transform);
					build.transform.parent=buildingsHolder;
					attractors.Add(build.transform);
					build.SendMessage("SetPos",i,SendMessageOptions.RequireReceiver);
					break;
				}
				case 7:
				{
					build=Instantiate(buildingPrefabs[6],placeHolders[i].position,placeHolders[i].rotation)as GameObject;
					buildings.Add(build.transform);
					build.transform.parent=buildingsHolder;
					build.SendMessage("SetPos",i,SendMessageOptions.RequireReceiver);
					break;
				}
				case 8:
				{
					build=Instantiate(buildingPrefabs[7],placeHolders[i].position,placeHolders[i].rotation)as GameObject;
					buildings.Add(build.transform);
					build.transform.parent=buildingsHolder;
					build.SendMessage("SetPos",i,SendMessageOptions.RequireReceiver);
					break;
				}
			}
		}
	}
	/// <summary>
	/// WaitForSeconds uses scaled time, so while Start holds the game at 0.0001 this delay barely
	/// advances; StartGame starts a fresh one. The hotspot (16,16) puts the click point 16 pixels
	/// in from the texture's top-left corner.
	/// </summary>
	IEnumerator SetInitialCursor()
	{
			
			yield return new WaitForSeconds(0.1f);
			Cursor.SetCursor(laserCrosshair,new Vector2(16,16),CursorMode.Auto);
	}
	/// <summary>
	/// Flashes the X crosshair for 0.25 s, used for clicks outside the allowed height band, then
	/// restores the laser crosshair.
	/// </summary>
	IEnumerator SetXCursor()
	{
			Cursor.SetCursor(xCrosshair,new Vector2(16,16),CursorMode.Auto);
			yield return new WaitForSeconds(0.25f);
			Cursor.SetCursor(laserCrosshair,new Vector2(16,16),CursorMode.Auto);
	}
	/// <summary>
	/// Flashes the no-ammo crosshair for 0.25 s when the chosen launcher is empty, then restores
	/// the laser crosshair.
	/// </summary>
	IEnumerator SetNoAmmoCursor()
	{
			Cursor.SetCursor(noAmmoCrosshair,new Vector2(16,16),CursorMode.Auto);
			yield return new WaitForSeconds(0.25f);
			Cursor.SetCursor(laserCrosshair,new Vector2(16,16),CursorMode.Auto);
	}
	void Update ()
	{
        // While paused or waiting on tips, all gameplay, including firing, is skipped.
        if (!isPaused && !isPending)
        {
            // Wave timing and bonuses run only while at least one building stands. Otherwise
            // EndGame starts, and the gameOver flag ensures it starts only once.
            if (buildings.Count > 0)
            {
                if (!waveActive)
                {
                    WaveTimer();
                }
                if (bonusSlowActive)
                {
                    CoolDownBonusSlow();
                }
                if (bonusFreezeActive)
                {
                    CoolDownBonusFreeze();
                }
                if (bonusAmmoActive)
                {
                    CoolDownBonusAmmo();
                }
                if (bonusImmuneActive)
                {
                    CoolDownBonusImmune();
                }
                // Tesla has no timer and ends when its charges run out: every building is told to
                // switch it off and the timer component is removed.
                if (bonusTeslaActive && teslaAmmo <= 0)
                {
                    buildingsHolder.transform.BroadcastMessage("ToggleTesla", false, SendMessageOptions.DontRequireReceiver);
                    bonusTeslaActive = false;
                    BonusTimerTesla temp = GetComponent<BonusTimerTesla>();
                    if (temp)
                    {
                        Destroy(temp);
                    }
                }
                // When the interval passes, a bonus plane spawns if bonusHolder has room. If it is
                // full, that slot is skipped and two messages are shown, and either way the next
                // attempt is one interval later.
                if (Time.time > nextBonusTime)
                {
                    if (bonusHolder.childCount < bonusCapacity)
                    {
                        SpawnBonusPlane();
                        nextBonusTime = bonusInterval + Time.time;
                    }
                    else
                    {
                        nextBonusTime = bonusInterval + Time.time;
                        GUIText fade = Instantiate(fadingTextPrefab, fadingTextPrefab.transform.position, fadingTextPrefab.transform.rotation)as GUIText;
                        FadingText fadeScript = fade.GetComponent<FadingText>();
                        fadeScript.Init(80, "Reinforcement Cancelled", new Color32(0xDB, 0x62, 0x5A, 0xFF), 0.35f);
                        GUIText fade2 = Instantiate(fadingTextPrefab, fadingTextPrefab.transform.position, fadingTextPrefab.transform.rotation)as GUIText;
                        FadingText fadeScript2 = fade2.GetComponent<FadingText>();
                        fadeScript2.Init(100, "Bonus Stock Full", new Color32(0xDB, 0x62, 0x5A, 0xFF), 0.35f);
                    }

                }
            }
            else
            {
                if(!gameOver)
                {
                    StartCoroutine(EndGame());
                }
            }
            // GetButton stays true every frame the button is held, so FireCounterMissile runs each
            // frame and nextFireTime limits the actual shot rate.
            if (Input.GetButton("Fire1"))
            {
                FireCounterMissile();
            }
        }
		// Escape is checked outside the gameplay guard, so it can dismiss tips or toggle pause.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
            if (isPending)
            {
                StartGame();
            }
            else
            {
                if (!isPaused)
                {
                    PauseGame();
                }
                else
                {
                    ResumeGame();
                }
            }
		}
	}
	/// <summary>
	/// gameOver is set first so Update does not start this coroutine again during the wait. It adds
	/// the session coins to the saved total, keeps the higher best score, hands score, coins and
	/// wave to GameOver, and saves PlayerPrefs before the scene loads.
	/// </summary>
	IEnumerator EndGame()
	{
		gameOver=true;
		UserData.coins+=coins;
		PlayerPrefs.SetInt("Coins",UserData.coins);
		if(score>UserData.bestScore)
		{
			UserData.bestScore=score;
			PlayerPrefs.SetInt("BestScore",UserData.bestScore);
		}
		GameOver.score=score;
		GameOver.coins=coins;
		GameOver.wave=waveCount;
		UserData.firstRun=false;
		PlayerPrefs.SetInt("firstRun",0);
		PlayerPrefs.SetInt("missilesDestroyed",UserData.missilesDestroyed);
		PlayerPrefs.Save();
		// This wait uses scaled time, so pausing during it delays the scene change.
		yield return new WaitForSeconds(4);
		Application.LoadLevel("Game Over");
	}
	/// <summary>
	/// Ticks with plain deltaTime, so slow lasts its full duration regardless of speedMultiplier.
	/// On expiry it restores and broadcasts originalSpeed, resets the timer for the next activation
	/// and removes the BonusTimerSlow component.
	/// </summary>
	void CoolDownBonusSlow()
	{
		bonusSlowTimer-=Time.deltaTime;
		if(bonusSlowTimer<=0)
		{
			speedMultiplier=originalSpeed;
			missilesHolder.transform.BroadcastMessage("SetSpeed",speedMultiplier,SendMessageOptions.DontRequireReceiver);
			enemyHolder.transform.BroadcastMessage("SetSpeed",speedMultiplier,SendMessageOptions.DontRequireReceiver);
			bonusSlowTimer=UserData.bonusSlowDuration;
			bonusSlowActive=false;
			BonusTimerSlow temp= GetComponent<BonusTimerSlow>();
			if(temp)
			{
				Destroy(temp);
			}
		
		}
	}
	/// <summary>
	/// When freeze ends, speed returns to 0.25 if slow was activated during the freeze, otherwise
	/// to originalSpeed, and the new speed is broadcast to missiles and enemies.
	/// </summary>
	void CoolDownBonusFreeze()
	{
		bonusFreezeTimer-=Time.deltaTime;
		if(bonusFreezeTimer<=0)
		{
			if(!bonusSlowActive)
			{
				speedMultiplier=originalSpeed;
			}
			else
			{
				speedMultiplier=0.25f;
			}
			bonusFreezeTimer=UserData.bonusFreezeDuration;
			bonusFreezeActive=false;
			missilesHolder.transform.BroadcastMessage("SetSpeed",speedMultiplier,SendMessageOptions.DontRequireReceiver);
			enemyHolder.transform.BroadcastMessage("SetSpeed",speedMultiplier,SendMessageOptions.DontRequireReceiver);
			BonusTimerFreeze temp= GetComponent<BonusTimerFreeze>();
			if(temp)
			{
				Destroy(temp);
			}
		}
	}
	/// <summary>
	/// On expiry it broadcasts SetUnlimitedAmmo with no argument, the same message
	/// ActivateBonusAmmo sends, and removes the timer component.
	/// </summary>
	void CoolDownBonusAmmo()
	{
		bonusAmmoTimer-=Time.deltaTime;
		if(bonusAmmoTimer<=0)
		{
			bonusAmmoTimer=UserData.bonusAmmoDuration;
			bonusAmmoActive=false;
			buildingsHolder.transform.BroadcastMessage("SetUnlimitedAmmo",SendMessageOptions.DontRequireReceiver);
			BonusTimerAmmo temp= GetComponent<BonusTimerAmmo>();
			if(temp)
			{
				Destroy(temp);
			}
		}
	}
	/// <summary>
	/// On expiry it broadcasts SetImmuneShield, the same message ActivateBonusImmune sends, and
	/// resets the timer to the full duration.
	/// </summary>
	void CoolDownBonusImmune()
	{
		bonusImmuneTimer-=Time.deltaTime;
		if(bonusImmuneTimer<=0)
		{
			bonusImmuneTimer=UserData.bonusImmuneDuration;
			bonusImmuneActive=false;
			buildingsHolder.transform.BroadcastMessage("SetImmuneShield",SendMessageOptions.DontRequireReceiver);
			BonusTimerImmune temp= GetComponent<BonusTimerImmune>();
			if(temp)
			{
				Destroy(temp);
			}
		}
	}
	/// <summary>
	/// Clicking a bonus crate takes priority and uses up the shot delay. Otherwise, the nearest
	/// launcher with ammo fires, or an instant shot is used while that bonus has charges.
	/// </summary>
	void FireCounterMissile()
	{
		RaycastHit hit;
		Ray ray = camera.ScreenPointToRay(Input.mousePosition);
		// A crate pickup does not check nextFireTime but still pushes the next shot back, so
		// holding the button over a crate blocks firing.
		if (Physics.Raycast(ray, out hit, 1000,bonusLayerMask.value)) 
		{
			hit.transform.SendMessage("GetBonus",SendMessageOptions.DontRequireReceiver);
			nextFireTime = Time.time + fireRate;
		}
		else if(!bonusInstaShotActive)
		{
			if(launchers.Count>0)
			{
				if(Time.time > nextFireTime) 
				{
					RaycastHit screenHit;
					Ray screenRay = camera.ScreenPointToRay(Input.mousePosition);
					if (Physics.Raycast(screenRay, out screenHit, 1000,screenMask.value)) 
					{
						// Only aim points with a height strictly between 8 and 72 are fired at;
						// points outside that band flash the X cursor and set no delay.
						if(screenHit.point.y>8)
						{
							if(screenHit.point.y<72)
							{
								MainBuilding temp;
								// Launchers with ammo, or any launcher while unlimited ammo is
								// active, get their real distance, and empty ones get 1000 so they
								// sort last. Example: A at distance 20 with no ammo and B at 35
								// with ammo score 1000 and 35, so B fires.
								for(int i=0;i<launchers.Count;i++)
								{
									temp=launchers[i];
									if(temp.ammoCount>0)
									{
										temp.distanceToTarget=Vector3.Distance(temp.transform.position,screenHit.point);
									}
									else
									{
										if(!bonusAmmoActive)
										{
											temp.distanceToTarget=1000;
										}
										else
										{
											temp.distanceToTarget=Vector3.Distance(temp.transform.position,screenHit.point);
										}
									}
								}
								launchers.Sort(delegate(MainBuilding x, MainBuilding y)
								                        {
								                        return x.distanceToTarget.CompareTo(y.distanceToTarget);
								                });
								// After the sort, the nearest candidate fires only if it has ammo
								// or unlimited ammo is active; otherwise the no-ammo cursor
								// flashes.
								temp=launchers[0];
								if(temp.ammoCount>0||bonusAmmoActive)
								{
									temp.SendMessage("Fire",screenHit.point,SendMessageOptions.DontRequireReceiver);
									// Each launcher shot while tesla is on spends one tesla
									// charge.
									if(bonusTeslaActive&&teslaAmmo>0)
									{
										teslaAmmo--;
									}
								}
								else
								{
									StartCoroutine(SetNoAmmoCursor());
								}
								// The delay is set after an empty click too, so no-ammo clicks are
								// rate-limited like shots.
								nextFireTime = Time.time + fireRate;
							}
							else
							{
								StartCoroutine(SetXCursor());
							}
						}
						else
						{
							StartCoroutine(SetXCursor());
						}
					}
				}
			}
		}
		else if(instaShotAmmo>0)
		{
			if(Time.time > nextFireTime) 
			{
				RaycastHit screenHit;
				Ray screenRay = camera.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(screenRay, out screenHit, 1000,screenMask.value)) 
				{
					if(screenHit.point.y>8)
					{
						if(screenHit.point.y<72)
						{
							
							GameObject counterCollider;
							// Instant shot fires no launcher. A counter collider and an explosion
							// appear directly at the aim point, with z forced to 0, and one charge
							// is spent.
							counterCollider= Instantiate(counterColliderPrefap, new Vector3(screenHit.point.x, screenHit.point.y, 0), counterColliderPrefap.transform.rotation) as GameObject;
							counterCollider.transform.parent=collidersHolder;
							ParticleSystem explosion;
							explosion = Instantiate(explosionPrefab, new Vector3(screenHit.point.x, screenHit.point.y, 0), transform.rotation) as ParticleSystem;
							explosion.transform.parent=FXHolder;
							nextFireTime = Time.time + fireRate;
							instaShotAmmo--;
						}
					}
				}
			}
		}
		else
		{
			// Reached when instant shot is active with no charges left: the click fires nothing,
			// only ends the bonus and removes its timer.
			instaShotAmmo=0;
			bonusInstaShotActive=false;
			BonusTimerInsta temp= GetComponent<BonusTimerInsta>();
			if(temp)
			{
				Destroy(temp);
			}
		}
	}
	void SpawnBonusPlane()
	{
		// The plane starts far back at z -850 and height 70, at a random x within ±50.
		Instantiate(bonusPlane,new Vector3(Random.Range(-50f,50f),70,-850),bonusPlane.transform.rotation);
	}
	void SpawnBomber()
	{
		// Spawns 15 units below the chosen spawn point, using its rotation.
		GameObject plane=Instantiate(bomberPlane,bomberSpawns[curBomberSpawn].position-Vector3.up*15,bomberSpawns[curBomberSpawn].rotation)as GameObject;
		plane.transform.parent=enemyHolder;
		curBomberSpawn++;
		if(curBomberSpawn>1)
		{
			curBomberSpawn=0;
		}
	}
	void SpawnKamikaze()
	{
		GameObject plane;
		// If an attractor exists, a roll of 0 to 9 at or below attractChance aims at the first
		// attractor; otherwise a random building is the target. For example, attractChance 3 pulls
		// 4 times in 10.
		int rand=Random.Range(0,buildings.Count);
		Transform target;
		if(attractors.Count>0)
		{
			int randSel=Random.Range(0,10);
			if(randSel<=attractChance)
			{
				target=attractors[0] as Transform;
			}
			else
			{
				target=buildings[rand] as Transform;
			}
		}
		else
		{
			target=buildings[rand] as Transform;
		}
		Building building=target.GetComponent<Building>();
		// The start point is the kamikazeSpawns entry indexed by the target's Building.pos.
		plane= Instantiate(kamikazePlane, kamikazeSpawns[building.pos].position,kamikazeSpawns[building.pos].rotation) as GameObject;
		plane.transform.parent=enemyHolder;
	}
	void SpawnMissiles(int _type)
	{
		GameObject missile;
		// Spawns at a random x within ±70 and height 90; parenting under missilesHolder lets later
		// SetSpeed broadcasts reach it.
		missile= Instantiate(enemyPrefabs[_type], new Vector3(Random.Range(-70f,70f), 90, 0), enemyPrefabs[_type].transform.rotation) as GameObject;
		missile.transform.parent=missilesHolder;
		if(_type==7)
		{
			missile.SendMessage("SelectTarget",SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// These four methods send baseAmmoCapacity, truncated to int, to every object under
	/// buildingsHolder under the method's own name; objects without a matching method are ignored.
	/// </summary>
	public void AdjustAmmo()
	{
		buildingsHolder.transform.BroadcastMessage("AdjustAmmo",(int)baseAmmoCapacity,SendMessageOptions.DontRequireReceiver);
	}
	public void AdjustAmmoCapacity()
	{
		buildingsHolder.transform.BroadcastMessage("AdjustAmmoCapacity",(int)baseAmmoCapacity,SendMessageOptions.DontRequireReceiver);
	}
	public void RemoveAmmo()
	{
		buildingsHolder.transform.BroadcastMessage("RemoveAmmo",(int)baseAmmoCapacity,SendMessageOptions.DontRequireReceiver);
	}
	public void AddAmmo()
	{
		buildingsHolder.transform.BroadcastMessage("AddAmmo",(int)baseAmmoCapacity,SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// Slow sets speed to 0.25 unless freeze is running; then speed stays 0, and
	/// CoolDownBonusFreeze applies 0.25 when freeze ends. Any existing BonusTimerSlow is removed
	/// before a new one is added, so re-activating restarts the timer instead of stacking.
	/// </summary>
	public void ActivateBonusSlow()
	{
		bonusSlowTimer=UserData.bonusSlowDuration;
		if(!bonusFreezeActive)
		{
			speedMultiplier=0.25f;
		}
		missilesHolder.transform.BroadcastMessage("SetSpeed",speedMultiplier,SendMessageOptions.DontRequireReceiver);
		enemyHolder.transform.BroadcastMessage("SetSpeed",speedMultiplier,SendMessageOptions.DontRequireReceiver);
		bonusSlowActive=true;
		BonusTimerSlow temp= GetComponent<BonusTimerSlow>();
		if(temp)
		{
			Destroy(temp);
		}
		gameObject.AddComponent<BonusTimerSlow>();
	}
	/// <summary>
	/// Freeze replaces slow: slow's timer is reset and its flag cleared, so CoolDownBonusSlow stops
	/// running while speed is set to 0 and broadcast.
	/// </summary>
	public void ActivateBonusFreeze()
	{
		bonusSlowTimer=UserData.bonusSlowDuration;
		bonusSlowActive=false;
		bonusFreezeTimer=UserData.bonusFreezeDuration;
		speedMultiplier=0;
		bonusFreezeActive=true;
		missilesHolder.transform.BroadcastMessage("SetSpeed",speedMultiplier,SendMessageOptions.DontRequireReceiver);
		enemyHolder.transform.BroadcastMessage("SetSpeed",speedMultiplier,SendMessageOptions.DontRequireReceiver);
		BonusTimerFreeze temp= GetComponent<BonusTimerFreeze>();
		if(temp)
		{
			Destroy(temp);
		}
		gameObject.AddComponent<BonusTimerFreeze>();
	}
	/// <summary>
	/// Re-activating resets the timer to full and swaps the timer component, so at most one
	/// BonusTimerAmmo is attached.
	/// </summary>
	public void ActivateBonusAmmo()
	{
		bonusAmmoTimer=UserData.bonusAmmoDuration;
		bonusAmmoActive=true;
		buildingsHolder.transform.BroadcastMessage("SetUnlimitedAmmo",SendMessageOptions.DontRequireReceiver);
		BonusTimerAmmo temp= GetComponent<BonusTimerAmmo>();
		if(temp)
		{
			Destroy(temp);
		}
		gameObject.AddComponent<BonusTimerAmmo>();
	}
	/// <summary>
	/// Works like the ammo bonus: the timer is reset, SetImmuneShield is broadcast and the timer
	/// component is swapped.
	/// </summary>
	public void ActivateBonusImmune()
	{
		bonusImmuneTimer=UserData.bonusImmuneDuration;
		bonusImmuneActive=true;
		buildingsHolder.transform.BroadcastMessage("SetImmuneShield",SendMessageOptions.DontRequireReceiver);
		BonusTimerImmune temp= GetComponent<BonusTimerImmune>();
		if(temp)
		{
			Destroy(temp);
		}
		gameObject.AddComponent<BonusTimerImmune>();
	}
	/// <summary>
	/// Shield and health are instant bonuses with no timer, only a single broadcast to all
	/// buildings.
	/// </summary>
	public void ActivateShieldBonus()
	{
		buildingsHolder.transform.BroadcastMessage("RestoreShield",SendMessageOptions.DontRequireReceiver);
	}
	public void ActivateHealthBonus()
	{
		buildingsHolder.transform.BroadcastMessage("RestoreHealth",SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// FlakBonus makes 250 spawns 0.01 s of scaled time apart. Each yield also waits at least one
	/// frame, so the barrage lasts about 250 frames or longer.
	/// </summary>
	public void ActiveFlakBonus()
	{
		StartCoroutine (FlakBonus());
	}
	/// <summary>
	/// Loads instaShotMaxAmmo charges, which FireCounterMissile spends instead of launcher shots.
	/// </summary>
	public void ActivateBonusInstant()
	{
		instaShotAmmo=UserData.instaShotMaxAmmo;
		bonusInstaShotActive=true;
		BonusTimerInsta temp= GetComponent<BonusTimerInsta>();
		if(temp)
		{
			Destroy(temp);
		}
		gameObject.AddComponent<BonusTimerInsta>();
	}
	/// <summary>
	/// Loads teslaMaxAmmo charges and tells every building to switch tesla on. Update turns it off
	/// once the charges reach zero.
	/// </summary>
	public void ActivateBonusTesla()
	{
		teslaAmmo=UserData.teslaMaxAmmo;
		bonusTeslaActive=true;
		buildingsHolder.transform.BroadcastMessage("ToggleTesla",true,SendMessageOptions.DontRequireReceiver);
		BonusTimerTesla temp= GetComponent<BonusTimerTesla>();
		if(temp)
		{
			Destroy(temp);
		}
		gameObject.AddComponent<BonusTimerTesla>();
	}
	/// <summary>
	/// Only effects happen here: the nuke particle effect, a shake with amplitude 2 added and the
	/// nuke sound.
	/// </summary>
	public void ActivateBonusNuke()
	{
		Instantiate(nukeFX,nukeFX.transform.position,nukeFX.transform.rotation);
		StartCoroutine(ShakeCamera(2f));
		audio.PlayOneShot(soundBonusNuke);
	}
	IEnumerator FlakBonus()
	{
		for(int i=0;i<250;i++)
		{
			SpawnFlakBonus();
			yield return new WaitForSeconds(0.01f);
		}
	}
	void SpawnFlakBonus()
	{
		// A random point with x within ±60 and y from 10 to 65 at z 0, inside the 8 to 72 height
		// band that clicks are limited to.
		Vector3 pos=new Vector3(Random.Range(-60f,60f),Random.Range(10f,65f),0);
		Instantiate(bonusFlakCollider,pos,bonusFlakCollider.transform.rotation);
		ParticleSystem exp=Instantiate(bonusFlakExplosion,pos,bonusFlakExplosion.transform.rotation)as ParticleSystem;
		exp.transform.parent=FXHolder;
	}
	/// <summary>
	/// Offsets the camera on each axis from originalPosition by a sine of elapsed time times 25,
	/// scaled by a random value up to shakeDistance. Each full sine cycle (timer past 2π, about
	/// 0.25 s) halves the amplitude, and after numberOfShakes cycles the camera snaps back.
	/// Example: with _d 2 on the first shake, the amplitude goes 2.1, 1.05, 0.525, leaving 0.2625
	/// stored for the next shake.
	/// </summary>
	public IEnumerator ShakeCamera(float _d)
	{
		
		float hitTime=Time.time;
		int shakeCounter=numberOfShakes;
		shakeDistance+=_d;
		Vector3 camPos = camera.transform.localPosition;
		while(shakeCounter>0)
		{
			float timer = (Time.time - hitTime) * shakeSpeed;
			camPos.x=originalPosition.x+Mathf.Sin(timer)*Random.Range(-shakeDistance,shakeDistance);
			camPos.y=originalPosition.y+Mathf.Sin(timer)*Random.Range(-shakeDistance,shakeDistance);
			camPos.z=originalPosition.z+Mathf.Sin(timer)*Random.Range(-shakeDistance,shakeDistance);
			camera.transform.localPosition = camPos;

			if(timer >2*Mathf.PI)
			{
				hitTime=Time.time;
				shakeDistance*=decreasePercentage;
				shakeCounter-=1;
			}
			yield return null;
		}
		camPos.x=originalPosition.x;
		camPos.y=originalPosition.y;
		camPos.z=originalPosition.z;
		camera.transform.localPosition = camPos;
	}
	/// <summary>
	/// Uses a near-zero time scale instead of 0. With the pause flag set, Update skips gameplay,
	/// and the null texture restores the system cursor.
	/// </summary>
	public void PauseGame()
	{
		Time.timeScale=0.0001f;
		AudioListener.pause=true;
		isPaused=true;
		Cursor.SetCursor(null,Vector2.zero,CursorMode.Auto);
	}
	/// <summary>
	/// The time scale returns to 1 before the cursor coroutine starts, so its 0.1 s wait runs at
	/// normal speed.
	/// </summary>
	public void ResumeGame()
	{
		AudioListener.pause=false;
		Time.timeScale=1f;
		isPaused=false;
		StartCoroutine(SetInitialCursor());
	}
	/// <summary>
	/// Leaves the tips hold the same way ResumeGame leaves pause, but clears isPending instead of
	/// isPaused.
	/// </summary>
	public void StartGame()
	{
		Time.timeScale=1f;
		AudioListener.pause=false;
		isPending=false;
		StartCoroutine(SetInitialCursor());
	}
	/// <summary>
	/// Sets the break to zero so the next WaveTimer call starts the wave at once, and awards 50
	/// coins. WaveTimer is not called during a running wave, so if one is active the early start
	/// waits until it finishes.
	/// </summary>
	public void CallWave()
	{
		breakDuration=0;
		GUIText coinPop = Instantiate(coinPopPrefab, coinPopPrefab.transform.position, coinPopPrefab.transform.rotation)as GUIText;
		CoinFadingText coinPopScript = coinPop.GetComponent<CoinFadingText>();
		coinPopScript.Init("+50", new Color32(0xDB, 0x62, 0x5A, 0xFF));
		coins+=50;
	}
}
