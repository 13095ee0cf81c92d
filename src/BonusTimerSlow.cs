/*
 * Shows the slow-time bonus while LevelManager flags it active: icon, caption, a timer bar and the
 * seconds left, laid out on an 800x450 virtual screen that GUI.matrix scales to the window.
 */
using UnityEngine;

public class BonusTimerSlow : MonoBehaviour 
{
	// script variables
	LevelManager levelManager;
	UserInterface userInterface;
	
	// GUI variables
	Texture bonusBar;
	Texture bonusIcon;
	GUIStyle bonusStyle;
	GUIStyle bonusStyle4;
	Vector3 scale;
	float originalWidth = 800.0f;
    float originalHeight = 450.0f;
	
	/// <summary>
	/// Second slot of the left column, between ammo at 100 and freeze at 200.
	/// </summary>
	int pos = 150;
	
	//---------------------------
	void Start () 
	{
		levelManager = Camera.main.GetComponent<LevelManager>();
		userInterface = Camera.main.GetComponent<UserInterface>();
		
		bonusStyle = userInterface.bonusStyle;
		bonusStyle4 = userInterface.bonusStyle4;
		bonusBar = userInterface.bonusBar;
		// Cached once, so a texture later swapped into UserInterface is not picked up here.
		bonusIcon = userInterface.bonusIcons[1];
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
		
			if(levelManager.bonusSlowActive == true)
			{
				GUI.DrawTexture(new Rect(10, pos-2, 36, 36), bonusIcon);
				GUI.Label(new Rect(52, pos, 100, 20), "Slow Time", bonusStyle); 
			    GUI.DrawTexture(new Rect(52, pos+15, (levelManager.bonusSlowTimer/UserData.bonusSlowDuration)*100, 5), bonusBar); 
				// The value is rounded to one decimal, so 7.26 seconds reads 7.3.
				GUI.Label(new Rect(52, pos+20, 100, 20), levelManager.bonusSlowTimer.ToString("#.0"), bonusStyle4); 
			}
		
		GUI.matrix = svMat; // restore matrix 
	}
}
