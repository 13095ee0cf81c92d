/*
 * Adds its upgraded reload rate to the level's shared reload rate, which launchers reload by, and
 * removes it with a warning text when destroyed.
 */
using UnityEngine;

public class MissileFactory : Building
{
	public float reloadRate;

	public override void Start ()
	{
		base.Start();
		// Each upgrade level adds 20% of the base rate; for example, 5 at level 2 becomes 7.
		reloadRate = reloadRate * UserData.reloadUpgrade *0.2f + reloadRate;
		levelManager.reloadRate += reloadRate;
	}

	public override void Die() {
		base.Die();	
		levelManager.reloadRate -= reloadRate;
		GUIText fadeText = Instantiate (fadingTextPrefab, fadingTextPrefab.transform.position, fadingTextPrefab.transform.rotation) as GUIText;
		FadingText faded = fadeText.GetComponent<FadingText>();
		faded.Init(100, "Reload Rate Reduced", new Color32(219, 98, 90, 255), 0.35f);
	}

}
