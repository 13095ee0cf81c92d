/*
 * A storage building that adds its upgraded capacity to the level's total ammo capacity while
 * alive. When destroyed, it takes the same amount back and shows a warning text.
 */
using UnityEngine;

public class MissileDepot : Building
{
	public float capacity;

	public override void Start ()
	{
		base.Start();
		// Each upgrade level adds 20%, so capacity 10 at level 3 becomes 16; Die subtracts this
		// stored result.
		capacity = capacity * UserData.capacityUpgrade * 0.2f + capacity;
		levelManager.baseAmmoCapacity += capacity;
		levelManager.AdjustAmmo();
	}

	public override void Die() {
		base.Die();	
		levelManager.baseAmmoCapacity -= capacity;
		levelManager.RemoveAmmo();
		GUIText fadeText = Instantiate (fadingTextPrefab, fadingTextPrefab.transform.position, fadingTextPrefab.transform.rotation) as GUIText;
		FadingText faded = fadeText.GetComponent<FadingText>();
		faded.Init(100, "Ammo Capacity Reduced to " + levelManager.baseAmmoCapacity.ToString(), new Color32(219, 98, 90, 255), 0.35f);
	}



}
