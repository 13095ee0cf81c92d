/*
 * A flak blast that reuses the base Start lifetime but replaces the update, so it grows and
 * expires without ever scoring. It damages enemies every frame they stay inside.
 */
using UnityEngine;

public class FlakCollider : ExplosionCollider
{
	
	public override void Update ()
	{
		transform.localScale = new Vector3(transform.localScale.x+Time.deltaTime*10, transform.localScale.y+Time.deltaTime*10, transform.localScale.z+Time.deltaTime*10);
		if (Time.time>life) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Nothing is counted, so targetsHit stays at zero.
	/// </summary>
	public override void OnTriggerEnter(Collider other) {
		if (other.tag == "Missile") {
		}
	}

	public void OnTriggerStay(Collider other) {
		if (other.tag == "Enemy") {
			// This adds up to about 150 damage per second of contact.
			other.SendMessage("GotHit", Time.deltaTime*150, SendMessageOptions.DontRequireReceiver);
		}
	}
}
