/*
 * A tesla variant of the counter-missile that flies at a fixed speed of 20 rather than the level's
 * counterSpeed. When it reaches its own marker, it spawns a tesla bolt as well as the blast
 * collider and explosion.
 */
using UnityEngine;

public class CounterTesla : MonoBehaviour
{
	public Transform target;
	public int speed = 20;
	public ParticleSystem explosionPrefab;
	public ParticleSystem ps;
	public GameObject teslaBoltPrefab;
	public GameObject counterColliderPrefab;
	
	public GameObject missileModel;
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// It moves along its local forward axis, which SetTarget pointed at the marker.
		transform.Translate(Vector3.forward*Time.deltaTime*speed);
		if (transform.position.y>105) {
			Destroy(this.gameObject);
		}	
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Target") {
			// Other Target markers in its path are ignored.
			if (other.transform == target) {
				GameObject teslaBolt = Instantiate(teslaBoltPrefab, other.transform.position, transform.rotation) as GameObject;
				teslaBolt.transform.parent = LevelManager.collidersHolder;
				GameObject newCollider = Instantiate(counterColliderPrefab, other.transform.position, transform.rotation) as GameObject;
				newCollider.transform.parent = LevelManager.collidersHolder;
				
				ParticleSystem newExplosion = Instantiate(explosionPrefab, other.transform.position, transform.rotation) as ParticleSystem;
				newExplosion.transform.parent = LevelManager.FXHolder;
				
				// The trail is stopped and detached so its particles are not destroyed with the
				// missile.
				ps.Stop();
				ps.transform.parent = null;
				Destroy(target.gameObject);
				Destroy(this.gameObject, 1);
				missileModel.renderer.enabled = false;
			}
		}
	}

	public void SetTarget(Transform _t) {
		target = _t;
		// Rotation is set only here, so the missile never steers afterwards.
		transform.rotation = Quaternion.LookRotation(target.position-transform.position);
		
	}
}
