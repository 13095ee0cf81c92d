/*
 * An expanding blast trigger that grows by 10 units per second on each axis until its lifetime
 * ends, counting each Missile or Bomb entry. When it expires with at least one hit, it spawns a
 * combo text and calls TypeScore once, then destroys itself. Subclasses fill in TypeScore or
 * replace the update.
 */
using UnityEngine;

public class ExplosionCollider : MonoBehaviour
{
	public float duration;
	public float life;
	public GUIText comboPopPrefab;
	public GUIText coinPopPrefab;
	public int targetsHit;
	public GUIText comboPop;
	public LevelManager levelManager;
	bool done;

	// Use this for initialization
	public virtual void Start ()
	{
		levelManager = Camera.main.GetComponent<LevelManager>();
		// life is an absolute time: a duration of 0.5 started at 10 s ends at 10.5 s.
		life = Time.time+duration;
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
		if (!done) {
			if (Time.time>life) {
				if (targetsHit>0) {
					PopScore();
				}
				Destroy(collider);
				Destroy(gameObject);
			} else {
				transform.localScale = new Vector3(transform.localScale.x+Time.deltaTime*10, transform.localScale.y+Time.deltaTime*10, transform.localScale.z+Time.deltaTime*10);
			}
		}
	}

	public virtual void OnTriggerEnter(Collider other) {
		if (other.tag == "Missile") {
			targetsHit+=1;
		} else if (other.tag == "Bomb") {
			targetsHit+=1;
		}
	}

	public virtual void PopScore() {
		if (!done) {
			// GUIText positions are in viewport space, hence the world-to-viewport conversion.
			comboPop = Instantiate(comboPopPrefab, Camera.main.WorldToViewportPoint(transform.position), comboPopPrefab.transform.rotation) as GUIText;
			TypeScore();
			// done keeps a second call from spawning another combo text.
			done = true;
		}
	}

	public virtual void TypeScore() {

	}
}
