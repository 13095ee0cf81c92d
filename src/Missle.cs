/*
 * Base behaviour for missiles. Init finds the LevelManager on the main camera, picks an attractor
 * or a random building as the target, aims near it and scales speed by the level multiplier. Each
 * frame the missile spins its model, flies forward at speed times accel and is removed silently
 * below ground. Bases, shields and ground route to ExplodeOnTarget, while counter fire, flak and
 * nukes route to Explode. Both run only once, guarded by alive, and subclasses override Init and
 * Update on top of this.
 */
using UnityEngine;

public class Missle : MonoBehaviour {
	
	public Transform missileModel;
	public float hullDamage;
	public float shieldDamage;
	public float accuracy;
	public ParticleSystem explosionPrefab;
	public float speed;
	public ParticleSystem ps;
	public Transform[] targets;
	public Transform target;
	public Transform front;
	public LevelManager levelManager;
	public float originalSpeed;
	public int score;
	public bool frozen;
	public float shakePower;
	public float accel = 1f;
	public float speedMultiplier = 1f;
	public bool alive = true;
	
	void Start()
	{
		Init();
	}
	
	public virtual void Update () {
		if(alive)
		{
			missileModel.Rotate(Vector3.up*Time.deltaTime*speed*10f);
			transform.Translate(Vector3.forward*Time.deltaTime*speed*accel);
			if(transform.position.y < 0f)
			{
				Destroy(gameObject);
			}
		}
	}
	
	public virtual void OnTriggerEnter (Collider other) {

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
            tempExp = Instantiate(explosionPrefab, transform.position, transform.rotation) as ParticleSystem;
			tempExp.transform.parent = LevelManager.FXHolder;
			// The trail is sped up, stopped and detached rather than destroyed, so it is not
			// removed along with the missile.
			ps.playbackSpeed = ps.playbackSpeed*2f;
			ps.Stop();
			ps.transform.parent = null;
			audio.Play();
			Destroy(collider);
			missileModel.renderer.enabled = false;
			Destroy(gameObject, 1.5f);
			levelManager.score += score;
			alive = false;

            UserData.missilesDestroyed++;
            PlayerPrefs.SetInt("missilesDestroyed", UserData.missilesDestroyed);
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
			ps.playbackSpeed = ps.playbackSpeed*2f;
			ps.Stop();
			ps.transform.parent = null;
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
		SelectTarget();
		
		if(target)
		{
            // Integer Random.Range gives -100 to 99, so with accuracy 0.5 the aim point falls up
            // to 50 units ahead of or behind the target, and accuracy 0 aims straight at it.
            transform.rotation = Quaternion.LookRotation(target.position + target.forward * Random.Range(-100, 100) * accuracy - transform.position);
		}
		
		// speed is stored as originalSpeed first because SetSpeed rebuilds speed from it, so later
		// calls with a new multiplier do not compound.
		originalSpeed = speed;
		SetSpeed(levelManager.speedMultiplier);
	}
	
	public virtual void SelectTarget()
	{

		if(levelManager.attractors.Count > 0)
		{
			// Range(0,10) yields 0 to 9, so an attractChance of 3 attracts on values 0 to 3, which
			// is 4 times in 10. Only the first attractor is ever chosen.
			int chance = Random.Range(0, 10);
			if(chance <= levelManager.attractChance)
			{
				target = levelManager.attractors[0] as Transform;
			}else{
				SelectRandomTarget();
			}
		}else{
			SelectRandomTarget();
		}

	}
	
	public void SelectRandomTarget()
	{
		if(levelManager.buildings.Count > 0)
		{
			int r = Random.Range(0, levelManager.buildings.Count);
			target = levelManager.buildings[r] as Transform;
		}
	}
	
	public void SetSpeed(float _m)
	{
		speedMultiplier = _m;
		speed = originalSpeed*_m;
		frozen = levelManager.bonusFreezeActive;
	}
}
