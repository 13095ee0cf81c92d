/*
 * A defensive coil that, once its reload time passes, picks the nearest enemy missile in range and
 * detaches it from the missile holder. It draws a jittered lightning line to that missile for 0.35
 * s, tells it to explode, and starts the next reload. DrawLaser hides the line whenever there is
 * no target.
 */
using UnityEngine;

public class TeslaCoil : Building
{
	public float fireRate;
	public Light teslaLight;
	public LineRenderer laser;
	float nextFireTime;
	Transform missilesHolder;
	Transform target;
	Vector3 lastPoint; 
	float laserDuration = 0.35f;
	float arcLength = 1f;
	float arcVariation = 2f;
	float inaccuracy = 0.5f;
	Transform[] targets;
	public GameObject teslaBolt;
	Vector3 teslaPos;
	bool boltSpawned;

	public AudioClip soundTesla;

	public override void Start ()
	{
		base.Start();
		// Each upgrade level cuts 0.2 s from the delay between shots.
		fireRate = fireRate - UserData.teslaUpgrade*0.2f;
		missilesHolder = GameObject.Find("Missiles").transform;
		nextFireTime = Time.time+fireRate;
		teslaLight.enabled = false;
		// With no target yet, this only resets the line, light and audio.
		DrawLaser();
	}

	Vector3 Randomize(Vector3 v3, float amount) {
		v3 += new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f))*amount;
		v3.Normalize();
		return v3;
	}

	public override void Update ()
	{
		base.Update ();
		if (alive) {
			if (Time.time>nextFireTime) {
				// A destroyed target also tests false here, so the coil looks for a new one.
				if (!target) {
					HideLaser();
					if (missilesHolder.childCount>0) {
					boltSpawned = false;
					FindTarget();				
				} else {
					target=null;
				}
				
				} else {
					teslaPos = target.transform.position;
					FireLaser();
				}
			}
		}
	}

	void FindTarget() {
		target = null;
		targets = levelManager.missilesHolder.GetComponentsInChildren<Transform>();
		// These are squared distances: only missiles about 17.3 to 74.2 units away, above y 12 and
		// still directly under the holder, qualify, and the nearest one wins.
		float targetDist = 5500;
		foreach (Transform t in targets) {
			if (t.transform.parent == missilesHolder) {
				if (t.transform.position.y>12) {
					float sqrMag = (t.transform.position - transform.position).sqrMagnitude;
					if (sqrMag<targetDist && sqrMag>300) {
						target = t.transform;
						targetDist = sqrMag;
					}
				}
			}
		}
	}

	void FireLaser() {
		// Detaching stops other coils, which consider only direct children of the holder, from
		// picking the same missile.
		target.transform.parent = null;
		if (laserDuration>0) {
			laserDuration -= Time.deltaTime;
		} else {
			StopLaser();
		}
		// One bolt is spawned per target and parented to it so it follows the missile.
		if (!boltSpawned) {
			GameObject bolt = Instantiate(teslaBolt, teslaPos, teslaBolt.transform.rotation) as GameObject;
			bolt.transform.parent = target;
			boltSpawned = true;
		}
		
		if (!LevelManager.isPaused) {
			DrawLaser();
		}
	}
	
	void DrawLaser() {
		if (target) {
			audio.clip = soundTesla;
			if (!audio.isPlaying) {
				audio.Play();
			}
			teslaLight.enabled = true;
			lastPoint = laser.transform.position;
			int vertexCount = 1;
			laser.SetPosition(0, laser.transform.position);
			// Builds the line step by step: each segment heads toward the target with random
			// jitter and a length of 1 to 2 units, until a point lands within 0.5 units.
			while (Vector3.Distance(target.transform.position, lastPoint)>0.5f) {
				laser.SetVertexCount(vertexCount+1);
				Vector3 shockDir = target.transform.position - lastPoint;
				shockDir.Normalize();
				shockDir = Randomize(shockDir, inaccuracy);
				shockDir *= Random.Range(arcLength*arcVariation, arcLength);
				shockDir+=lastPoint;
				laser.SetPosition(vertexCount, shockDir);
				vertexCount++;
				lastPoint = shockDir;
			}
		} else {
			HideLaser();
		}
	}

	void StopLaser() {
		// Explode is sent before target is cleared, and the duration reset and new fire time set
		// up the next shot.
		target.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);
		target = null;
		HideLaser();
		laserDuration = 0.35f;
		nextFireTime = Time.time+fireRate;
	}

	void HideLaser() {
		audio.Stop();
		teslaLight.enabled = false;
		// Collapsing the line to one vertex at its origin hides it.
		laser.SetVertexCount(1);
		laser.SetPosition(0, laser.transform.position);
	}

	public override void Die() {
		base.Die();		
		HideLaser();
	}

}
