/*
 * Expanding flak burst that grows 10 units a second on each axis until Time.time passes life,
 * dealing 200 damage per second to every Enemy-tagged collider it overlaps.
 */
using UnityEngine;

public class BonusFlakCollider : ExplosionCollider {
	
	public override void Update() {
		transform.localScale = new Vector3(transform.localScale.x + Time.deltaTime*10, transform.localScale.y + Time.deltaTime*10, transform.localScale.z + Time.deltaTime*10);
		if (Time.time > life) {
			Destroy(gameObject);
		}
	}
	
	public void OnTriggerStay(Collider other) {
		if (other.tag == "Enemy") {
			other.SendMessage("GotHit", Time.deltaTime * 200, SendMessageOptions.DontRequireReceiver);
		}
	}
}
