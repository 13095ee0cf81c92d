/*
 * Shows a step-by-step tutorial over the base editor on play counts 0 and 1: a full-screen black
 * texture, the current step's Lang text and a bobbing arrow. tutorialNo selects the step and
 * indexes the text array, arrowRects, arrowY and tutorialArrows together. Skip, Escape and Done
 * clear BaseEditor.tutorialOn and destroy this object; only Done increments UserData.playCount.
 */
using UnityEngine;

public class BaseTutorialManager : MonoBehaviour
{
    public BaseEditor baseEditor;
    public Texture blackScreen;
    public Texture[] tutorialArrows;
    public GUIStyle tutorialStyle,
                    navStyle,
                    doneStyle,
                    skipStyle;
    Vector3 scale;

    int tutorialNo;

    float originalWidth = 800.0F;
    float originalHeight = 450.0F;

    public Rect[] arrowRects;
    public int[] arrowY;
    float pong;

    // Use this for initialization
    void Start ()
    {
        // Base y for each step's arrow; the public arrays must already hold at least six entries.
        arrowY[0] = 392;
        arrowY[1] = 131;
        arrowY[2] = 85;
        arrowY[3] = 43;
        arrowY[4] = 75;
        arrowY[5] = 262;

        arrowRects[0] = new Rect(99f, arrowY[0], 605f, 23f);
        arrowRects[1] = new Rect(684f, arrowY[1], 45f, 23f);
        arrowRects[2] = new Rect(655f, arrowY[2], 45f, 23f);
        arrowRects[3] = new Rect(30f, arrowY[3], 45f, 23f);
        arrowRects[4] = new Rect(30f, arrowY[4], 45f, 23f);
        arrowRects[5] = new Rect(684f, arrowY[5], 45f, 23f);
        
        // From the third play on, the tutorial removes itself; BaseEditor uses the same cut-off
        // for tutorialOn.
        if(UserData.playCount > 1)
        {
            Destroy(this.gameObject);
        }

    }

    void Update()
    {
        // PingPong moves from 0 to 5 and back at 15 units per second, so the current arrow bobs 5
        // units below its base every two-thirds of a second.
        pong = Mathf.PingPong(Time.time * 15, 5);

        arrowRects[tutorialNo].y = arrowY[tutorialNo] + pong;

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            baseEditor.tutorialOn = false;
            Destroy(this.gameObject);
        }
    }


    void OnGUI()
    {
        scale.x = Screen.width / originalWidth;
        scale.y = Screen.height / originalHeight;
        scale.z = 1;
        var svMat = GUI.matrix;

        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

        GUI.DrawTexture(new Rect(0, 0, originalWidth, originalHeight), blackScreen);

        GUI.Label(new Rect(175f, 123f, 450f, 180f), Lang.baseTutorialTexts[tutorialNo], tutorialStyle);
        GUI.DrawTexture(arrowRects[tutorialNo], tutorialArrows[tutorialNo]);

        if (tutorialNo > 0)
        {
            if (GUI.Button(new Rect(301f, 280f, 89f, 22f), new GUIContent("prev", "prev"), navStyle))
            {
                tutorialNo--;
            }
        }

        // Skip appears on every step but the last, where Done replaces Next.
        if (tutorialNo < Lang.baseTutorialTexts.Length - 1)
        {
            if (GUI.Button(new Rect(411f, 280f, 89f, 22f), new GUIContent("next", "next"), navStyle))
            {
                tutorialNo++;
            }

            if (GUI.Button (new Rect(373f, 320f, 55f, 21f), new GUIContent("skip", "skip"), skipStyle))
            {
                baseEditor.tutorialOn = false;
                Destroy(this.gameObject);
            }
        }
        else
        {
            if (GUI.Button(new Rect(411f, 280f, 89f, 22f), new GUIContent("done", "done"), doneStyle))
            {
                baseEditor.tutorialOn = false;
                Destroy(this.gameObject);
                UserData.playCount += 1;
            }
        }

        GUI.matrix = svMat;
    }


}
