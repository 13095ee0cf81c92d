using UnityEngine;

public class MusicController : MonoBehaviour 
{
	AudioSource music;
		
	//---------------------------
	void Start () 
	{
		music = GetComponent<AudioSource>();
		// Keeps music level independent of listener volume changes.
		music.ignoreListenerVolume = true; // Music Volume Unaffected by changes in other volumes ('listener of world')
		music.volume = UserData.musicVolume; // Set volume from user settings
		
		// Keeps music playing across scene loads.
		DontDestroyOnLoad(transform.gameObject);
	}
	
	//---------------------------
	void Update () 
	{
		
	}
}
