using UnityEngine;

public class DestroyParticleSystem : MonoBehaviour
{
	
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Removes the object once its particle system has finished playing.
		if (particleSystem) {
			if (!particleSystem.isPlaying) {
				Destroy(gameObject);
			}
		}
	}
}
