/*
 * A Missle whose acceleration grows by half the speed multiplier per second.
 */
using UnityEngine;

public class HeavyMissle : Missle {

	void Start()
	{
		Init();
	}
	
	public override void Update ()
	{
		base.Update ();
		accel += Time.deltaTime*speedMultiplier*0.5f;
	}
}
