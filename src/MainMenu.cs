/*
 * Runs the main menu scene. Awake copies saved progress, settings and statistics from PlayerPrefs
 * into the static UserData fields. Start then reuses or creates a music source and applies the
 * volumes. OnGUI draws the menu on every GUI event in an 800 by 450 layout scaled to the screen.
 * The flags optionsOn, creditsOn and quitPending choose which panel is drawn, and Escape and the
 * buttons move between them. The options panel changes volumes and the tips flag live but writes
 * them to PlayerPrefs only when DONE is pressed.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {

	public AudioSource musicPrefab;
	private AudioSource music;
	public Texture background;
	private Vector3 scale;
    public GUIStyle playStyle, buttonsStyle, deleteStyle, optionsStyle, sliderStyle, sliderKnobStyle, toggleStyle, evalStyle;
    public GUIStyle creditsTitleStyle, creditsStyle, quitStyle, quitButtonStyle;
	private Rect backgroungRect;
	private float originalWidth = 800f, originalHeight = 450f;
	private bool optionsOn, creditsOn;
	private float vol;
    private bool quitPending;
	public Texture2D defaultCursor = null;
    public GUIStyle androidButtonStyle;

	void Awake () {
		//Unpause the audio listener
		AudioListener.pause = false;
		// Restores normal time flow in case timeScale was changed before this scene loaded.
		Time.timeScale = 1f;
		
		// The background covers the whole reference layout, and the GUI matrix in OnGUI stretches
		// it to the real screen.
		backgroungRect = new Rect(0f, 0f, originalWidth, originalHeight);

        //Load Highscore
        if (PlayerPrefs.HasKey("BestScore"))
        {
            // Keys that were never saved leave UserData's current values as they are.
            UserData.bestScore = PlayerPrefs.GetInt("BestScore");
        }

        //Load Coins
        if (PlayerPrefs.HasKey("Coins"))
        {
            UserData.coins = PlayerPrefs.GetInt("Coins");
        }

        //Load Buildings
        for (int i = 0; i < 5; i++)
        {
            // Each building slot from 0 to 4 uses its current UserData value as the fallback, so
            // an unsaved slot keeps its starting value.
            UserData.buildings[i] = LoadBuilding(i, UserData.buildings[i]);
        }

        // Only building unlock entries 3 to 8 and upgrade unlock entries 7 to 14 are read, and
        // other entries keep their UserData values. Keys that are missing load as 0.
        for (int i = 3; i < 9; i++)
        {
            UserData.unlockedBuildings[i] = LoadUnlockedBuildings(i);
        }

        for (int i = 7; i < 15; i++)
        {
            UserData.unlockedUpgrades[i] = LoadUnlockedUpgrades(i);
        }

        LoadPurchasedUpgrades();

        //Load Tips State (if save doesn't exist, make true)
        if (PlayerPrefs.GetInt("showTips", 1) == 1)
        {
            UserData.showTips = true;
        }
        else
        {
            UserData.showTips = false;
        }

        //Set firstRun as true if it's the first time playing
        if (PlayerPrefs.GetInt("firstRun", 1) == 1)
        {
            UserData.firstRun = true;
        }
        else
        {
            UserData.firstRun = false;
        }

		//SFX Volume Level
		UserData.sfxVolume = PlayerPrefs.GetFloat("sfx", 1f);
		// Mute forces the listener to zero without touching sfxVolume, so the saved level survives
		// a muted session.
		if(!UserData.mute) AudioListener.volume = UserData.sfxVolume;
		else AudioListener.volume = 0f;
		
		//Music Volume Level
		UserData.musicVolume = PlayerPrefs.GetFloat("music", 1f);

        // A missing playCount loads as -1, which the PLAY button treats as a first run and sends
        // to the Tutorial scene.
        UserData.playCount = PlayerPrefs.GetInt("playCount", -1);

        UserData.missilesDestroyed = PlayerPrefs.GetInt("missilesDestroyed", 0);
        UserData.bombersDestroyed = PlayerPrefs.GetInt("bombersDestroyed", 0);
        UserData.kamikazesDestroyed = PlayerPrefs.GetInt("kamikazesDestroyed", 0);
        UserData.nuclearsDestroyed = PlayerPrefs.GetInt("nuclearsDestroyed", 0);
        UserData.waveReached = PlayerPrefs.GetInt("waveReached", 0);
	}

    /// <summary>
    /// Builds keys such as Building2 for index 2 and falls back to the caller's default when the
    /// key is absent.
    /// </summary>
    int LoadBuilding(int recordIndex, int _default)
    {
        string recordKey = string.Format("Building{0}", recordIndex);
        return PlayerPrefs.GetInt(recordKey, _default);
    }

    /// <summary>
    /// Keys take the form UnlockedBuilding followed by the index, and an absent key yields 0.
    /// </summary>
    int LoadUnlockedBuildings(int recordIndex)
    {
        string recordKey = string.Format("UnlockedBuilding{0}", recordIndex);
        return PlayerPrefs.GetInt(recordKey, 0);
    }

	int LoadUnlockedUpgrades(int recordIndex)
	{
		string recordKey = string.Format("UnlockedUpgrade{0}", recordIndex);
		return PlayerPrefs.GetInt(recordKey, 0);
	}

    /// <summary>
    /// Every upgrade level defaults to 0 when it has never been saved.
    /// </summary>
    void LoadPurchasedUpgrades()
    {
        UserData.healthUpgrade = PlayerPrefs.GetInt("healthUpgrade", 0);
        UserData.shieldUpgrade = PlayerPrefs.GetInt("shieldUpgrade", 0);
        UserData.fireRateUpgrade = PlayerPrefs.GetInt("fireRateUpgrade", 0);
        UserData.productionSpeedUpgrade = PlayerPrefs.GetInt("productionSpeedUpgrade", 0);
        UserData.productionOutputUpgrade = PlayerPrefs.GetInt("productionOutputUpgrade", 0);
        UserData.counterSpeedUpgrade = PlayerPrefs.GetInt("counterSpeedUpgrade", 0);
        UserData.shieldRegenUpgrade = PlayerPrefs.GetInt("shieldRegenUpgrade", 0);
        UserData.capacityUpgrade = PlayerPrefs.GetInt("capacityUpgrade", 0);
        UserData.reloadUpgrade = PlayerPrefs.GetInt("reloadUpgrade", 0);
        UserData.aaUpgrade = PlayerPrefs.GetInt("aaUpgrade", 0);
        UserData.attractorUpgrade = PlayerPrefs.GetInt("attractorUpgrade", 0);
        UserData.laserUpgrade = PlayerPrefs.GetInt("laserUpgrade", 0);
        UserData.teslaUpgrade = PlayerPrefs.GetInt("teslaUpgrade", 0);
        UserData.bonusCapacityUpgrade = PlayerPrefs.GetInt("bonusCapacityUpgrade", 0);
        UserData.bonusIntervalUpgrade = PlayerPrefs.GetInt("bonusIntervalUpgrade", 0);
    }

	void Start () {
        // Shows the system cursor first, and SetInitialCursor applies the custom cursor 0.1
        // seconds later.
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);

        // A music object already in the scene is found by its clone name and reused so it is not
        // duplicated. Otherwise the prefab is instantiated.
        GameObject musicExisting = GameObject.Find("Music(Clone)");
        if (!musicExisting)
        {
            music = Instantiate(musicPrefab, new Vector3(0f, 0f, 0f), new Quaternion(0f, 0f, 0f, 0f)) as AudioSource;
        }else{
            music= musicExisting.GetComponent<AudioSource>();
        }

		// Mute silences the music without changing the saved musicVolume.
		if(!UserData.mute) music.volume = UserData.musicVolume;
		else music.volume = 0f;

		StartCoroutine(SetInitialCursor());
	}

	void Update()
	{
		// Escape backs out of options or credits. On the plain menu, the first press opens the
		// quit confirmation and a second press quits.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(!optionsOn && !creditsOn){
                if (!quitPending)
                {
                    quitPending = true;
                }
                else
                {
				    Application.Quit();
                }
			}else{
                optionsOn = false;
                creditsOn = false;
			}
		}
	}
	
	
	void OnGUI()
	{
		//Size option
		scale.x = Screen.width/originalWidth;
		scale.y = Screen.height/originalHeight;
		scale.z = 1;
		
		// Every rect below is in 800x450 units, and the saved matrix is restored at the end. On a
		// 1600x900 screen the scale is 2 on both axes, so the PLAY button at (45,180) is drawn at
		// (90,360).
		Matrix4x4 saveMatrix = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		
		//Background
		GUI.DrawTexture(backgroungRect, background);

        // While a quit is pending, the confirmation replaces every other panel.
        if (!quitPending)
        {
		    if (!optionsOn && !creditsOn)
		    {
                if (GUI.Button(new Rect(45f, 180f, 140f, 40f), new GUIContent("PLAY", "play"), playStyle))
                {
                    // A playCount below 0 opens the tutorial, exactly 0 opens the game, and any
                    // positive count opens the base editor.
                    if (UserData.playCount < 0)
                    {
                        Application.LoadLevel("Tutorial");
                    }
                    else if (UserData.playCount == 0)
                    {
                        Application.LoadLevel("Game");
                    }
                    else
                    {
                        Application.LoadLevel("Base Editor");
                    }
                }

                if (GUI.Button(new Rect(45f, 245f, 120f, 20f), new GUIContent("OPTIONS", "options"), buttonsStyle))
                {
                    optionsOn = true;
                }

                if (GUI.Button(new Rect(45f, 270f, 195f, 20f), new GUIContent("HOW TO PLAY", "how to play"), buttonsStyle))
                {
                    Application.LoadLevel("How to Play");
                }

			    if (GUI.Button(new Rect(45f, 295f, 120f, 20f), new GUIContent("CREDITS", "credits"), buttonsStyle))
			    {
			        creditsOn = true;
			    }

                // This image-only button runs script in the hosting web page through ExternalEval
                // to open an external page.
                if (GUI.Button(new Rect(43f, 382f, 272f, 52f), new GUIContent(string.Empty, "android"), androidButtonStyle))
                {
                    Application.ExternalEval("window.open('http://play.google.com/store/apps/details?id=com.example.BallisticCommand','_top')");
                }
		    }
		    else if (optionsOn)
		    {
                //Sound Slider Label
                GUI.Label(new Rect(47f, 200f, 50f, 20f), "sfx", optionsStyle);

                //Music Slider Label
                GUI.Label(new Rect(47f, 240f, 50f, 20f), "music", optionsStyle);


                //Sound Slider
                AudioListener.volume = GUI.HorizontalSlider(new Rect(125f, 204f, 230f, 10f), AudioListener.volume, 0.0f, 1.0f, sliderStyle, sliderKnobStyle);

                //Music Slider
                music.volume = GUI.HorizontalSlider(new Rect(125f, 244f, 230f, 10f), music.volume, 0.0f, 1.0f, sliderStyle, sliderKnobStyle);

                //Tips
                UserData.showTips = GUI.Toggle(new Rect(125f, 282f, 15f, 15f), UserData.showTips, "tips", toggleStyle);

                //Sound Feedback
                if (Event.current.type == EventType.Repaint)
                {
                    // Inside a Repaint check, so this runs only once per frame. A moved sfx slider
                    // plays the menu's own sound, and vol is updated only when a play starts, so
                    // dragging does not restart the clip on every frame.
                    if (vol != AudioListener.volume)
                    {
                        if (!audio.isPlaying)
                        {
                            audio.Play();
                            vol = AudioListener.volume;
                        }
                    }
                    // Raising either slider above zero while muted clears mute, so DONE then saves
                    // the slider values.
                    if (UserData.mute)
                    {
                        if (music.volume > 0f || AudioListener.volume > 0f)
                        {
                            UserData.mute = false;
                        }
                    }
                }


                //DONE Button
                if (GUI.Button(new Rect(45f, 380f, 80f, 25f), new GUIContent("DONE", "done"), buttonsStyle))
                {
                    // While mute is still set, the previous sfxVolume and musicVolume are saved
                    // instead of the slider positions.
                    if (!UserData.mute)
                    {
                        UserData.sfxVolume = AudioListener.volume;
                    }
                    PlayerPrefs.SetFloat("sfx", UserData.sfxVolume);

                    if (!UserData.mute)
                    {
                        UserData.musicVolume = music.volume;
                    }
                    PlayerPrefs.SetFloat("music", UserData.musicVolume);

                    if (UserData.showTips)
                    {
                        PlayerPrefs.SetInt("showTips", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("showTips", 0);
                    }

                    optionsOn = false;
                }
		    }
		    else if (creditsOn)
		    {
		        GUI.Label(new Rect(45f, 200f, 120f, 20f), "Game Design and Programming", creditsTitleStyle);
		        GUI.Label(new Rect(45f, 225f, 195f, 20f), "Alex Rivera", creditsStyle);
		        GUI.Label(new Rect(45f, 280f, 120f, 20f), "Graphics and 3D Modelling", creditsTitleStyle); 
		        GUI.Label(new Rect(45f, 305f, 195f, 20f), "Sam Porter", creditsStyle);

                // BACK Button
                if (GUI.Button(new Rect(45f, 380f, 80f, 25f), new GUIContent("BACK", "back"), buttonsStyle))
                {
                    creditsOn = false;
                }
		    }
        }else{
            // The label is centred in the 800-wide layout: x = 400 - 100 = 300 for a 200-wide
            // label.
            GUI.Label(new Rect(originalWidth / 2f - 100f, 170f, 200f, 20f), "Do you want to quit?", quitStyle);

            if (GUI.Button(new Rect(200f, 225f, 100f, 30f), "YES", quitButtonStyle))
            {
                Application.Quit();
            }

            // NO spans x 500 to 600 and mirrors YES at 200 to 300, since each inner edge is 100
            // from the centre at 400.
            if (GUI.Button(new Rect(originalWidth - 300f, 225f, 100f, 30f), "NO", quitButtonStyle))
            {
                quitPending = false;
            }
        }


		GUI.matrix = saveMatrix;
	}


    /// <summary>
    /// Waits 0.1 seconds so the custom cursor is applied after Start has reset it.
    /// </summary>
    IEnumerator SetInitialCursor()
    {
        yield return new WaitForSeconds(0.1f);
        Cursor.SetCursor(defaultCursor, new Vector2(0f,0f), CursorMode.Auto);
    }
}
