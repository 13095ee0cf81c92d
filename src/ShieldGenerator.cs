/*
 * Adds to the level's shield regeneration while alive. When destroyed it leaves the generator
 * list; if it was the last one, it plays an explosion sound, tells every building to drop its
 * shield and shows a warning. All buildings then receive the new generator count.
 */
using UnityEngine;

public class ShieldGenerator : Building
{
	public int regenRate;
	Transform buildings;
	public AudioClip soundShieldExplode;

	public override void Start ()
	{
		base.Start();
		buildings = GameObject.Find("Buildings").transform;
		regenRate = regenRate + UserData.shieldRegenUpgrade;
		levelManager.regenRate += regenRate;
	}

	public override void Die() {
	
		base.Die();
		// Removal comes first so the count check below sees only the surviving generators.
		levelManager.generators.Remove(transform);
		if (levelManager.generators.Count<1) {
			audio.clip = soundShieldExplode;
			audio.Play ();
			buildings.BroadcastMessage("DestroyShield", SendMessageOptions.DontRequireReceiver);
			GUIText fadeText = Instantiate (fadingTextPrefab, fadingTextPrefab.transform.position, fadingTextPrefab.transform.rotation) as GUIText;
			FadingText faded = fadeText.GetComponent<FadingText>();
			faded.Init(100, "Shields Are Down", new Color32(219, 98, 90, 255), 0.35f);
		}
		levelManager.regenRate -= regenRate;
		buildings.BroadcastMessage("SetGeneratorCount", levelManager.generators.Count, SendMessageOptions.DontRequireReceiver);
	}





}
