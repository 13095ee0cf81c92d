/*
 * A counter-missile that SetTarget aims at its marker and that then flies straight ahead each
 * frame. When it reaches that marker it spawns a blast collider and an explosion, removes the
 * marker and itself, and leaves its trail behind.
 */
using UnityEngine;

public class CounterMissile : MonoBehaviour
{
	public Transform target;
	public ParticleSystem explosionPrefab;
	float speed;
	public ParticleSystem ps;
	public GameObject counterColliderPrefap;
	public GameObject missileModel;
	LevelManager levelManager;
	void Start ()
	{
		levelManager = Camera.main.GetComponent<LevelManager>();
		// Speed is read once here, so later changes to the level's counterSpeed affect only
		// missiles spawned afterwards.
		speed = levelManager.counterSpeed;
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.Translate(Vector3.forward*Time.deltaTime*speed);
		// Missiles that miss are removed once they climb above y 105.
		if (transform.position.y>105) {
			Destroy(this.gameObject);
		 }
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Target") {
			// Only the marker this missile was aimed at sets off the blast; it passes through
			// other markers.
			if (other.transform == target) {
				GameObject newCollider = Instantiate(counterColliderPrefap, other.transform.position, transform.rotation) as GameObject;
				newCollider.transform.parent = LevelManager.collidersHolder;
				
				ParticleSystem newExplosion = Instantiate(explosionPrefab, other.transform.position, transform.rotation) as ParticleSystem;
				newExplosion.transform.parent = LevelManager.FXHolder;
				
				ps.Stop();
				// Stopping and unparenting the trail keeps its particles from being destroyed
				// along with the missile.
				ps.transform.parent = null;
				Destroy(target.gameObject);
				Destroy(this.gameObject, 1);
				missileModel.renderer.enabled = false;
			}
		}
	}

	public void SetTarget(Transform _t) {
		target = _t;
		transform.rotation = Quaternion.LookRotation(target.position-transform.position);

	}
}
