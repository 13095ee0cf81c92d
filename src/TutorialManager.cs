/*
 * Tutorial screen drawn with immediate-mode GUI on an 800×450 reference canvas scaled to the
 * window. Prev and next step through Lang.tutorialTexts, and on the first ten pages a bobbing
 * arrow points at a fixed spot. Done, skip or Escape load the Game scene. Start also sets
 * UserData.buildings to a fixed layout before play.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public Texture background;
    public Texture[] tutorialArrows;
    public GUIStyle tutorialStyle;
    public GUIStyle navStyle;
    public GUIStyle doneStyle;
    public GUIStyle skipStyle;

    private float originalWidth = 800;
    private float originalHeight = 450;
    private Vector3 scale;
    private int tutorialNo = 0;
    /// <summary>
    /// Start fills indices 0 to 9, so these arrays, and tutorialArrows, need at least ten entries.
    /// </summary>
    public Rect[] arrowRects;
    public int[] arrowY;
    private float pong;

    void Start () 
    {
        UserData.buildings = new int[] { 1, 0, 2, 0, 1 };

        arrowY[0] = 316;
        arrowY[1] = 388;
        arrowY[2] = 316;
        arrowY[3] = 316;
        arrowY[4] = 405;
        arrowY[5] = 398;
        arrowY[6] = 49;
        arrowY[7] = 49;
        arrowY[8] = 49;
        arrowY[9] = 49;

        arrowRects[0] = new Rect(237, arrowY[0], 325, 23);
        arrowRects[1] = new Rect(234, arrowY[1], 331, 23);
        arrowRects[2] = new Rect(379, arrowY[2], 45, 23);
        arrowRects[3] = new Rect(99, arrowY[3], 605, 23);
        arrowRects[4] = new Rect(99, arrowY[4], 605, 23);
        arrowRects[5] = new Rect(99, arrowY[5], 605, 23);
        arrowRects[6] = new Rect(378, arrowY[6], 45, 23);
        arrowRects[7] = new Rect(60, arrowY[7], 45, 23);
        arrowRects[8] = new Rect(738, arrowY[8], 45, 23);
        arrowRects[9] = new Rect(632, arrowY[8], 45, 23);
	}
	
	void Update ()
    {
        if (tutorialNo < 10)
        {
            // PingPong sweeps between 0 and 5 at 15 per second. For example, Time.time 0.5 gives
            // 7.5, which folds back to 2.5.
            pong = Mathf.PingPong(Time.time * 15, 5);
            // Only the current page's arrow moves. Other rects keep whatever offset they last had.
            arrowRects[tutorialNo].y = arrowY[tutorialNo] + pong;
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Application.LoadLevel("Game");
        }
	}

    void OnGUI()
    {
        // On a 1600×900 screen the scale is 2 on both axes, so every reference rect doubles.
        scale.x = Screen.width / originalWidth;
        scale.y = Screen.height / originalHeight;
        scale.z = 1;
        // Saved so the unscaled matrix can be restored at the end of OnGUI.
        Matrix4x4 svMat = GUI.matrix;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

        GUI.DrawTexture(new Rect(0, 0, originalWidth, originalHeight), background);
        // The buttons keep tutorialNo between 0 and the last text index.
        GUI.Label(new Rect(115, 123, 570, 180), Lang.tutorialTexts[tutorialNo], tutorialStyle);

        if (tutorialNo < 10) GUI.DrawTexture(arrowRects[tutorialNo], tutorialArrows[tutorialNo]);

        if(tutorialNo > 0)
            if (GUI.Button(new Rect(20, 200, 89, 22), new GUIContent("prev", "prev"), navStyle)) tutorialNo--;

        // Done replaces next on the final text page.
        if (tutorialNo < Lang.tutorialTexts.Length - 1)
        {
            if(GUI.Button(new Rect(690, 200, 89, 22), new GUIContent("next", "next"), navStyle)) tutorialNo++;
        }
        else
        {
            if (GUI.Button(new Rect(690, 200, 89, 22), new GUIContent("done", "done"), doneStyle))
            {                
                Application.LoadLevel("Game");
                // A negative play count is raised to 0 on leaving. The code after LoadLevel still
                // runs in this call.
                if (UserData.playCount < 0)
                {
                    UserData.playCount = 0;                    
                }     
            }
        }

        if (GUI.Button(new Rect(739, 419, 55, 21), new GUIContent("skip", "skip"), skipStyle))
        {
            Application.LoadLevel("Game");
            if (UserData.playCount < 0)
            {
                UserData.playCount = 0;
            }
        }
        GUI.matrix = svMat;
    }
}
