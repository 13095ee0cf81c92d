/*
 * An ExplosionCollider variant whose combo text reads "Chain Hit" for one hit or "N Chain Hits"
 * for more. It pays 5 coins per target, so 3 hits show +15 and add 15 coins. After the base
 * trigger handling, any Enemy-tagged collider is sent Explode.
 */
using UnityEngine;

public class MissileCollider : ExplosionCollider {

	public override void TypeScore ()
	{
		if(targetsHit == 1)
		{
			comboPop.text = "Chain Hit";
		}else{
			comboPop.text = targetsHit.ToString()+" Chain Hits";
		}
		
		comboPop.material.color = new Color32(255, 113, 118, 255);
		comboPop.guiText.fontSize = 75;
		
		GUIText clone;
		clone = Instantiate(coinPopPrefab, coinPopPrefab.transform.position, coinPopPrefab.transform.rotation) as GUIText;
		CoinFadingText cfc = clone.GetComponent<CoinFadingText>();
		cfc.Init("+"+(5*targetsHit).ToString(), new Color32(219, 98, 90, 255));
		levelManager.coins += 5*targetsHit;
	}


	public override void OnTriggerEnter (Collider other) {
		base.OnTriggerEnter(other);
		
		if(other.tag == "Enemy")
		{
			other.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);
		}
	}
}
