using UnityEngine;

public class ExplosionLight : MonoBehaviour
{
	
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Fades at 8 intensity units per second, then removes the light.
		if (light.intensity>0) {
			light.intensity-=Time.deltaTime*8;
		} else {
			Destroy(gameObject);
		}
	}
}
