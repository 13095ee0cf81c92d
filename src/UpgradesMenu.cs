/*
 * Shows a store screen where fifteen upgrade slots can each be bought up to level five with coins.
 * Start copies the levels from UserData into a local array and lays out rectangles in an 800 by
 * 450 design space. Update prices the selected slot, and OnGUI scales that space to the screen,
 * draws the grid, stars, locks and buy button, and calls Upgrade on a click. Upgrade changes the
 * array, copies it back to UserData and writes the levels and coins to PlayerPrefs.
 */
using UnityEngine;

public class UpgradesMenu : MonoBehaviour {
	public Texture coinTexture;
	public Texture lockTexture;
	/// <summary>
	/// Indexed by level minus one, so it needs at least five entries.
	/// </summary>
	public Texture[] stars;

	public GUIStyle titleStyle;
	public GUIStyle coinStyle;
	public GUIStyle upgradeButtonStyle;
	public GUIStyle smallButtonStyle;
	public GUIStyle startButtonStyle;
	public GUIStyle bigButtonStyle;
	public GUIStyle infoStyle;
	public GUIStyle costStyle;
	
	private float originalWidth = 800; 
	private float originalHeight = 450; 
	private Vector3 scale;

	/// <summary>
	/// Start writes indexes 0 to 14 into both arrays, so each must already hold at least fifteen
	/// elements.
	/// </summary>
	public Rect[] starsRect;
	public Rect[] locksRect;
	private Rect titleRect;
	private Rect coinRect;
	private Rect coinCountRect;
	private Rect upgradeButtonRect;
	private Rect playButtonRect;
	private Rect infoRect;
	private Rect costRect;

	/// <summary>
	/// This is -1 until a cell is picked, and the same index selects the name, text, base cost,
	/// unlock flag and level of one upgrade.
	/// </summary>
	private int selection = -1;
	private int selectedCost;
	private int[] upgradeLevels = new int[15];

	public AudioClip unlockSound;

	void Start() {
		ReadUpgrades();

		titleRect = new Rect(originalWidth/2 - 100, 12, 200, 50);
		coinRect = new Rect(10, 9, 29, 29);
		coinCountRect = new Rect(42, 12, 200, 40);
		upgradeButtonRect = new Rect(322, 385, 157, 40);
		playButtonRect = new Rect(581, 385, 157, 40);
		costRect = new Rect(322, 335, 157, 20);
		infoRect = new Rect(27, 290, 745, 35);
		// The rectangles form three columns 258 or 259 units apart and five rows 47 units apart,
		// and the lock rectangles follow the same grid.
		starsRect[0] = new Rect(79, 73, 128, 4);
		starsRect[1] = new Rect(337, 73, 128, 4);
		starsRect[2] = new Rect(596, 73, 128, 4);
		starsRect[3] = new Rect(79, 120, 128, 4);
		starsRect[4] = new Rect(337, 120, 128, 4);
		starsRect[5] = new Rect(596, 120, 128, 4);
		starsRect[6] = new Rect(79, 167, 128, 4);
		starsRect[7] = new Rect(337, 167, 128, 4);
		starsRect[8] = new Rect(596, 167, 128, 4);
		starsRect[9] = new Rect(79, 214, 128, 4);
		starsRect[10] = new Rect(337, 214, 128, 4);
		starsRect[11] = new Rect(596, 214, 128, 4);
		starsRect[12] = new Rect(79, 261, 128, 4);
		starsRect[13] = new Rect(337, 261, 128, 4);
		starsRect[14] = new Rect(596, 261, 128, 4);
		locksRect[0] = new Rect(15, 46, 37, 44);
		locksRect[1] = new Rect(273, 46, 37, 44);
		locksRect[2] = new Rect(532, 46, 37, 44);
		locksRect[3] = new Rect(15, 93, 37, 44);
		locksRect[4] = new Rect(273, 93, 37, 44);
		locksRect[5] = new Rect(532, 93, 37, 44);
		locksRect[6] = new Rect(15, 140, 37, 44);
		locksRect[7] = new Rect(273, 140, 37, 44);
		locksRect[8] = new Rect(532, 140, 37, 44);
		locksRect[9] = new Rect(15, 187, 37, 44);
		locksRect[10] = new Rect(273, 187, 37, 44);
		locksRect[11] = new Rect(532, 187, 37, 44);
		locksRect[12] = new Rect(15, 234, 37, 44);
		locksRect[13] = new Rect(273, 234, 37, 44);
		locksRect[14] = new Rect(532, 234, 37, 44);

		UserData.gotNewUpgrade = false;
	}
	
