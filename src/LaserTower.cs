/*
 * Laser tower that locks onto a random missile in the engagement box, turns its head toward it,
 * then holds a beam on it for laserDuration seconds before making it explode. Update does nothing
 * while the level is paused; otherwise it aims while idle and feeds the beam while firing.
 * StopLaser is the single reset point: it clears the target, hides the beam, refills the beam
 * timer and starts the reload, and both a kill and a lost target go through it.
 */
using UnityEngine;

public class LaserTower : Building {
	
	public float fireRate;
	float nextFireTime;
	Vector3 aimPos;
	Vector3 targetPos;
	Quaternion targetRotation;
	public float laserDuration;
	Transform missilesHolder;
	Transform target;
	float laserTime;
	public Transform towerHead;
	public Light laserLight;
	public LineRenderer laser;
	public Transform dishLasers;
	Transform[] targets;
	public AudioClip soundLaser;
	bool firing;
	float _ang;
	float _dir;
	float angleDifference;

	public override void Start () {
		base.Start();
		targetRotation = towerHead.transform.rotation;
		// Each laser upgrade level trims 0.2 s from the reload.
		fireRate = fireRate - UserData.laserUpgrade*0.2f;
		Debug.Log(displayName + " Fire Rate = " + fireRate);
		laserTime = laserDuration;
		missilesHolder = GameObject.Find("Missiles").transform;
		nextFireTime = Time.time + fireRate;
		laserLight.enabled = false;
		// With no target yet, this collapses the beam onto its origin.
		DrawLaser();
	}
	
	public override void Update () {
		if (!LevelManager.isPaused) {
			base.Update();
			if (alive) {
				towerHead.rotation = Quaternion.Lerp(towerHead.rotation, targetRotation, Time.deltaTime*10);
				if (target) {
					if (!firing)
						Aim();
					else {
						FireLaser();
					}
				}
				else {
					// A target destroyed under the beam stops it and starts the reload, as a kill does.
					if (firing)
						StopLaser();
					SetTarget();
				}
			}
		}
	}
					
	void FireLaser() {
		if (target.parent != missilesHolder) {
			StopLaser();
		}
		if (target) {
			// The beam ends 2 units ahead of the missile along its forward axis.
			aimPos = target.position + target.transform.forward*2;
		}
		laserLight.enabled = true;
		dishLasers.gameObject.SetActive(true);
		// laserTime counts down only while firing and StopLaser refills it, so each target needs
		// the full duration.
		if (laserTime > 0) {
			laserTime -= Time.deltaTime;
		}
		else {
			KillTarget();
		}
		DrawLaser();		
	}
	
	void DrawLaser() {
		if (target) {
			audio.clip = soundLaser;
			if (!audio.isPlaying) {
				audio.Play();
			}
			laser.SetPosition(0, laser.transform.position);
			laser.SetPosition(1, aimPos);
		}
		else {
			HideLaser();
		}
	}
	
	void StopLaser() {
		audio.Stop();
		target = null;
		HideLaser();
		laserTime = laserDuration;
		nextFireTime = Time.time + fireRate;
		firing = false;
	}
	
	void KillTarget() {
		target.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);
		StopLaser();
	}
	
	/// <summary>
	/// Only missiles are valid targets. The head lerps toward targetRotation in Update, and firing
	/// starts once it is within 10 degrees in yaw and the reload has passed.
	/// </summary>
	void Aim() {
		Vector3 targetDir = target.position - laser.transform.position;
		targetRotation = Quaternion.LookRotation(targetDir);
		angleDifference = Mathf.Round(Mathf.DeltaAngle(targetRotation.eulerAngles.y, towerHead.localRotation.eulerAngles.y));
		angleDifference  = Mathf.Abs(angleDifference);
		if (target.parent == missilesHolder) {
			if (Time.time > nextFireTime) {
				if (target.position.x > -70 && target.position.x < 70 && target.position.y < 70) {
					if (angleDifference < 10) {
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
	
	void SetTarget() {
		Transform _t = null;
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
	
	void HideLaser() {
		dishLasers.gameObject.SetActive(false);
		laserLight.enabled = false;
		// Putting both ends at the origin leaves a zero-length line, which hides the beam without
		// disabling the renderer.
		laser.SetPosition(0, laser.transform.position);
		laser.SetPosition(1, laser.transform.position);
	}	
}
