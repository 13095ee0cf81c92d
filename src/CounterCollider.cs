/*
 * A counter-missile blast that keeps the base growth and hit counting, damages enemies every frame
 * it overlaps them, and pays coins for combos of two or more hits.
 */
using UnityEngine;

public class CounterCollider : ExplosionCollider
{

	public override void TypeScore ()
	{
		// A single hit pays nothing; for example, 3 hits show "3 Hits" and add 6 coins.
		if (targetsHit>1) {
			comboPop.text = targetsHit.ToString() + " Hits";
			comboPop.material.color = new Color32(130, 216, 129, 255);
			GUIText newCoinPop = Instantiate(coinPopPrefab, coinPopPrefab.transform.position, coinPopPrefab.transform.rotation) as GUIText;
			CoinFadingText fadeText = newCoinPop.GetComponent<CoinFadingText>();
			fadeText.Init("+" + (targetsHit*2).ToString(), new Color32(130, 216, 129, 255));
			levelManager.coins+=targetsHit*2;
		}
	}

	public void OnTriggerStay(Collider other) {
		if (other.tag == "Enemy") {
			// The amount is scaled by frame time, so the damage adds up to about 200 per second of
			// contact.
			other.SendMessage("GotHit", Time.deltaTime*200, SendMessageOptions.DontRequireReceiver);
		}
	}
}
