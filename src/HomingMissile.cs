using UnityEngine;

/// <summary>
/// Missile spawned at height 95 above its target, which spins around its forward axis while flying.
/// </summary>
public class HomingMissile : Missle {

	private float distance;

	void Start()
	{
		Init();
	}
	
	public override void Update ()
	{
		// With no target it stops moving altogether.
		if(target)
		{
			transform.Rotate(Vector3.forward*Time.deltaTime*speed*10f);
			transform.Translate(Vector3.forward*Time.deltaTime*speed);

			if(transform.position.y < 0f)
			{
				Destroy(gameObject);
			}
		}
	}
	
	public override void Init()
	{
		base.Init();
		// base.Init must run first to pick the target. With no building available, target is null
		// here and the missile stays where it was spawned.
		if(target)
		{
			transform.position = new Vector3(target.position.x, 95f, 0f);
			transform.rotation = Quaternion.LookRotation(target.position - transform.position);
		}
	}
}
