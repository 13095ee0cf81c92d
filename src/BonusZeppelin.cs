/*
 * Bonus zeppelin that flies forward at 300 units a second and, once past z 40, drops a parachute
 * carrying a randomly chosen bonus and then destroys itself.
 */
using UnityEngine;

public class BonusZeppelin : MonoBehaviour {

	public Transform payload;
	public ParticleSystem psLeft;
	public ParticleSystem psRight;
	public Transform bonusHolder;

	LevelManager levelManager;
	
	void Start () {
		bonusHolder = GameObject.Find("_Bonus Holder").transform;
		levelManager = Camera.main.GetComponent<LevelManager>();
	}
	
	void Update () {
		transform.Translate(transform.forward * Time.deltaTime * 300);
		if (transform.position.z > 40 ) {
			DropPayload();
		}
	}
	
	void DropPayload() {
		psLeft.Stop();
		// The trail systems are stopped and unparented so they outlive the zeppelin.
		psLeft.transform.parent = null;
		psRight.Stop();
		psRight.transform.parent = null;
		// The parachute appears at height 67 and depth 20 under the zeppelin's x, tilted at random
		// by up to 40 degrees on each axis.
		Transform parachute = Instantiate(payload, 
			new Vector3(transform.position.x, 67, 20), 
			Quaternion.Euler(Random.Range(-40f,40f), 
			Random.Range(-40f,40f), 
			Random.Range(-40f,40f))) as Transform;
		parachute.transform.parent = bonusHolder;
		parachute.SendMessage("Init", SelectBonus(), SendMessageOptions.DontRequireReceiver);
		Destroy(gameObject);
	}
	
	string SelectBonus() {
		string _bonusName = string.Empty;
		// Random.Range with ints excludes 20, so rnd is 0 to 19. Values 2 through 12 each give one
		// bonus and the other nine give coin, so coin comes up 9 times in 20. Shield and immune
		// also fall back to coin when the level has no generators, which raises it to 11 in 20.
		int rnd = Random.Range(0, 20);
		if (rnd == 2) {
			_bonusName = "ammo";
		}
		else if (rnd == 3) {
			if (levelManager.generators.Count > 0) {
				_bonusName = "shield";
			}
			else {
				_bonusName = "coin";
			}
		}
		else if (rnd == 4) {
			_bonusName = "slow";
		}
		else if (rnd == 5) {
			_bonusName = "health";
		}
		else if (rnd == 6) {
			_bonusName = "flak";
		}
		else if (rnd == 7) {
			_bonusName = "freeze";
		}
		else if (rnd == 8) {
			_bonusName = "infiniteammo";
		}
		else if (rnd == 9) {
			if (levelManager.generators.Count > 0) {
				_bonusName = "immune";
			}
			else {
				_bonusName = "coin";
			}
		}
		else if (rnd == 10) {
			_bonusName = "instant";
		}
		else if (rnd == 11) {
			_bonusName = "tesla";
		}
		else if (rnd == 12) {
			_bonusName = "nuke";
		}
		else {
			_bonusName = "coin";
		}
		return _bonusName;
	}
}
