/*
 * A player missile launcher that turns its head and pillar toward where the mouse ray hits. It
 * fires a counter-missile or tesla variant from its barrels in turn toward a given point, and it
 * refills one round at a time. Its ammo share is a total capacity divided by the living launchers,
 * and the capacity methods rescale that share from a total passed in.
 */
using UnityEngine;

public class MainBuilding : Building
{
	public GameObject missileTargetPrefab;
	public GameObject counterMissilePrefab;
	public GameObject counterTeslaPrefab;
	public Transform reloadBar;
	private float ammoCapacity;
	public int ammoCount;
	private float reloadProgress;
	private float curReloadScale;
	public Transform launcherHead;
	public Transform pillar;
	public Transform[] barrelTips;
	private Transform barrelTip;
	private int curBarrel;
	public ParticleSystem exhaust;
	private bool unlimitedAmmo;
	private bool isTesla;
	public float distanceToTarget;
	public TextMesh ammoDisplay;

	public override void Start ()
	{
		base.Start();
		// For example, 30 capacity shared by 3 launchers gives each one 10, which is also its
		// starting ammo.
		ammoCapacity = levelManager.baseAmmoCapacity/levelManager.launchers.Count;
		ammoCount = Mathf.RoundToInt(ammoCapacity);
		UpdateAmmo();
		reloadBar.localPosition = new Vector3(15, -4.1f, barPos);
		UpdateReloadBar();
		// The ammo display offset depends on which of five fixed x slots the launcher stands in;
		// any other x keeps the prefab offset.
		if (transform.position.x==-25) {
			ammoDisplay.transform.localPosition = new Vector3(15, -0.85f, -2.6f);
		} else if (transform.position.x==-50) {
			ammoDisplay.transform.localPosition = new Vector3(15, -0.85f, -5.6f);
		} else if (transform.position.x==25) {
			ammoDisplay.transform.localPosition = new Vector3(15, -0.85f, 2.6f);
		} else if (transform.position.x==50) {
			ammoDisplay.transform.localPosition = new Vector3(15, -0.85f, 5.6f);
		} else if (transform.position.x==0) {
			ammoDisplay.transform.localPosition = new Vector3(15, -0.85f, 0);
		}
	}

	public override void Update ()
	{
		base.Update ();
		if (alive) {
			RaycastHit hit;
			Ray ray = levelManager.camera.ScreenPointToRay(Input.mousePosition);

			if (Physics.Raycast(ray, out hit, 1000, levelManager.screenMask)) {
				// Pitch follows the hit height, clamped to -10..45 degrees; yaw follows -x, offset
				// by half the launcher's own x.
				Quaternion newDir = Quaternion.Euler(new Vector3(Mathf.Clamp(hit.point.y,-10, 45), -hit.point.x+transform.position.x*0.5f,0));
				launcherHead.rotation = Quaternion.Slerp(launcherHead.rotation, newDir, Time.deltaTime*5);
				pillar.rotation = Quaternion.Slerp(pillar.rotation, Quaternion.Euler(new Vector3(0, -hit.point.x, 0)), Time.deltaTime*8);
			}
			Reload();
		}
	}

	/// <summary>
	/// Barrels cycle round-robin. The index moves forward before use, so with two or more barrels
	/// the first shot leaves from barrelTips[1].
	/// </summary>
	void ChangeBarrel() {
		if (curBarrel<barrelTips.Length-1) {
			curBarrel+=1;
		} else {
			curBarrel=0;
		}
		barrelTip = barrelTips[curBarrel];
	}

