/*
 * Draws the in-level HUD and the overlays for the paused and pending states, all in an 800 by 450
 * design space scaled to the screen. It reads wave, score and coin values from the LevelManager on
 * the same object and calls back into it to send a wave, pause, resume or start. Start picks a tip
 * and caches the music object that the mute toggle uses. The mute state and the tips choice are
 * written to both UserData and PlayerPrefs.
 */
using UnityEngine;

public class UserInterface : MonoBehaviour {
    public Texture coinTexture;
    public Texture blackScreen;
    public Texture [] bonusIcons;

	public GUIStyle bonusStyle;
	public GUIStyle bonusStyle2;
	public GUIStyle bonusStyle3;
	public GUIStyle bonusStyle4;
	public GUIStyle waveStyle;
	public GUIStyle scoreTitleStyle;
	public GUIStyle scoreStyle;
	public GUIStyle coinStyle;
	public GUIStyle pauseStyle;
	public GUIStyle resumeStyle;
	public GUIStyle quitStyle;
	public GUIStyle pauseTitleStyle;
	public GUIStyle tipStyle;
	public GUIStyle toggleStyle;
	public GUIStyle muteStyle;
	public GUIStyle sendStyle;
	
	private float originalWidth = 800; 
	private float originalHeight = 450; 
	private Vector3 scale;
	
	private Rect waveRect;

	public Texture waveBar;
	private Rect waveBarRect;
	
	public Texture bonusBar;
	
	private Rect scoreRect;
	private Rect scoreTitleRect;
	private Rect coinRect;
	private Rect coinCountRect;
	private Rect pauseRect;
	private Rect resumeRect;
	private Rect quitRect;
	private Rect pauseTitleRect;
	private Rect startRect;
	private Rect tipRect;
	private Rect muteRect;
	private Rect sendRect;

	private LevelManager levelManager;
	private int _tip,_lastTip;
	private bool showTips;

	private AudioSource audioSource;

	private bool mute;

	private GameObject music;
    
    void Start() {
		mute = UserData.mute;
		music = GameObject.Find("Music(Clone)");
		showTips = UserData.showTips;
		// Random.Range with ints excludes the upper bound, so any tip index it returns is valid.
		// _lastTip is 0 on a new component, so only a first pick of 0 triggers the single re-roll.
		// On a first run, _tip is forced to 0.
		_tip = Random.Range(0,Lang.tips.Length);
		if (_tip == _lastTip) _tip = Random.Range(0,Lang.tips.Length);
		_lastTip = _tip;
		if (UserData.firstRun) _tip = 0;
		levelManager = GetComponent<LevelManager>();
		waveRect = new Rect (originalWidth-210, 10, 200, 40);
		// waveBarRect is still the default here, so its width reads as 0 and x comes out at 790.
		// OnGUI sets both width and x each frame before drawing.
		waveBarRect = new Rect (originalWidth - waveBarRect.width-10, 30, 50,5);
		scoreRect = new Rect (originalWidth/2-70, 25, 140, 20);
		scoreTitleRect = new Rect (originalWidth/2-70, 10, 140, 20);
		coinRect = new Rect (70, 8, 20, 20);
		coinCountRect = new Rect (95, 8, 200, 20);
		pauseRect = new Rect (10, 8, 26, 20);
		resumeRect = new Rect (327, 209, 146, 32);
		quitRect = new Rect(355,292,89,22);
		pauseTitleRect = new Rect(0,135,originalWidth,50);
		startRect = new Rect (327, 300, 146, 32);
		tipRect = new Rect (157,117,485,150);
		muteRect = new Rect(40,8,26,20);
		audioSource = GetComponent<AudioSource>();
		// Lets this source keep playing while AudioListener.pause is set.
		audioSource.ignoreListenerPause = true;
		sendRect = new Rect(originalWidth-175,8, 60, 20);
    }
    
    void OnGUI() {
		
		scale.x = Screen.width/originalWidth;
		scale.y = Screen.height/originalHeight;
		scale.z = 1;
		var svMat = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
		
		GUI.Label (waveRect, levelManager.waveName, waveStyle); 
		// For example, 5 of 10 gives a 40-unit bar, right-aligned 10 units from the edge.
		waveBarRect.width = levelManager.breakDuration / levelManager.breakLength*80;
		// The bar and the send button appear only between waves, and sending is blocked after game
		// over and while a freeze bonus is active.
		if (!levelManager.waveActive) {
			waveBarRect.x = originalWidth - waveBarRect.width-10;
			GUI.DrawTexture(waveBarRect, waveBar);
			if (!levelManager.gameOver && !levelManager.bonusFreezeActive) {
				if (GUI.Button(sendRect, "send", sendStyle)) {
					levelManager.CallWave();
				}
			}
		}
		
		
		GUI.Label (scoreTitleRect,"score",scoreTitleStyle);
		GUI.Label (scoreRect,levelManager.score.ToString(), scoreStyle);
		GUI.DrawTexture(coinRect, coinTexture);
		GUI.Label (coinCountRect,levelManager.coins.ToString(), coinStyle);

		// GUI.Toggle returns the new state, so the branch below runs only on the frame it differs
		// from UserData.mute. The branch relies on music having been found in Start.
		mute = GUI.Toggle(muteRect, UserData.mute,string.Empty,muteStyle);
		if (mute != UserData.mute) {
			if (mute) {
				AudioListener.volume = 0;
				music.audio.volume = 0;
				PlayerPrefs.SetInt("mute", 1);
			} else {
				AudioListener.volume = UserData.sfxVolume;
				music.audio.volume = UserData.musicVolume;
				PlayerPrefs.SetInt("mute", 0);
			}
			UserData.mute = mute;
		}

		// Exactly one of three layers is drawn: the pause overlay, the pending tip screen, or the
		// pause button during play.
		if (LevelManager.isPaused) {
			GUI.DrawTexture(new Rect(0,0,originalWidth, originalHeight),blackScreen);
			GUI.Label (pauseTitleRect , "GAME IS PAUSED", pauseTitleStyle ); 
			if (GUI.Button(resumeRect, new GUIContent ("RESUME", "resume"),resumeStyle)) { 
				levelManager.ResumeGame();
			} 
			if (GUI.Button(quitRect, new GUIContent ("QUIT","quit"),quitStyle)) {
				Application.LoadLevel("Main Menu");
			}
		} else if (LevelManager.isPending) {
			GUI.DrawTexture(new Rect(0,0,originalWidth, originalHeight),blackScreen);
			GUI.Label(tipRect, Lang.tips[_tip],tipStyle);
			// Edits only the local copy, and UserData and the showTips key change when CLOSE is
			// pressed.
			showTips = GUI.Toggle(new Rect(488,309,200,15), showTips,"tips",toggleStyle);
			if (GUI.Button(startRect, new GUIContent ("CLOSE","close"),resumeStyle)) {
				UserData.showTips = showTips;
				if (showTips) {
					PlayerPrefs.SetInt("showTips", 1);
				} else {
					PlayerPrefs.SetInt("showTips", 0);
				}
				levelManager.StartGame();
			} 
		} else {
			if (GUI.Button(pauseRect, string.Empty, pauseStyle)) {
				levelManager.PauseGame();
			}
		}

		GUI.matrix = svMat;
    }
}
