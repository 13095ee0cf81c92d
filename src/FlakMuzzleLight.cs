using UnityEngine;

public class FlakMuzzleLight : MonoBehaviour
{
	
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Dims fast at 50 per second; the light object itself is not removed here.
		if (light.intensity>0) {
			light.intensity-=Time.deltaTime*50;
		}
	}
}
