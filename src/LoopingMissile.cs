/*
 * Flies a Missle toward its target, but only homes all the time below height 20. Above that height
 * it alternates between homing and looping, switching every one to three seconds, an interval
 * picked once in Start. In either mode it moves forward at its speed each frame and is removed
 * once it drops below ground.
 */
using UnityEngine;

public class LoopingMissile : Missle {

	private bool looping;
	private Quaternion targetRotation;
	private Vector3 curPos;
	private Vector3 toPos;
	private float loopInterval;
	private float loopTimer;
	private float rotationSpeed;

	void Start()
	{
		Init();
		rotationSpeed = Random.Range(150f, 200f);
		loopInterval = Random.Range(1f, 3f);
		loopTimer = loopInterval;
	}
	
	public override void Update ()
	{
		if(target)
		{
			missileModel.Rotate(Vector3.up*Time.deltaTime*speed*10f);
            if (transform.position.y > 20f)
            {
                loopTimer -= Time.deltaTime;
                if (loopTimer <= 0f)
                {
                    looping = !looping;
                    loopTimer = loopInterval;
                }
            }else{
                looping = false;
            }

            if (looping)
            {
                // curPos.x eases toward a point rotationSpeed*multiplier ahead, so with t =
                // deltaTime it rises by about rotationSpeed*multiplier degrees per second. For
                // example, at 150 and multiplier 1 the missile pitches about 150 degrees each
                // second.
                toPos = new Vector3(curPos.x + rotationSpeed*levelManager.speedMultiplier, curPos.y, curPos.z);
                curPos = Vector3.Lerp(curPos, toPos, Time.deltaTime);
                transform.eulerAngles = curPos;
            }
			else
			{
				TurnToTarget();
			}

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
		curPos = transform.eulerAngles;
		if(transform.eulerAngles.y == 0f)
		{
			curPos.y = 90f;
		}
		transform.rotation = Quaternion.Euler(curPos);
	}
	
	void TurnToTarget()
	{
		if(transform.rotation != target.rotation)
		{
			targetRotation = Quaternion.LookRotation(target.position - transform.position);
			curPos = targetRotation.eulerAngles;
			if(targetRotation.eulerAngles.y == 0f)
			{
				curPos.y = 90f;
			}
			targetRotation = Quaternion.Euler(curPos);
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime*5f);
		}
	}
}
