/*
 * Enemy bomber that flies horizontally across the level and drops one randomly chosen payload at
 * regular x intervals while over the target zone. GotHit lowers health and updates the bar; at
 * zero, Explode awards score and coins, counts the kill in the saved stats and destroys the
 * bomber. A bomber that leaves the bounds goes through RemoveBomber instead, which gives no
 * reward.
 */
using UnityEngine;

public class Bomber : MonoBehaviour {
	
	public int scoreValue;
	public int coinValue;
	float originalSpeed;
	public ParticleSystem smokeLeft;
	public ParticleSystem smokeRight;	

	LevelManager levelManager;
	float fireRate;
	float nextFirePos;
	public Transform hatch;
	
	float speed;
	bool alive = true;	
	public float health;
	float curHealth;
	Vector3 barScale;
	public Transform healthBar;
	public ParticleSystem explosionFX;
	public GameObject[] payloads;
	public bool frozen;
	
	int _dir;
	
	Vector2 targetRange;

	int _type;

	public GUIText coinPopPrefab;
		
	void Start () {
		levelManager = Camera.main.GetComponent<LevelManager>();
		curHealth = health;
		targetRange = new Vector2(-56, 56);
		// The spawn side sets the direction sign: bombers starting at negative x use -1 and have
		// their health bar turned and moved.
		if (transform.position.x < 0) {
			_dir = -1;
			healthBar.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
			healthBar.localPosition = new Vector3(0, 6, -4.5f);
		}
		else
			_dir = 1;
		// payloads[0] is dropped every 8 units of x and any other payload every 27; fireRate here
		// is a distance, not a time.
		_type = Random.Range(0, payloads.Length);
		if (_type == 0)
			fireRate = 8;
		else
			fireRate = 27;
		originalSpeed = 20;
		SetSpeed(levelManager.speedMultiplier);
		// Starting the threshold at the spawn x makes the first drop happen as soon as the bomber
		// is inside the drop zone.
		nextFirePos = transform.position.x;
	}
	
	void Update () {
		if (alive) {
			// move transform
			transform.Translate(transform.right * Time.deltaTime * speed * _dir);
			// check to drop
			if (transform.position.x > targetRange.x) {
				// Drops happen only between x -56 and 56, and not while the freeze bonus has set
				// frozen.
				if (transform.position.x < targetRange.y && !frozen) {	
					if (_dir == 1) {
						// With _dir 1 a drop happens once x falls below nextFirePos, and
						// DropPayload then moves the threshold fireRate further on, e.g. a drop at
						// x 30 with fireRate 8 sets it to 22.
						if (transform.position.x < nextFirePos) {
							DropPayload();
						}
					}
					else {
						if (transform.position.x > nextFirePos) {
							DropPayload();
						}
					}
				}
			}
			// check to remove
			if (transform.position.x < -130 || transform.position.x > 130 || transform.position.y > 90) {
				RemoveBomber();
			}
		}
	}
	
	void DropPayload() {
		Instantiate(payloads[_type], hatch.transform.position, hatch.transform.rotation);
		if (_dir == 1) {
			nextFirePos = transform.position.x - fireRate;
		}
		else {
			nextFirePos = transform.position.x + fireRate;
		}
	}
	
	void GotHit(float _damage) {
		if (alive) {
			curHealth -= _damage;
			UpdateHealthBar();
			if (curHealth <= 0) {
				Explode();
			}
		}
	}
	
	void UpdateHealthBar() {
		if (curHealth > 0) {
			barScale = healthBar.localScale;
			barScale.x = curHealth/health;
		}
		else {
			barScale.x = 0;
		}
		healthBar.localScale = barScale;
	}

	void Explode() {
		if (alive) {
			smokeLeft.Stop();
			// The smoke systems are stopped and unparented so they survive the Destroy below.
			smokeLeft.transform.parent = null;
			smokeRight.Stop();
			smokeRight.transform.parent = null;
			Instantiate(explosionFX, transform.position, transform.rotation);
			alive = false;
			Destroy(gameObject);
			// Destroy takes effect at the end of the frame, so PopScore and the stat update still
			// run.
			PopScore();
			UserData.bombersDestroyed++;
			PlayerPrefs.SetInt("bombersDestroyed", UserData.bombersDestroyed);
		}
	}
	
	void SetSpeed(float _m) {
		speed = originalSpeed*_m;
		// frozen is read from the level's freeze bonus at spawn time.
		frozen = levelManager.bonusFreezeActive;
	}
	
	void RemoveBomber() {
		smokeLeft.Stop();
		smokeLeft.transform.parent = null;
		smokeRight.Stop();
		smokeRight.transform.parent = null;
		alive = false;
		Destroy(gameObject);
	}
	
	void PopScore() {
		GUIText go = Instantiate(coinPopPrefab, coinPopPrefab.transform.position, coinPopPrefab.transform.rotation) as GUIText;
		CoinFadingText cft = go.GetComponent<CoinFadingText>();
		cft.Init("+" + coinValue, new Color32(130, 216, 129, 255));
		levelManager.score += scoreValue;
		levelManager.coins += coinValue;
	}
}
