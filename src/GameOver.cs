/*
 * Shows the end-of-round screen. Start copies the static score, coins and wave once, and OnGUI
 * draws them as labels beside buttons that load the base editor, the game or the main menu. The
 * layout uses fixed 800x450 coordinates that OnGUI stretches to the real screen. The statics must
 * therefore be set before this object starts.
 */
using UnityEngine;

public class GameOver : MonoBehaviour {
	public static int score;
	/// <summary>
	/// The labels draw these copies instead of the statics, so values assigned after Start don't
	/// change what this screen shows.
	/// </summary>
	private float tempScore;
	public static int coins;
	private float tempCoins;
	public static int wave;
	private float tempWave;
	
	private float originalWidth = 800f;
	private float originalHeight = 450f;
	private Vector3 scale;
	
	public GUIStyle retryStyle;
	public GUIStyle buttonsStyle;
	public GUIStyle gameOverStyle;
	public GUIStyle scoreTitleStyle;
	public GUIStyle scoreStyle;
	
	private Rect retryRect;
	private Rect mainRect;
	private Rect moreRect;
	private Rect gameOverRect;
	
	// Use this for initialization
	void Start () {
		Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
		
		gameOverRect = new Rect(0f,85f,originalWidth,30f);
		// This centres the button: 800/2-73 = 327, and 327+146/2 = 400. The other two buttons sit
		// 196 to either side, at x 131 and 523.
		retryRect = new Rect(originalWidth/2-73f,350f,146f,32f);
		mainRect = new Rect(retryRect.x-196f,350f,146f,32f);
		moreRect = new Rect(retryRect.x+196f,350f,146f,32f);
		
		tempScore = score;
		tempCoins = coins;
		tempWave = wave;
	}
	
	void Update() {
		//Back or escape button for Android
		if(Input.GetKeyUp(KeyCode.Escape)) {
			Application.LoadLevel("Main Menu");
		}
	}
	
	//scale resolution to original
	void OnGUI () 
	{
		// On a 1600x900 screen both factors are 2, so the 146-wide button draws 292 pixels wide.
		// Other aspect ratios stretch unevenly.
		scale.x = Screen.width / originalWidth; // calculate hor scale
		scale.y = Screen.height / originalHeight ; // calculate vert scale
		scale.z = 1;
		var svMat = GUI.matrix; // save current matrix
		// substitute matrix - only scale is altered from standard
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		
		GUI.Label(gameOverRect, "GAME OVER", gameOverStyle);
		GUI.Label(new Rect(0,155f,originalWidth,20f), "score", scoreTitleStyle);
		GUI.Label(new Rect(0,175f,originalWidth,20f), tempScore.ToString("0"), scoreStyle);
		GUI.Label(new Rect(0,215f,originalWidth,20f), "coins", scoreTitleStyle);
		GUI.Label(new Rect(0,235f,originalWidth,20f), tempCoins.ToString("0"),scoreStyle);
		GUI.Label(new Rect(0,275f,originalWidth,20f), "wave", scoreTitleStyle);
		GUI.Label(new Rect(0,295f,originalWidth,20f), tempWave.ToString("0"),scoreStyle);
		
		if (GUI.Button (retryRect, new GUIContent("base","base"), retryStyle)) {
			Application.LoadLevel("Base Editor");
		}
		
		// The retry button appears in the left slot only once playCount exceeds 1. Before that,
		// the slot stays empty.
		if (UserData.playCount > 1)
		{
			if (GUI.Button (mainRect, new GUIContent("retry","retry"), buttonsStyle)) {
				Application.LoadLevel("Game");
			}
		}
		
		if (GUI.Button (moreRect, new GUIContent("main menu","main menu"), buttonsStyle)) {
			Application.LoadLevel("Main Menu");
		}
		// This must come after every control so that later OnGUI drawing isn't scaled.
		GUI.matrix = svMat; // restore matrix
	}
}
