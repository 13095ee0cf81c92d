using UnityEngine;

/// <summary>
/// Survives scene loads and holds the portal login; username stays "Guest" until the callback
/// arrives.
/// </summary>
public class Kong : MonoBehaviour 
{
	public bool isKongregate;
	public int userId;
	public string username = "Guest";
	public string gameAuthToken = string.Empty;

	void Awake () 
	{
		DontDestroyOnLoad (this);

		// Kongregate API Initialization
		Application.ExternalEval ("if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('KongObj', 'OnKongregateAPILoaded');}");
	}

	void Update () 
	{
	
	}

	//Kongregate API Load Callback Function
	void OnKongregateAPILoaded(string userInfoString) 
	{
		isKongregate = true;
		Debug.Log ("ON KONG");
		// After your game has recieved this callback, 
		// you are free to call any of the Kongregate API functions
		string[] strArray = userInfoString.Split ("|" [0]);
		userId = int.Parse (strArray [0]);
		username = strArray [1];
		gameAuthToken = strArray [2];
	}
}
