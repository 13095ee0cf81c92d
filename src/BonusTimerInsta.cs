/*
 * Shows the instant-shot bonus in the right column while LevelManager flags it active: icon,
 * caption, a gauge of bar characters and the shot count. Start fills the gauge to
 * UserData.instaShotMaxAmmo characters, and OnGUI trims it toward LevelManager.instaShotAmmo.
 */
using UnityEngine;

public class BonusTimerInsta : MonoBehaviour 
{
	// script variables
	LevelManager levelManager;
	UserInterface userInterface;
	
	// GUI variables
	Texture bonusIcon;
	GUIStyle bonusStyle2;
	GUIStyle bonusStyle3;
	Vector3 scale;
	float originalWidth = 800.0f;
    float originalHeight = 450.0f;
	
	int pos = 100;
	
	string ammoCounter = string.Empty;
	
	//---------------------------
	void Start () 
	{
		levelManager = Camera.main.GetComponent<LevelManager>();
		userInterface = Camera.main.GetComponent<UserInterface>();
		
		bonusStyle2 = userInterface.bonusStyle2;
		bonusStyle3 = userInterface.bonusStyle3;
		bonusIcon = userInterface.bonusIcons[4];
		
		while (ammoCounter.Length < UserData.instaShotMaxAmmo) 
		{
			ammoCounter += "|";
		}
	}	
	
	//---------------------------	
	void Update () 
	{
	}
	
	//---------------------------------------
	void OnGUI()
	{
		scale.x = Screen.width / originalWidth;
        scale.y = Screen.height / originalHeight;
        scale.z = 1;
        Matrix4x4 svMat = GUI.matrix; // save current matrix
        // substitute matrix - only scale is altered from standard
        GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
		
			if(levelManager.bonusInstaShotActive == true)
			{
				// Right-aligned against the 800-wide layout: the icon spans 754 to 790, and the
				// text starts at 648.
				GUI.DrawTexture(new Rect(originalWidth-46, pos-2, 36, 36), bonusIcon);
				GUI.Label(new Rect(originalWidth-152, pos, 100, 20), "Instant Shots", bonusStyle2); 
				
				// Only one character is removed per OnGUI call, so after a drop of several shots
				// the gauge catches up over several calls, and it does not grow back if ammo
				// rises.
				if (ammoCounter.Length > levelManager.instaShotAmmo) 
				{
					ammoCounter = ammoCounter.Substring(0,ammoCounter.Length-1);
				}
				
				GUI.Label(new Rect(originalWidth-152, pos+10, 100, 20), ammoCounter, bonusStyle3); 
				GUI.Label(new Rect(originalWidth-152, pos+20, 100, 20), levelManager.instaShotAmmo.ToString(), bonusStyle3); 
			}
		
		GUI.matrix = svMat; // restore matrix 
	}
}