	void FireCounterMissile(Vector3 _point) {
		if (!unlimitedAmmo) {
			ammoCount -=1;
			UpdateAmmo();
		}
		// The marker the missile flies toward sits at the given x and y with z 0.
		GameObject missileTarget = Instantiate(missileTargetPrefab, new Vector3(_point.x, _point.y,0), missileTargetPrefab.transform.rotation) as GameObject;

		ChangeBarrel();
		// The muzzle flash point is 3.3 units behind the tip along the tip's up axis.
		Vector3 flashPos = barrelTip.position - (barrelTip.up*3.3f);

		GameObject missile;

		if (!isTesla) {
			missile = Instantiate (counterMissilePrefab, barrelTip.position, counterMissilePrefab.transform.rotation) as GameObject;
		} else {
			missile = Instantiate (counterTeslaPrefab, barrelTip.position, counterTeslaPrefab.transform.rotation) as GameObject;
		}

		// SendMessage lets either prefab receive the marker, and the missile turns to face it at
		// once.
		missile.SendMessage("SetTarget", missileTarget.transform, SendMessageOptions.DontRequireReceiver);

		Quaternion exhaustDir = Quaternion.Euler(35, launcherHead.eulerAngles.y, launcherHead.eulerAngles.z);
		Instantiate(exhaust, flashPos, exhaustDir);
	}

	public void Fire(Vector3 _point) {
		if (alive) {
			// While bonus ammo is active, a launcher keeps firing even at zero ammo.
			if (ammoCount>0) {
				FireCounterMissile(_point);
			} else if (levelManager.bonusAmmoActive) {
				FireCounterMissile(_point);
			}
		}
	}

	void UpdateReloadBar() {
		// This equals reloadProgress capped at 100, which maps to a bar width of 0..2; progress 50
		// gives 1.
		curReloadScale = reloadProgress/100*100;
		if (curReloadScale>100) {
			curReloadScale = 100;
		}
		reloadBar.localScale = new Vector3(curReloadScale/100*2, 0.75f, 1f);
	}

	void Reload() {
		// Reloading runs only below capacity. Progress gains reloadRate per second, so a rate of
		// 25 adds one round about every 4 seconds.
		if (ammoCount<ammoCapacity) {
			if (reloadProgress<100) {
				reloadProgress+=Time.deltaTime*levelManager.reloadRate;
				UpdateReloadBar();
			} else {
				ammoCount+=1;
				UpdateAmmo();
				reloadProgress=0;
				UpdateReloadBar();
			}
		}
	}

	void UpdateAmmo() {
		ammoDisplay.text = ammoCount.ToString();
	}

	public override void Die() {
		base.Die();
		// The launcher is removed from the list before AdjustAmmoCapacity, so the survivors split
		// the capacity without it.
		levelManager.launchers.Remove(this);
		ammoCount = 0;
		Destroy(ammoDisplay.gameObject);
		Destroy(reloadBar.gameObject);
		levelManager.AdjustAmmoCapacity();
	}

	void AdjustAmmo(int _cap) {
		// This refills ammo to a full share; for example, 40 over 4 launchers gives 10.
		ammoCapacity = (float)_cap/levelManager.launchers.Count;
		ammoCount = Mathf.RoundToInt(ammoCapacity);
		UpdateAmmo();
	}

	void AdjustAmmoCapacity(int _cap) {
		// The check skips the division once no launchers remain, and ammo is left unchanged.
		if (levelManager.launchers.Count>0) {
			ammoCapacity = (float)_cap/levelManager.launchers.Count;
		}
	}

	void RemoveAmmo(int _cap) {
		ammoCapacity = (float)_cap/levelManager.launchers.Count;
		// Ammo is lowered only when it exceeds the new share.
		if (ammoCount>ammoCapacity) {
			ammoCount = Mathf.RoundToInt(ammoCapacity);
		}
		UpdateAmmo();
	}

	void AddAmmo(int _ammo) {
		if (alive) {
			ammoCount+=_ammo;
			// Any ammo added beyond capacity is dropped.
			if (ammoCount>ammoCapacity) {
				ammoCount=Mathf.RoundToInt(ammoCapacity);
			}
			UpdateAmmo();
		}
	}

	void SetUnlimitedAmmo() {
		// This copies the level's bonus flag; while it is true, firing does not spend ammo.
		unlimitedAmmo = levelManager.bonusAmmoActive;
	}

	void ToggleTesla(bool _active) {
		isTesla = _active;
	}

}
