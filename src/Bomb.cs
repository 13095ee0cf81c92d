/*
 * Drives a falling bomb. Start finds the LevelManager on the main camera, scales speed by its
 * multiplier and reparents the bomb under the level's missile holder. Each frame the bomb then
 * accelerates downward while turning to point straight down. Touching a base, shield or ground
 * object damages it through messages and shakes the camera, while counter fire, flak or a nuke
 * destroys the bomb for score instead. Both explosion paths share the alive flag, so only the
 * first one runs. Each hides the model and destroys the object 1.5 seconds later.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {
	
	public Transform missileModel;
	public float hullDamage;
	public float shieldDamage;
	public ParticleSystem explosionPrefab;
	public Transform target;
	public Transform front;
	public LevelManager levelManager;
	public int score;
	public bool frozen;
	public float originalSpeed;
	private float speed;
	private bool alive = true;
	private float accel = 1f;
	private Quaternion targetRot;
	private float speedMultiplier;
	public float shakePower;
	
	void Start()
	{
		Init();
		SetSpeed(levelManager.speedMultiplier);
		transform.parent = levelManager.missilesHolder;
		// Keeps the spawn heading and roll while pitching to point down.
		targetRot = Quaternion.Euler(90f, transform.eulerAngles.y, transform.eulerAngles.z);
	}
	
	public virtual void Update () {
		if(alive)
		{
			// accel grows by 2 per second at multiplier 1, so after 3 seconds it is 1 + 6 = 7 and
			// the bomb falls seven times faster than at spawn.
			accel += Time.deltaTime*2f*speedMultiplier;
			// Lerp clamps its factor at 1, so once deltaTime*speed*0.05*accel reaches 1 the bomb
			// snaps fully to the downward rotation.
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, Time.deltaTime*speed*0.05f*accel);
			transform.Translate(Vector3.down*Time.deltaTime*speed*accel, Space.World);
			if(transform.position.y < 0f)
			{
				Destroy(gameObject);
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Base" || other.tag == "Shield" || other.tag == "Ground")
		{
			ExplodeOnTarget(other.transform);
		}
		
		if(other.tag == "CounterHit" || other.tag == "Flak" || other.tag == "Nuke")
		{
			Explode();
		}
	}
			
	public virtual void Explode()
	{
		if (alive){
			transform.parent = null;
			ParticleSystem tempExp;
			tempExp = Instantiate(explosionPrefab, front.position, transform.rotation) as ParticleSystem;
			tempExp.transform.parent = LevelManager.FXHolder;
			audio.Play();
			Destroy(collider);
			missileModel.renderer.enabled = false;
			Destroy(gameObject, 1.5f);
			levelManager.score += score;
			alive = false;

            UserData.missilesDestroyed++;
            Debug.Log("Missiles Destroyed ="+UserData.missilesDestroyed);
		}
	}
	
	public virtual void ExplodeOnTarget(Transform other)
	{
		if (alive){
			transform.parent = null;
			
			if(other.tag == "Base")
			{
				other.SendMessage("GotHit", hullDamage, SendMessageOptions.DontRequireReceiver);
			}
			if(other.tag == "Shield")
			{
				other.SendMessageUpwards("HitShield", shieldDamage, SendMessageOptions.DontRequireReceiver);
			}
			
			ParticleSystem tempExp;
			tempExp = Instantiate(explosionPrefab, front.position, transform.rotation) as ParticleSystem;
			tempExp.transform.parent = LevelManager.FXHolder;
			audio.Play();
			Destroy(collider);
			missileModel.renderer.enabled = false;
			Destroy(gameObject, 1.5f);
			alive = false;
			StartCoroutine(levelManager.ShakeCamera(shakePower));
		}
	}
	
	public virtual void Init()
	{
		levelManager = Camera.main.GetComponent<LevelManager>();
	}
	
	public void SetSpeed(float _m)
	{
        speedMultiplier = _m;
		speed = originalSpeed*_m;
		frozen = levelManager.bonusFreezeActive;
	}
}
