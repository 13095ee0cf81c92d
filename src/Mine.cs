/*
 * A resource building that works only while alive and while the level isn't pending. It fills a
 * work bar at productionRate per second, and each time the bar reaches 100 it adds
 * productionAmount coins and pops a floating text above itself.
 */
using UnityEngine;

public class Mine : Building
{
	float workProgress;
	float curProgress;
	public float productionRate;
	public int productionAmount;
	public GUIText bonusPopPrefab;
	public Light mineLight;
	public Transform progressBar;

	public override void Start ()
	{
		base.Start();
		// Upgrades scale linearly: a rate of 10 with upgrade level 2 becomes 30.
		productionRate += productionRate * UserData.productionSpeedUpgrade;
		productionAmount += productionAmount * UserData.productionOutputUpgrade;
		progressBar.localPosition = new Vector3(15, -4.1f, barPos);
	}

	public override void Update ()
	{
		base.Update ();
		if (alive && !LevelManager.isPending) {
			Work ();
		}
	}

	void UpdateProgressBar() {
		// This equals workProgress capped at 100, which maps to a bar width of 0..2.
		curProgress = workProgress/100*100;
		if (curProgress>100) {
			curProgress = 100;
		}
		progressBar.localScale = new Vector3(curProgress/100*2, 0.75f, 1f);
	}

	void Work() {
		if (workProgress<100) {
			workProgress+=Time.deltaTime*productionRate;
			UpdateProgressBar();
		} else {
			Produce();
			// Progress beyond 100 is discarded, not carried over.
			workProgress=0;
			UpdateProgressBar();
		}
	}

	public override void Die() {
		base.Die();
		Destroy(progressBar.gameObject);
		Destroy(mineLight.gameObject);
	}

	void Produce() {
		levelManager.coins+=productionAmount;
		// The text appears 7 units above the mine, converted to viewport space for GUIText.
		GUIText bonus = Instantiate (bonusPopPrefab, Camera.main.WorldToViewportPoint(transform.position+(Vector3.up*7)), bonusPopPrefab.transform.rotation) as GUIText;
		MineFadingText miniFader = bonus.GetComponent<MineFadingText>();
		miniFader.Init("+ " + productionAmount.ToString() + "M");
	}
}
