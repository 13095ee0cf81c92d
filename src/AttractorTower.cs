/*
 * Building whose beacon light pulses up to intensity 5 and back down at 5 units a second, and
 * which removes itself from levelManager.attractors when destroyed.
 */
using UnityEngine;

public class AttractorTower : Building {
	
	public Light beaconLight;
	bool glow;
		
	public override void Die() {
		base.Die();
		levelManager.attractors.Remove(transform);
		beaconLight.enabled = false;
	}
	
	public override void Update () {
		base.Update();
		if (!glow) {
			if (beaconLight.intensity < 5) {
				beaconLight.intensity += Time.deltaTime * 5;
			}
			else {
				glow = true;
			}
		}
		else {
			if (beaconLight.intensity > 0) {
				beaconLight.intensity -= Time.deltaTime * 5;
			}
			else {
				glow = false;
			}
		}
	}
}
