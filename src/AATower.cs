/*
 * Anti-air tower that picks a random enemy or missile inside the engagement box, turns its head
 * toward it, and once lined up fires a timed volley of scattered flak. Update drives targeting and
 * aiming. Aim starts the FireFlak and PlayFlakSound coroutines and sets firing, which stops Aim
 * from running again until FireFlak clears the flag and schedules the next volley from when that
 * volley ended. A target that is no longer under the enemy or missile holder is dropped and a new
 * one is chosen.
 */
using UnityEngine;
using System.Collections;

public class AATower : Building {
	
	public ParticleSystem flakExpPrefab;
	public GameObject flakColliderPrefab;
	public float fireRate;	
	public ParticleSystem[] muzzles;
	public Transform towerHead;
	public Light muzzleLight;
	float nextFireTime;
	Vector3 aimPos;
	Vector3 targetPos;
	Quaternion targetRotation;
	/// <summary>
	/// Rounds per volley; each round fires four bursts, so a volley spawns 16 flak colliders and 16
	/// explosions.
	/// </summary>
	int fireRounds = 4;
	bool firing;
	int curMuzzle;
	Transform FXHolder;
	Transform missilesHolder;
	Transform enemyHolder;
	Transform target;
	float _ang;
	float _dir;
	public AudioClip soundFlak;
	float angleDifference;
	
	
	public override void Start () {
		base.Start();
		// Each AA upgrade level trims 0.2 s from the reload, e.g. 3 at level 2 gives 2.6.
		fireRate = fireRate - UserData.aaUpgrade*0.2f;
		missilesHolder = GameObject.Find("Missiles").transform;
		enemyHolder = GameObject.Find("_Enemy Holder").transform;
		FXHolder = LevelManager.FXHolder;
		nextFireTime = Time.time + fireRate;
	}

	public override void Update () {
		base.Update();
		if (alive) {
			// identify missiles
			if (target) {
				if (!firing)
					Aim();
			}
			else {
				SetTarget();
			}
		}
	}
	
	/// <summary>
	/// Enemies are tried first, and a random missile is tried only if no enemy was accepted. A
	/// candidate must lie in the box -70 &lt; x &lt; 70, y &lt; 70; otherwise the target stays
	/// empty and the next Update tries another random pick.
	/// </summary>
	void SetTarget() {
		Transform _t = null;
		if (enemyHolder.childCount > 0) {
			 _t = enemyHolder.GetChild(Random.Range(0,enemyHolder.childCount)).transform;
			if (_t.position.x > -70 && _t.position.x < 70 && _t.position.y < 70) {
				target = _t;
			}
			else {
				target = null;
			}
		}
		if (!target) {	
			if (missilesHolder.childCount > 0) {
				_t = missilesHolder.GetChild(Random.Range(0,missilesHolder.childCount)).transform;
				if (_t.position.x > -70 && _t.position.x < 70 && _t.position.y < 70) {
					target = _t;
				}
				else {
					target = null;
				}
			}
		}
	}
	
	IEnumerator FireFlak() {
		for (int _rounds = 0; _rounds < fireRounds; _rounds++) {
			// If the target dies mid-volley, the remaining rounds keep hitting its last aim point.
			if (target) {
				aimPos = new Vector3(target.position.x, target.position.y, 0);
			}
			_ang = Vector3.Angle(new Vector3(transform.position.x, 0, 0)-aimPos, Vector3.up);
			_dir = AngleDir (transform.forward, transform.position - aimPos, transform.up);
			targetRotation = Quaternion.Euler(new Vector3(0, _ang*_dir-180, 0));
			for (int _burst = 0; _burst < 4; _burst++) {
				// Each burst lands up to 10 units either way in x and y around the aim point.
				targetPos = new Vector3(aimPos.x + Random.Range(-10f, 10f), aimPos.y + Random.Range(-10f, 10f), 0);
				GameObject flakCollier = Instantiate(flakColliderPrefab, targetPos, flakColliderPrefab.transform.rotation) as GameObject;
				flakCollier.transform.parent = LevelManager.collidersHolder;
				ParticleSystem _flakExp = Instantiate(flakExpPrefab, flakCollier.transform.position, flakCollier.transform.rotation) as ParticleSystem;
				_flakExp.transform.parent = FXHolder;
				PlayMuzzleFlash();
				yield return new WaitForSeconds(0.02f);
			}
			yield return new WaitForSeconds(0.02f);
		}
		firing = false;
		nextFireTime = Time.time + fireRate;
	}
	
	IEnumerator PlayFlakSound() {
		audio.clip = soundFlak;
		// With the default four rounds this plays the clip 8 times, 0.1 s apart.
		for (int i = 0; i < 4*fireRounds/2; i++) {
			audio.Play();
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	void Aim() {
		aimPos = new Vector3(target.position.x, target.position.y, 0);
		// The heading is the angle between vertical and the offset from the tower to the target,
		// signed by AngleDir for the side the target is on, then turned by 180 degrees.
		_ang = Vector3.Angle(new Vector3(transform.position.x, 0, 0)-aimPos, Vector3.up);
		_dir = AngleDir (transform.forward, transform.position - aimPos, transform.up);
		targetRotation = Quaternion.Euler(new Vector3(0, _ang*_dir-180, 0));
		towerHead.localRotation = Quaternion.Slerp(towerHead.localRotation, targetRotation, Time.deltaTime*20);
		// The y angles are compared the short way round, so headings either side of 0 and 360 read
		// as close.
		angleDifference = Mathf.Round(Mathf.DeltaAngle(targetRotation.eulerAngles.y, towerHead.localRotation.eulerAngles.y));
		angleDifference  = Mathf.Abs(angleDifference);
		if (target.parent == missilesHolder || target.parent == enemyHolder) {
			if (Time.time > nextFireTime) {
				if (target.position.x > -70 && target.position.x < 70 && target.position.y < 70) {
					// A volley starts only when the head is within 5 degrees of the wanted
					// heading, the reload has passed and the target is still in the box.
					if (angleDifference < 5) {
						StartCoroutine(FireFlak());
					 	StartCoroutine(PlayFlakSound());
						firing = true;
					}
				}
				else {
					target = null;
				}
			}
		}
		else {
			SetTarget();
		}
	}
	
	void PlayMuzzleFlash() {
		// Because the index is incremented before use, the first flash comes from muzzle 1, then
		// 2, 3 and 0 in turn.
		curMuzzle++;
		if (curMuzzle >= 4) {
			curMuzzle = 0;
		}
		if (alive) {
			muzzles[curMuzzle].Play();
			muzzleLight.intensity = 5;
		}
	}
}