	void Update() {
		// Update runs before OnGUI, where the grid sets selection, so a new pick is priced from
		// the next frame on.
		if (selection >-1) {
			if (upgradeLevels[selection]>0) {
				// This is integer math, evaluated left to right. For base 500 at level 2, 500/85
				// truncates to 5, times 2 is 10, and times 500 gives 5000. At level 0 the base
				// cost is charged as is.
				selectedCost = UserData.upgradeCosts[selection]*(UserData.upgradeCosts[selection]/85*upgradeLevels[selection]);
			} else {
				selectedCost = UserData.upgradeCosts[selection];
			}
		}

		if (Input.GetKeyUp(KeyCode.Escape)) {
			Application.LoadLevel("Base Editor");
		}
	}
	
	void OnGUI() {
		
		// The matrix is saved first and restored at the end so that later GUI code draws unscaled.
		scale.x = Screen.width/originalWidth;
		scale.y = Screen.height/originalHeight;
		scale.z = 1;
		var svMat = GUI.matrix;
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
	
		GUI.Label(titleRect, "upgrades", titleStyle);
		GUI.DrawTexture(coinRect, coinTexture);
		GUI.Label(coinCountRect, UserData.coins.ToString(), coinStyle);

		selection = GUI.SelectionGrid(new Rect(13,44,775,235), selection, Lang.upgradeNames ,3 ,bigButtonStyle);
		if (selection > -1) {
			if (UserData.unlockedUpgrades[selection]==0) {
				GUI.Label(infoRect, Lang.upgradeTextsLocked[selection], infoStyle);
			} else if (upgradeLevels[selection]<5) {
				GUI.Label(infoRect, Lang.UpgradeTexts(selection), infoStyle);
				GUI.Label(costRect, "cost\n" + selectedCost, costStyle);
			} else {
				GUI.Label(infoRect, Lang.UpgradeTextsCompleted(selection), infoStyle);
			}
		}
		// A star strip shows each level above zero, and the lock appears only on level-zero slots
		// that are still flagged locked.
		for (int i=0; i<15; i++) {
			if (upgradeLevels[i] > 0) {
				GUI.DrawTexture(starsRect[i], stars[upgradeLevels[i]-1]);
			} else if (UserData.unlockedUpgrades[i]==0){
				GUI.DrawTexture(locksRect[i], lockTexture);
			}
		}

		if (selection>-1) {
			if (UserData.unlockedUpgrades[selection]==0) {
				// The style is shared by all four states, so each branch sets its text colour
				// before drawing.
				upgradeButtonStyle.normal.textColor = Color.red;
				GUI.Label(upgradeButtonRect, "locked", upgradeButtonStyle);
			} else if (upgradeLevels[selection]<5) {
				// With 2500 coins, a slot with base cost 500 can be bought at level 1 (price 2500)
				// but not at level 2 (price 5000).
				if (UserData.coins>=selectedCost) {
					upgradeButtonStyle.normal.textColor = Color.white;
					if (GUI.Button(upgradeButtonRect, new GUIContent("upgrade", "upgrade"),upgradeButtonStyle)) {
						Upgrade();
						// audio is the component's AudioSource, so the object needs one.
						audio.PlayOneShot(unlockSound);
					}
				} else {
					upgradeButtonStyle.normal.textColor = Color.red;
					GUI.Label(upgradeButtonRect, "funds low", upgradeButtonStyle);
				}
			} else {
				upgradeButtonStyle.normal.textColor = Color.yellow;
				GUI.Label(upgradeButtonRect, "max level", upgradeButtonStyle);
			}
		}
		
		// Flushes PlayerPrefs to disk, since Upgrade only sets the keys.
		if (GUI.Button(playButtonRect, new GUIContent("back", "back"),startButtonStyle)) {
			PlayerPrefs.Save();
			Application.LoadLevel("Base Editor");
		}

		GUI.matrix = svMat;
	}

