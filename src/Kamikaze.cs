/*
 * An enemy aircraft. In Start it reads LevelManager from the main camera, scales its speed and
 * takes a random roll. Each frame it spins around world z while moving forward ever faster.
 * Contact with the base, a shield or the ground makes it explode and sends damage upwards, without
 * awarding score. Counter-missile hits and flak wear it down, and PopScore runs only when those
 * destroy it. Explode is guarded by alive, so its teardown runs once.
 */
using UnityEngine;

public class Kamikaze : MonoBehaviour
{
	public int scoreValue;
	public int coinValue;
	
	public float originalSpeed;
	private float speed;
	
	public ParticleSystem explosion;
	public Transform front;
	
	public AudioClip soundExplosion;

	public ParticleSystem smoke;

	/// <summary>
	/// With multiplier 1, accel rises 0.75 per second, so after 4 s it is 4 and forward movement is
	/// four times speed.
	/// </summary>
	private float accel = 1f;
	private float speedMultiplier = 1f;
	
	/// <summary>
	/// Set by the first counter hit, or by the third flak hit. A counter hit while this is set
	/// destroys the aircraft.
	/// </summary>
	private bool damaged;

	private Collider lastHit;
	
	private bool alive = true;
	private LevelManager levelManager;
	
	/// <summary>
	/// Flak takes one point per hit. At 3 (after three hits) smoke starts, and at 0 (six hits) the
	/// aircraft explodes and scores.
	/// </summary>
	private int health = 6;

	public bool frozen;

	public Transform planeModel;
	public ParticleSystem trailLeft;
	public ParticleSystem trailRight;
	
	public GUIText coinPopPrefab;
	
	void Start ()
	{
		levelManager = Camera.main.GetComponent<LevelManager>();

		speed = originalSpeed;

		SetSpeed(levelManager.speedMultiplier);

		//rotate on z-axis
		transform.Rotate(Vector3.forward*Random.Range(0,360), Space.World);
	}
	
	void Update ()
	{
		if(alive) {
			//increase the acceleration over time
			accel += Time.deltaTime*0.75f*speedMultiplier;

			//rotate
			transform.Rotate(Vector3.forward*Time.deltaTime*speed*25f,Space.World);

			//move forward
			transform.Translate(Vector3.forward*Time.deltaTime*speed*accel);
		}
	}
	
	private void Explode()
	{
		if(alive) {
			audio.Stop();
			audio.clip = soundExplosion;
			audio.panLevel = 0.65f;
			audio.Play();
			
			if(smoke) {
				// Each emitter is detached so that Destroy(gameObject) one second later doesn't
				// take it along. Existing particles can then finish after emission stops.
				smoke.gameObject.AddComponent<DestroyParticleSystem>();
				smoke.Stop();
				smoke.transform.parent = null;
			}
			
			trailLeft.gameObject.AddComponent<DestroyParticleSystem>();
			trailLeft.Stop();
			trailLeft.transform.parent = null;
			
			trailRight.gameObject.AddComponent<DestroyParticleSystem>();
			trailRight.Stop();
			trailRight.transform.parent = null;
			
			//stop collider
			collider.enabled = false;
			
			Instantiate(explosion, front.position, transform.rotation);
			Destroy(planeModel.gameObject);
			// The one-second delay lets the explosion clip play on this object's AudioSource,
			// while the model vanishes at once.
			Destroy(gameObject, 1f);
			transform.parent = null;
			
			alive = false;
		}
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(alive) {
			if(other.tag == "Base") {
				// The Base tag sends a damage value of 200 to the struck object's GotHit
				// receivers.
				other.SendMessageUpwards( "GotHit", 200f, SendMessageOptions.DontRequireReceiver );
				Explode();
			}
			if(other.tag == "Shield") {
				Shield otherShield = other.GetComponent<Shield>();
				// An immune shield gets HitShield with 0, otherwise GotHit with 200. The aircraft
				// explodes either way.
				if(otherShield.immune)
					other.SendMessageUpwards( "HitShield", 0f, SendMessageOptions.DontRequireReceiver );
				else
					other.SendMessageUpwards( "GotHit", 200f, SendMessageOptions.DontRequireReceiver );
				Explode();
			}
			if(other.tag == "Ground") {
				Explode();
			}
			// A first counter hit only damages the aircraft; a second destroys it. This matches
			// the tip that kamikazes must be hit twice.
			if(other.tag == "CounterHit") {
				Hit();
			}
			if(other.tag == "Flak") {
				HitByFlak();
			}
		}
	}
	
	private void Hit()
	{
		if(damaged) {
			Explode();
			PopScore();
		}
		else {
			trailLeft.Stop();
			trailRight.Stop();
			smoke.Play();
			damaged = true;
		}
	}
	
	private void HitByFlak()
	{
		health--;
		if(health <= 3 && !damaged) {
			trailLeft.Stop();
			trailRight.Stop();
			smoke.Play();
			damaged = true;
		}
		
		if(health <= 0) {
			Explode();
			PopScore();
		}
	}
	
	private void SetSpeed(float _m)
	{
		speedMultiplier = _m;
		// For example, originalSpeed 2 with _m 1.5 gives speed 3. _m also scales how fast accel
		// grows.
		speed = originalSpeed * _m;
		frozen = levelManager.bonusFreezeActive;
	}
	
	private void PopScore()
	{
		// The popup spawns at the prefab's own position, not at the aircraft.
		var newCoinPop = Instantiate(coinPopPrefab, coinPopPrefab.transform.position, coinPopPrefab.transform.rotation) as GUIText;

		CoinFadingText CFT = newCoinPop.GetComponent<CoinFadingText>();
		CFT.Init("+"+coinValue.ToString(), new Color32(130, 216, 129, 255));

		levelManager.score += scoreValue;
		levelManager.coins += coinValue;

		UserData.kamikazesDestroyed++;
		// The counter is written to PlayerPrefs at once, on every kill.
		PlayerPrefs.SetInt("kamikazesDestroyed", UserData.kamikazesDestroyed);
	}
}
