/*
 * Expanding blast sphere that sends Explode to any object tagged Enemy that it touches while that
 * object is below height 80 and between x -80 and 80.
 */
using UnityEngine;

public class NukeCollider : MonoBehaviour
{
    private int targetsHit = 0;
    private float speed = 0;
    public Light expLight;
    private bool alive = true;

    public virtual void Start()
    {
        speed = 300f;
        // Unparenting both the sphere and its light keeps them fixed in world space, and lets the
        // light outlive the sphere.
        transform.parent = null;
        expLight.transform.parent = null;
    }

	public void Update () 
    {
        if (alive)
        {
            if (transform.localScale.x < 150f)
            {
                transform.localScale = new Vector3(transform.localScale.x + Time.deltaTime * speed, transform.localScale.y + Time.deltaTime * speed, transform.localScale.z + Time.deltaTime * speed);
            }
            else
            {
                // At speed 300 the scale grows 300 per second, so from near zero it passes 150 in
                // about half a second. Clearing alive stops Destroy from being queued again on
                // later frames.
                Destroy(this.gameObject, 0.5f);
                alive = false;
            }
        }
	}

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Missile" || other.tag == "Bomb") targetsHit++;
        if (other.transform.position.y < 80f)
        {
            if (other.transform.position.x < 80f)
            {
                if (other.transform.position.x > -80f)
                {
                    if (other.tag == "Enemy") other.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);                    
                }
            }
        }
    }
}