	/// <summary>
	/// Re-checks the cap that the button already enforces. WriteUpgrades must run before
	/// SaveUpgrades, because SaveUpgrades reads the UserData fields rather than the local array.
	/// </summary>
	void Upgrade() {
		if (upgradeLevels[selection] < 5) {
			UserData.coins -= selectedCost;
			upgradeLevels[selection]++;
			WriteUpgrades();
			SaveUpgrades();
			PlayerPrefs.SetInt("Coins", UserData.coins);
		}

	}

	/// <summary>
	/// This index order is the slot order shared by the grid and the UserData arrays, not the field
	/// order in UserData, and WriteUpgrades must mirror it.
	/// </summary>
	void ReadUpgrades() {
		upgradeLevels[0] = UserData.healthUpgrade;
		upgradeLevels[1] = UserData.shieldUpgrade;
		upgradeLevels[2] = UserData.fireRateUpgrade;
		upgradeLevels[3] = UserData.productionSpeedUpgrade;
		upgradeLevels[4] = UserData.productionOutputUpgrade;
		upgradeLevels[5] = UserData.counterSpeedUpgrade;
		upgradeLevels[6] = UserData.shieldRegenUpgrade;
		upgradeLevels[7] = UserData.capacityUpgrade;
		upgradeLevels[8] = UserData.reloadUpgrade;
		upgradeLevels[9] = UserData.aaUpgrade;
		upgradeLevels[10] = UserData.attractorUpgrade;
		upgradeLevels[11] = UserData.laserUpgrade;
		upgradeLevels[12] = UserData.teslaUpgrade;
		upgradeLevels[13] = UserData.bonusCapacityUpgrade;
		upgradeLevels[14] = UserData.bonusIntervalUpgrade;
	}

	void WriteUpgrades() {
		UserData.healthUpgrade = upgradeLevels[0];
		UserData.shieldUpgrade = upgradeLevels[1];
		UserData.fireRateUpgrade = upgradeLevels[2];
		UserData.productionSpeedUpgrade = upgradeLevels[3];
		UserData.productionOutputUpgrade = upgradeLevels[4];
		UserData.counterSpeedUpgrade = upgradeLevels[5];
		UserData.shieldRegenUpgrade = upgradeLevels[6];
		UserData.capacityUpgrade = upgradeLevels[7];
		UserData.reloadUpgrade = upgradeLevels[8];
		UserData.aaUpgrade = upgradeLevels[9];
		UserData.attractorUpgrade = upgradeLevels[10];
		UserData.laserUpgrade = upgradeLevels[11];
		UserData.teslaUpgrade = upgradeLevels[12];
		UserData.bonusCapacityUpgrade = upgradeLevels[13];
		UserData.bonusIntervalUpgrade = upgradeLevels[14];
	}

	/// <summary>
	/// Each level is stored under its field name, and Upgrade writes the coin total separately.
	/// </summary>
	void SaveUpgrades() {
		PlayerPrefs.SetInt("healthUpgrade", UserData.healthUpgrade);
		PlayerPrefs.SetInt("shieldUpgrade", UserData.shieldUpgrade);
		PlayerPrefs.SetInt("fireRateUpgrade", UserData.fireRateUpgrade);
		PlayerPrefs.SetInt("productionSpeedUpgrade", UserData.productionSpeedUpgrade);
		PlayerPrefs.SetInt("productionOutputUpgrade", UserData.productionOutputUpgrade);
		PlayerPrefs.SetInt("counterSpeedUpgrade", UserData.counterSpeedUpgrade);
		PlayerPrefs.SetInt("shieldRegenUpgrade", UserData.shieldRegenUpgrade);
		PlayerPrefs.SetInt("capacityUpgrade", UserData.capacityUpgrade);
		PlayerPrefs.SetInt("reloadUpgrade", UserData.reloadUpgrade);
		PlayerPrefs.SetInt("aaUpgrade", UserData.aaUpgrade);
		PlayerPrefs.SetInt("attractorUpgrade", UserData.attractorUpgrade);
		PlayerPrefs.SetInt("laserUpgrade", UserData.laserUpgrade);
		PlayerPrefs.SetInt("teslaUpgrade", UserData.teslaUpgrade);
		PlayerPrefs.SetInt("bonusCapacityUpgrade", UserData.bonusCapacityUpgrade);
		PlayerPrefs.SetInt("bonusIntervalUpgrade", UserData.bonusIntervalUpgrade);
	}
}
