/*
 * Shared base for defensive buildings, holding health, an optional regenerating shield and the
 * bars that show health, shield and shield cooldown. Start scales base health and shield from
 * UserData by upgrade level and keeps the shield only if the level has generators. Once the shield
 * is knocked to zero it stays down while the cooler counts down, then returns at a tenth of its
 * strength and regenerates at levelManager.regenRate. Subclasses override Start, Update and Die
 * and call the base versions so this bookkeeping keeps running.
 */
using UnityEngine;

public class Building : MonoBehaviour {
	
	// setters
	public int order;
	public string displayName;
	public LevelManager levelManager;
	public Transform buildingModel;
	public Transform shieldModel;	
	public ParticleSystem shieldExplosion;	
	public ParticleSystem baseExplosion;
	public ParticleSystem flames;	
	public float maxHealth;
	public float maxShield;
	private float health;
	private float shield;
	float curHealthScale;
	float curShieldScale;
	float curCoolerScale;
	public bool shieldDown;
	public float shieldCooler;
	public int pos;
	public bool immuneShield;
	public AudioClip soundShieldDown;
	public AudioClip soundShieldUp;
	public AudioClip soundExplode;

	int generatorCount;
	public bool alive = true;
	public GUIText fadingTextPrefab;
	public Transform healthBar;
	public Transform shieldBar;
	public Transform coolerBar;
	public float barPos = -8.8f;

	public virtual void Awake() {
		levelManager = Camera.main.GetComponent<LevelManager>();
	}
	
	public virtual void Start () {
		// order indexes the per-building base stats in UserData.
		maxHealth = UserData.baseHealths[order];
		maxShield = UserData.baseShields[order];
		// Each upgrade level adds 20%, e.g. base 100 at level 2 gives 140.
		maxHealth = maxHealth*UserData.healthUpgrade*0.2f + maxHealth;
		maxShield = maxShield*UserData.shieldUpgrade*0.2f + maxShield;
		health = maxHealth;
		SetGeneratorCount();
		if (generatorCount > 0) {
			shield = maxShield;
		}
		else {
			// Without generators the shield model is destroyed, and the later shield methods test
			// shieldModel and do nothing once it is gone.
			Destroy(shieldModel.gameObject);
		}
		// The bar offset depends on the building's x slot; positions other than these five keep
		// the default of -8.8.
		if (transform.position.x == -25) {
			barPos = -11.5f;
		}
		else if (transform.position.x == -50) {
			barPos = -14.5f;
		}
		else if (transform.position.x == 25) {
			barPos = -6;
		}
		else if (transform.position.x == 50) {
			barPos = -3;
		}
		else if (transform.position.x == 0) {
			barPos = -8.8f;
		}
		healthBar.localPosition = new Vector3(15, -3.3f, barPos);
		shieldBar.localPosition = new Vector3(15, -2.2f, barPos);
		coolerBar.localPosition = new Vector3(15, -2.2f, barPos);
		UpdateHealthBar();
		UpdateShieldBar();
		UpdateCooler();
	}

	public virtual void Update () {
		if (alive) {
			if (shieldDown) {
				// this method called when shield has been destroyed
				// begin timer
				if (shieldCooler > 0) {
					// The cooldown runs faster with more generators, e.g. the 5 s cooler set by
					// HitShield lasts 2.5 s with two generators.
					shieldCooler -= Time.deltaTime*generatorCount;
					UpdateCooler();
				}
				else {
					shieldCooler = 0;
					// A recovered shield restarts at 10% and then grows back through
					// RegenerateShield.
					shield = maxShield*0.1f;
					ShieldUp();
				}
			}
			else {
				RegenerateShield();
			}
		}
	}
				
	public void UpdateHealthBar() {
		curHealthScale = health/maxHealth*100;
		if (curHealthScale < 0) curHealthScale = 0;
		// Flames start once health falls below half and stop only through Die or RestoreHealth.
		if (alive && health < maxHealth*0.5f && !flames.isPlaying) {
			flames.Play();
		}
		// Bars are 2 units wide at full value, so half health gives a width of 1.
		healthBar.localScale = new Vector3(curHealthScale/100*2, 1.5f, 1);
	}
	
	public void UpdateShieldBar() {
		curShieldScale = shield/maxShield*100;
		if (curShieldScale < 0) curShieldScale = 0;
		// The shader strength runs from 1 with no shield to 11 at full shield.
		float _strength = shield/maxShield*10+1;
		shieldModel.renderer.material.SetFloat("_Strength", _strength);
		shieldBar.localScale = new Vector3(curShieldScale/100*2, 1.5f, 1);
	}
	
	void UpdateCooler() {
		// The bar is measured against the 5 s cooler set when the shield falls.
		curCoolerScale = shieldCooler/5*100;
		if (curCoolerScale < 0) curCoolerScale = 0;
		coolerBar.localScale = new Vector3(curCoolerScale/100*2, 1.5f, 1);
	}

	public void GotHit(float _damage) {
		if (alive) {
			health -= _damage;
			if (health <= 0) {
				Die();
			}
			UpdateHealthBar();
		}
	}
	
	public void HitShield(float _damage) {
		// An immune shield takes no damage, but the shield model still receives GotHit below.
		if (!immuneShield) {
			shield -= _damage;
			if (shield <= 0) {
				// The shield collider stays off until ShieldUp turns it back on.
				shieldModel.collider.enabled = false;
				shield = 0;
				shieldDown = true;
				shieldCooler = 5;
				audio.clip = soundShieldDown;
				audio.Play();
				shieldModel.SendMessage("Down", SendMessageOptions.DontRequireReceiver);
			}
			UpdateShieldBar();
		}
		shieldModel.SendMessage("GotHit", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void Die() {
		GUIText go = Instantiate(fadingTextPrefab, fadingTextPrefab.transform.position, fadingTextPrefab.transform.rotation) as GUIText;
		FadingText ft = go.GetComponent<FadingText>();
		ft.Init(90, displayName + " Destroyed", new Color32(219, 98, 90, 255), 0.4f);
		flames.Stop();
		audio.clip = soundExplode;
		audio.Play();
		Instantiate(baseExplosion, transform.position, baseExplosion.transform.rotation);
		// The building leaves levelManager.buildings and its collider, model and bars are
		// destroyed, but the object itself stays.
		levelManager.buildings.Remove(transform);
		Destroy(collider);
		Destroy(buildingModel.gameObject);
		Destroy(healthBar.gameObject);
		Destroy(shieldBar.gameObject);
		DestroyShield();
		alive = false;
		StartCoroutine(levelManager.ShakeCamera(2f));	
	}
	
	public void DestroyShield() {
		if (shieldModel) {
			shield = 0;
			UpdateShieldBar();
			Destroy(shieldModel.gameObject);
			Instantiate(shieldExplosion, transform.position, shieldExplosion.transform.rotation);
			Destroy(coolerBar.gameObject);
		}
		shieldCooler = 0;
	}
	
	public void RegenerateShield() {		
		if (shieldModel && !shieldDown) {
			shield += levelManager.regenRate*Time.deltaTime;
			if (shield >= maxShield) {
				shield = maxShield;
			}
			UpdateShieldBar();
		}
	}
	
	public void SetPos(int _p) {
		pos = _p;
	}
	
	void ShieldUp() {
		if (alive) {
			if (shieldModel) {
				audio.clip = soundShieldUp;
				audio.Play();
				shieldModel.collider.enabled = true;
				shieldModel.SendMessage("Up", SendMessageOptions.DontRequireReceiver);
				shieldDown = false;
			}
		}
	}
	
	public void RestoreShield() {
		if (shieldModel) {
			shieldCooler = 0;
			shield = maxShield;
			ShieldUp();
			UpdateShieldBar();
			UpdateCooler();
		}
	}

	public void RestoreHealth() {
		if (alive) {
			flames.Stop();
			health = maxHealth;
			UpdateHealthBar();
		}
	}
	
	/// <summary>
	/// Returns 1 or -1 depending on which side of fwd targetDir lies, taken from the sign of the
	/// cross product dotted with up, and 0 when the two are parallel.
	/// </summary>
	public float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up) {
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		float dir = Vector3.Dot(perp, up);
	
		if (dir > 0.0) {
			return 1.0F;
		} 
		else if (dir < 0.0) {
			return -1.0F;
		}
		else {
			return 0.0F;
		}
	}
	
	public void SetImmuneShield() {
		if (alive) {
			// The flag is read from levelManager, so the same call turns immunity on, refilling
			// the shield, and turns it off.
			immuneShield = levelManager.bonusImmuneActive;
			if (immuneShield) {
				RestoreShield();
			}
			if (shieldModel) {
				shieldModel.SendMessage("ImmuneShield", immuneShield, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void SetGeneratorCount() {
		generatorCount = levelManager.generators.Count;
	}
}
