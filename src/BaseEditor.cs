/*
 * Runs the pre-game base setup screen: five spots each hold one of nine building prefabs, three
 * bonus slots can be bought with coins, and an immediate-mode GUI lets the player browse, unlock
 * and select. Start loads the saved layout and bonus choices from UserData, precomputes upgraded
 * health and shield figures, and rebuilds every spot through PlaceBuildings. OnGUI keeps at most
 * one panel open, tracked by selectedSlot or selectedBonusSlot, where -1 means closed. Committing
 * a building goes through PlaceBuildings, which writes UserData and PlayerPrefs and drops
 * shield-dependent bonuses when no slot holds building index 2.
 */
using UnityEngine;

public class BaseEditor : MonoBehaviour
{

    /// <summary>
    /// Parent transforms for the five building slots; PlaceBuildings puts one instantiated prefab
    /// under each, so spots needs five entries.
    /// </summary>
    public Transform[] spots;
    /// <summary>
    /// Indexed by building number 0 to 8, the same index used for buildingImages, the Lang building
    /// texts, building costs and the health and shield arrays.
    /// </summary>
    public GameObject[] prefabs;
    private Vector3 scale;
    /// <summary>
    /// True while at least one slot holds building index 2; recomputed by PlaceBuildings and
    /// checked before bonuses 1 and 8 can be added.
    /// </summary>
    public bool shieldOn;
    public GUIStyle bigButtonStyle,
                    startButtonStyle,
                    changeButtonStyle,
                    coinStyle,
                    scoreTitleStyle,
                    scoreStyle,
                    infoStyle,
                    introStyle,
                    buildingTitleStyle,
                    buildingTextStyle,
                    arrowForwardStyle,
                    arrowBackStyle,
                    selectButtonStyle,
                    lockedStyle,
                    costStyle,
                    healthStyle,
                    shieldStyle,
                    popUpStyle,
                    bonusButtonStyle,
                    bonusTitleStyle,
                    bonusInfoStyle;

    Rect coinRect,
         coinCountRect,
         scoreTitleRect,
         scoreRect,
         buildingWindowRect,
         buildingImageRect,
         buildingTitleRect,
         buildingTextRect,
         arrowForwardRect,
         arrowBackRect,
         selectButtonRect,
         costRect,
         lockRect,
         healthRect,
         shieldRect,
         bonusRect1,
         bonusRect2,
         bonusRect3,
         bonusWindowRect,
         bonusIconRect,
         bonusTitleRect,
         bonusInfoRect,
         bonusCostRect,
         addButtonRect;

    public Texture coinTexture,
                   buildingWindowTexture,
                   bonusWindowTexture;
    public Texture[] buildingImages;
    public Texture lockTexture;
    public Texture[] bonusIcons;


    /// <summary>
    /// Browsed building index per slot while its panel is open; it differs from UserData.buildings
    /// until Select commits it.
    /// </summary>
    int[] selections = new int[5];
    /// <summary>
    /// Browsed bonus index per bonus slot while its panel is open.
    /// </summary>
    int[] bonusSelections = new int[3];
    /// <summary>
    /// Committed bonus per bonus slot, -1 for an empty slot.
    /// </summary>
    int[] selectedBonuses = {-1, -1, -1};
    /// <summary>
    /// Coins paid for the committed bonus in each slot, refunded when that slot's bonus is replaced
    /// or removed.
    /// </summary>
    int[] bonusValues = new int[3];

    /// <summary>
    /// Design resolution; OnGUI scales every Rect from 800 by 450 to the actual screen.
    /// </summary>
    float originalWidth = 800.0F;
    float originalHeight = 450.0F;

    /// <summary>
    /// Open building panel or -1; OnGUI never leaves both this and selectedBonusSlot at zero or
    /// above.
    /// </summary>
    int selectedSlot = -1;
    int selectedBonusSlot = -1;
    string introText;

    public AudioClip selectSound,
                     removeSound,
                     arrowSound,
                     unlockSound,
                     alertSound;

    public bool tutorialOn;

    /// <summary>
    /// Displayed health and shield per building index, with upgrades applied once in Start.
    /// </summary>
    float[] _baseHealths = new float[9];
    float[] _baseShields = new float[9];

    void Awake()
    {

    }

    void Start ()
    {	
        // The tutorial covers play counts 0 and 1; while tutorialOn is set, the buttons are drawn
        // as inert labels and Escape does nothing.
        if (UserData.playCount < 2)
        {
            tutorialOn = true;
        }
        else
        {
            tutorialOn = false;
        }

        // Bonus choices load before the buildings are placed so that PlaceBuildings, on finding no
        // slot with building index 2, can clear bonuses 1 and 8 from this loaded set.
        selectedBonuses = UserData.selectedBonuses;
        for (int _b = 0; _b < 3; _b++)
        {
            if (selectedBonuses[_b] > -1)
            {
                // Record what each loaded bonus cost so it can be refunded when the slot changes.
                bonusValues[_b] = UserData.bonusCosts[selectedBonuses[_b]];
            }
        }

        for (int _n = 0; _n < 9; _n++)
        {
            // Each upgrade level adds 20 percent of the base value: base 100 with upgrade 2 gives
            // 100 × 2 × 0.2 + 100 = 140.
            _baseHealths[_n] = UserData.baseHealths[_n] * UserData.healthUpgrade * 0.2F + UserData.baseHealths[_n];
            _baseShields[_n] = UserData.baseShields[_n] * UserData.shieldUpgrade * 0.2F + UserData.baseShields[_n];
        }

        for (int _s = 0; _s < 5; _s++)
        {
            // Selections start as the saved layout; PlaceBuildings writes the same value back,
            // rebuilds the spot and resaves all five slots.
            selections[_s] = UserData.buildings[_s];
            PlaceBuildings(_s);
        }

        introText = Lang.introText;

        // Rects are in the 800 by 450 design space; lockRect matches buildingImageRect so the lock
        // covers the building picture.
        lockRect = new Rect(273f, 91f, 263f, 105f);

        coinRect = new Rect(10f, 9f, 29f, 29f);
        coinCountRect = new Rect(42f, 12f, 200f, 40f);

        scoreTitleRect = new Rect(10f, 50f, 140f, 20f);
        scoreRect = new Rect(10f, 65f, 140f, 20f);

        buildingWindowRect = new Rect(259f, 77f, 290f, 264f);
        buildingImageRect = new Rect(273f, 91f, 263f, 105f);
        buildingTitleRect = new Rect(274f, 205f, 260f, 15f);
        buildingTextRect = new Rect(274f, 225f, 260f, 65f);
        arrowForwardRect = new Rect(557f, 186f, 23f, 46f);
        arrowBackRect = new Rect(228f, 186f, 23f, 46f);
        selectButtonRect = new Rect(274f, 304f, 87f, 22f);
        costRect = new Rect(454f, 304f, 81f, 22f);

        healthRect = new Rect(455f, 130f, 70f, 15f);
        shieldRect = new Rect(455f, 160f, 70f, 15f);

        bonusRect1 = new Rect(660f, 43f, 34f, 34f);
        bonusRect2 = new Rect(703f, 43f, 34f, 34f);
        bonusRect3 = new Rect(746f, 43f, 34f, 34f);

        bonusWindowRect = new Rect(259f, 121f, 290f, 182f);
        bonusIconRect = new Rect(273f, 138f, 34f, 34f);
        bonusTitleRect = new Rect(314f, 145f, 221f, 19f);
        bonusInfoRect = new Rect(273f, 198, 262f, 56f);
        bonusCostRect = new Rect(454f, 272f, 81f, 22f);
        addButtonRect = new Rect(274f, 272f, 87f, 22f);

    }

    void Update()
    {
        // Escape first closes whichever panel is open and loads the main menu only when none is.
        if (Input.GetKeyUp(KeyCode.Escape)) // Back to main menu
        {
            if (!tutorialOn)
            {
                if (selectedBonusSlot == -1 && selectedSlot == -1)
                {
                    Application.LoadLevel("Main Menu");
                }
                else
                {
                    selectedBonusSlot = -1;
                    selectedSlot = -1;
                }
            }
        }
    }

    void OnGUI()
    {
        // Scale from design space to screen: at 1600 by 900 both factors are 2, so a Rect 89 wide
        // draws 178 pixels wide; the previous matrix is restored at the end of OnGUI.
        scale.x = Screen.width / originalWidth;
        scale.y = Screen.height / originalHeight;
        scale.z = 1;
        var svMat = GUI.matrix;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

        GUI.DrawTexture(coinRect, coinTexture);
        GUI.Label(coinCountRect, UserData.coins.ToString(), coinStyle);

        if (!tutorialOn)
        {
            // Change buttons

            if (GUI.Button(new Rect(74f, 415f, 89f, 22f), new GUIContent("change", "change"), changeButtonStyle))
            {
                // Each change button toggles its slot's panel; opening it resets the browsed
                // building to the saved one and closes any bonus panel.
                if (selectedSlot != 0)
                {
                    selectedSlot = 0;
                    selections[selectedSlot] = UserData.buildings[selectedSlot];
                    selectedBonusSlot = -1;
                }
                else
                {
                    selectedSlot = -1;
                }
            }

            if (GUI.Button(new Rect(216f, 415f, 89f, 22f), new GUIContent("change", "change"), changeButtonStyle))
            {
                if (selectedSlot != 1)
                {
                    selectedSlot = 1;
                    selections[selectedSlot] = UserData.buildings[selectedSlot];
                    selectedBonusSlot = -1;
                }
                else
                {
                    selectedSlot = -1;
                }
            }

            if (GUI.Button(new Rect(357f, 415f, 89f, 22f), new GUIContent("change", "change"), changeButtonStyle))
            {
                if (selectedSlot != 2)
                {
                    selectedSlot = 2;
                    selections[selectedSlot] = UserData.buildings[selectedSlot];
                    selectedBonusSlot = -1;
                }
                else
                {
                    selectedSlot = -1;
                }
            }

            if (GUI.Button(new Rect(499f, 415f, 89f, 22f), new GUIContent("change", "change"), changeButtonStyle))
            {
                if (selectedSlot != 3)
                {
                    selectedSlot = 3;
                    selections[selectedSlot] = UserData.buildings[selectedSlot];
                    selectedBonusSlot = -1;
                }
                else
                {
                    selectedSlot = -1;
                }
            }

            if (GUI.Button(new Rect(640f, 415f, 89f, 22f), new GUIContent("change", "change"), changeButtonStyle))
            {
                if (selectedSlot != 4)
                {
                    selectedSlot = 4;
                    selections[selectedSlot] = UserData.buildings[selectedSlot];
                    selectedBonusSlot = -1;
                }
                else
                {
                    selectedSlot = -1;
                }
            }

            // Main buttons

            if (GUI.Button(new Rect(634f, 222f, 146f, 32f), new GUIContent("start", "start"), startButtonStyle))
            {
                // Starting needs at least one slot holding building index 0; otherwise the intro
                // text becomes a red warning until a later Select restores it.
                if (CountLaunchers() > 0)
                {
                    // Flush the PlayerPrefs values written by PlaceBuildings and Unlock before the
                    // scene changes.
                    PlayerPrefs.Save();
                    // Copy the bonus choices back to UserData for the next scene.
                    UserData.selectedBonuses = selectedBonuses;
                    bonusValues = new int[3];
                    Application.LoadLevel("Game");
                }
                else
                {
                    selectedSlot = -1;
                    selectedBonusSlot = -1;
                    introText = "You must select\nat least one Missile Launcher to play.";
                    introStyle.normal.textColor = Color.red;
                    introStyle.fontSize = 20;
                    audio.PlayOneShot(alertSound);
                }
            }
            // Upgrades and main menu save and leave without requiring a building index 0.
            if (GUI.Button(new Rect(634f, 162f, 146f, 32f), new GUIContent("upgrades", "upgrades"), bigButtonStyle))
            {
                PlayerPrefs.Save();
                UserData.selectedBonuses = selectedBonuses;
                Application.LoadLevel("Upgrades");
            }

            if (GUI.Button(new Rect(20F, 192F, 146F, 32F), new GUIContent("main menu", "main menu"), bigButtonStyle))
            {
                PlayerPrefs.Save();
                UserData.selectedBonuses = selectedBonuses;
                Application.LoadLevel("Main Menu");
            }

            if (GUI.Button(bonusRect1, new GUIContent(string.Empty, "bonus slot"), bonusButtonStyle))
            {
                if (selectedBonusSlot != 0)
                {
                    selectedBonusSlot = 0;
                    selectedSlot = -1;
                }
                else
                {
                    selectedBonusSlot = -1;
                }

                // When a bonus slot opens, browsing starts at its committed bonus, or at bonus 0
                // if the slot is empty.
                if (selectedBonusSlot > -1)
                {
                    if (selectedBonuses[selectedBonusSlot] >= 0)
                    {
                        bonusSelections[selectedBonusSlot] = selectedBonuses[selectedBonusSlot];
                    }
                    else
                    {
                        bonusSelections[selectedBonusSlot] = 0;
                    }
                }
            }

            if (GUI.Button(bonusRect2, new GUIContent(string.Empty, "bonus slot"), bonusButtonStyle))
            {
                if (selectedBonusSlot != 1)
                {
                    selectedBonusSlot = 1;
                    selectedSlot = -1;
                }
                else
                {
                    selectedBonusSlot = -1;
                }

                if (selectedBonusSlot > -1)
                {
                    if (selectedBonuses[selectedBonusSlot] >= 0)
                    {
                        bonusSelections[selectedBonusSlot] = selectedBonuses[selectedBonusSlot];
                    }
                    else
                    {
                        bonusSelections[selectedBonusSlot] = 0;
                    }
                }
            }

            if (GUI.Button(bonusRect3, new GUIContent(string.Empty, "bonus slot"), bonusButtonStyle))
            {
                if (selectedBonusSlot != 2)
                {
                    selectedBonusSlot = 2;
                    selectedSlot = -1;
                }
                else
                {
                    selectedBonusSlot = -1;
                }

                if (selectedBonusSlot > -1)
                {
                    if (selectedBonuses[selectedBonusSlot] >= 0)
                    {
                        bonusSelections[selectedBonusSlot] = selectedBonuses[selectedBonusSlot];
                    }
                    else
                    {
                        bonusSelections[selectedBonusSlot] = 0;
                    }
                }
            }
        }
        else
        {
            // Show not clickable

            GUI.Label(new Rect(74f, 415f, 89f, 22f), "change", changeButtonStyle);
            GUI.Label(new Rect(216f, 415f, 89f, 22f), "change", changeButtonStyle);
            GUI.Label(new Rect(357f, 415f, 89f, 22f), "change", changeButtonStyle);
            GUI.Label(new Rect(499f, 415f, 89f, 22f), "change", changeButtonStyle);
            GUI.Label(new Rect(640f, 415f, 89f, 22f), "change", changeButtonStyle);

            GUI.Label(new Rect(634f, 222f, 146f, 32f), "start", startButtonStyle);
            GUI.Label(new Rect(634f, 162f, 146f, 32f), "upgrades", bigButtonStyle);
            GUI.Label(new Rect(20F, 192F, 146F, 32F), "main menu", bigButtonStyle);

            GUI.Label(bonusRect1, string.Empty, bonusButtonStyle);
            GUI.Label(bonusRect2, string.Empty, bonusButtonStyle);
            GUI.Label(bonusRect3, string.Empty, bonusButtonStyle);
        }

        GUI.Label(scoreTitleRect, "best score", scoreTitleStyle);
        GUI.Label(scoreRect, UserData.bestScore.ToString(), scoreStyle);

        GUI.Label(new Rect(608f, 10f, 180f, 10f), "select bonus", scoreTitleStyle);
        GUI.Label(new Rect(602f, 25f, 180f, 10f), "You can buy three bonuses to start with", infoStyle);

        // Building panel for the open slot: picture, name, text, arrows, select or unlock, and
        // stats.
        if (selectedSlot >= 0)
        {
            GUI.DrawTexture(buildingWindowRect, buildingWindowTexture);
            GUI.DrawTexture(buildingImageRect, buildingImages[selections[selectedSlot]]);
            GUI.Label(buildingTitleRect, Lang.buildingNames[selections[selectedSlot]], buildingTitleStyle);
            GUI.Label(buildingTextRect, Lang.buildingText[selections[selectedSlot]], buildingTextStyle);

            // Arrows keep the browsed index within 0 to 8; each arrow is drawn only when a step
            // that way is possible.
            if (selections[selectedSlot] < 8)
            {
                if (GUI.Button(arrowForwardRect, string.Empty, arrowForwardStyle))
                {
                    selections[selectedSlot]++;
                    audio.PlayOneShot(arrowSound);
                }
            }

            if (selections[selectedSlot] > 0)
            {
                if (GUI.Button(arrowBackRect, string.Empty, arrowBackStyle))
                {
                    selections[selectedSlot]--;
                    audio.PlayOneShot(arrowSound);
                }
            }

            // A nonzero unlock flag allows Select, which commits through PlaceBuildings and closes
            // the panel; the intro text is reset only if some slot now holds building index 0,
            // clearing an earlier Start warning.
            if (UserData.unlockedBuildings[selections[selectedSlot]] > 0)
            {
                if (GUI.Button(selectButtonRect, new GUIContent("select", "unlockselect"), selectButtonStyle))
                {
                    PlaceBuildings(selectedSlot);
                    selectedSlot = -1;
                    audio.PlayOneShot(selectSound);

                    if (CountLaunchers() > 0)
                    {
                        introText = Lang.introText;
                        introStyle.normal.textColor = new Color32(130, 216, 129, 255);
                        introStyle.fontSize = 16;
                    }
                }
            }
            else
            {
                // Locked buildings show their cost and can be unlocked when coins cover it;
                // unlocking does not place the building, and the next frame shows Select instead.
                GUI.DrawTexture(lockRect, lockTexture);
                GUI.Label(costRect, UserData.buildingCosts[selections[selectedSlot]] + "M", costStyle);

                if (UserData.coins >= UserData.buildingCosts[selections[selectedSlot]])
                {
                    if (GUI.Button(selectButtonRect, new GUIContent("unlock", "unlockselect"), selectButtonStyle))
                    {
                        Unlock(selections[selectedSlot]);
                        audio.PlayOneShot(unlockSound);
                    }
                }
                else
                {
                    GUI.Label(selectButtonRect, "funds low", lockedStyle);
                }
            }

            // Select above may have set selectedSlot to -1 this frame, so it is checked again
            // before indexing selections.
            if (selectedSlot >= 0)
            {
                GUI.Label(healthRect, "health\n" + _baseHealths[selections[selectedSlot]].ToString(), healthStyle);
                GUI.Label(shieldRect, "shield\n" + _baseShields[selections[selectedSlot]].ToString(), shieldStyle);
            }
        }

        // Bonus panel for the open bonus slot: the browsed bonus with add or remove, then arrows.
        if (selectedBonusSlot >= 0)
        {
            GUI.DrawTexture(bonusWindowRect, bonusWindowTexture);
            GUI.DrawTexture(bonusIconRect, bonusIcons[bonusSelections[selectedBonusSlot]]);
            GUI.Label(bonusTitleRect, Lang.bonusNames[bonusSelections[selectedBonusSlot]], bonusTitleStyle);
            GUI.Label(bonusInfoRect, Lang.bonusTexts[bonusSelections[selectedBonusSlot]], bonusInfoStyle);
            GUI.Label(bonusCostRect, UserData.bonusCosts[bonusSelections[selectedBonusSlot]] + "M", costStyle);

            // A browsed bonus other than the committed one offers Add, the committed one offers
            // Remove; an empty slot holds -1, so any browsed bonus offers Add.
            if (bonusSelections[selectedBonusSlot] != selectedBonuses[selectedBonusSlot])
            {
                // Bonuses 1 and 8 can be added only while shieldOn is set.
                if ((!shieldOn && bonusSelections[selectedBonusSlot] == 1) || (!shieldOn && bonusSelections[selectedBonusSlot] == 8))
                {
                    GUI.Label(addButtonRect, "need shield", lockedStyle);
                }
                else if (UserData.coins + bonusValues[selectedBonusSlot] >= UserData.bonusCosts[bonusSelections[selectedBonusSlot]])
                {
                    if (GUI.Button(addButtonRect, new GUIContent("add", "addremove"), selectButtonStyle))
                    {
                        // Affordability counts the refund of the slot's current bonus: with 50
                        // coins, 30 paid for the current bonus and a new one costing 60, 50 + 30 ≥
                        // 60 passes, the refund brings coins to 80 and the charge leaves 20.
                        UserData.coins += bonusValues[selectedBonusSlot];

                        bonusValues[selectedBonusSlot] = UserData.bonusCosts[bonusSelections[selectedBonusSlot]];
                        UserData.coins -= bonusValues[selectedBonusSlot];
                        selectedBonuses[selectedBonusSlot] = bonusSelections[selectedBonusSlot];
                        // Closing the panel here also hides the arrows below for this frame.
                        selectedBonusSlot = -1;
                        audio.PlayOneShot(selectSound);
                    }
                }
                else
                {
                    GUI.Label(addButtonRect, "funds low", lockedStyle);
                }
            }
            else
            {
                if (GUI.Button(addButtonRect, new GUIContent("remove", "addremove"), selectButtonStyle))
                {
                    // Refund what was paid and empty the slot.
                    UserData.coins += bonusValues[selectedBonusSlot];
                    bonusValues[selectedBonusSlot] = 0;
                    selectedBonuses[selectedBonusSlot] = -1;
                    bonusSelections[selectedBonusSlot] = 0;
                    selectedBonusSlot = -1;
                    audio.PlayOneShot(removeSound);
                }
            }

            // Add or Remove may have closed the panel this frame, so check again before indexing.
            if (selectedBonusSlot >= 0)
            {
                // Bonus browsing runs from 0 to 10, so bonusIcons and the Lang bonus arrays are
                // indexed up to 10.
                if (bonusSelections[selectedBonusSlot] < 10)
                {
                    if (GUI.Button(arrowForwardRect, string.Empty, arrowForwardStyle))
                    {
                        bonusSelections[selectedBonusSlot]++;
                        audio.PlayOneShot(arrowSound);
                    }
                }

                if (bonusSelections[selectedBonusSlot] > 0)
                {
                    if (GUI.Button(arrowBackRect, string.Empty, arrowBackStyle))
                    {
                        bonusSelections[selectedBonusSlot]--;
                        audio.PlayOneShot(arrowSound);
                    }
                }
            }
        }

        // Committed bonus icons draw on top of the three slot buttons.
        if (selectedBonuses[0] > -1)
        {
            GUI.DrawTexture(bonusRect1, bonusIcons[selectedBonuses[0]]);
        }
        if (selectedBonuses[1] > -1)
        {
            GUI.DrawTexture(bonusRect2, bonusIcons[selectedBonuses[1]]);
        }
        if (selectedBonuses[2] > -1)
        {
            GUI.DrawTexture(bonusRect3, bonusIcons[selectedBonuses[2]]);
        }

        // Intro text shows only while no panel is open.
        if (selectedSlot == -1 && selectedBonusSlot == -1)
        {
            GUI.Label(new Rect(235f, 168f, 340f, 80f), introText, introStyle);
        }

        // The notice stays while UserData.gotNewUpgrade is set, which Unlock turns on.
        if (UserData.gotNewUpgrade)
        {
            GUI.Label(new Rect(634F, 130F, 146F, 25F), "a new upgrade is available", popUpStyle);
        }

        // Restore the saved matrix so later GUI drawing is not scaled.
        GUI.matrix = svMat;
    }

    /// <summary>
    /// Commits selections[_s] to slot _s: replaces the spot's first child with a new prefab
    /// instance, recomputes shieldOn, and saves all five slot records.
    /// </summary>
    void PlaceBuildings(int _s)
    {
        UserData.buildings[_s] = selections[_s];

        // Only the first child is destroyed, so each spot holds at most one building.
        if (spots[_s].childCount > 0)
        {
            Destroy(spots[_s].GetChild(0).gameObject);
        }

        GameObject _building = Instantiate(prefabs[UserData.buildings[_s]], spots[_s].transform.position, spots[_s].transform.rotation) as GameObject;
        _building.transform.parent = spots[_s].transform;

        // Losing the last building index 2 also drops bonuses 1 and 8 with a refund.
        if (CountGenerators() > 0)
        {
            shieldOn = true;
        }
        else
        {
            shieldOn = false;
            RemoveShieldBonuses();
        }

        // All five slots are saved, not just _s, under keys Building0 to Building4.
        for (int _b = 0; _b < 5; _b++)
        {
            SaveBuilding(_b, UserData.buildings[_b]);
        }

    }

    /// <summary>
    /// Clears bonus slots holding 1 or 8 and refunds their listed cost to the coins.
    /// </summary>
    void RemoveShieldBonuses()
    {
        for (int _b = 0; _b < 3; _b++)
        {
            if (selectedBonuses[_b] == 1 || selectedBonuses[_b] == 8)
            {
                UserData.coins += UserData.bonusCosts[selectedBonuses[_b]];
                
                bonusValues[_b] = 0;
                selectedBonuses[_b] = -1;
            }
        }
    }

    /// <summary>
    /// The three Save helpers write one PlayerPrefs int per index under a prefixed key, such as
    /// Building3, UnlockedBuilding3 or UnlockedUpgrade3; PlayerPrefs.Save is called by the
    /// scene-change buttons.
    /// </summary>
    void SaveBuilding(int recordIndex, int _building)
    {
        string recordName = string.Format("Building{0}", recordIndex);
        PlayerPrefs.SetInt(recordName, _building);
    }

    void SaveUnlockedBuildings(int recordIndex, int _building)
    {
        string recordName = string.Format("UnlockedBuilding{0}", recordIndex);
        PlayerPrefs.SetInt(recordName, _building);
    }

    void SaveUnlockedUpgrades(int recordIndex, int _upgrade)
    {
        string recordName = string.Format("UnlockedUpgrade{0}", recordIndex);
        PlayerPrefs.SetInt(recordName, _upgrade);
    }

    /// <summary>
    /// Spends the cost, sets the building's unlock flag and the new-upgrade notice, maps unlocked
    /// buildings to upgrades, then saves all unlock flags and the coin total.
    /// </summary>
    void Unlock(int _b)
    {
        UserData.coins -= UserData.buildingCosts[_b];

        UserData.unlockedBuildings[_b] = 1;
        UserData.gotNewUpgrade = true;

        // See if any upgrades should be unlocked.
        if (UserData.unlockedBuildings[2] == 1)
        {
            // Buildings 2 to 8 each unlock the upgrade at their index plus four, so building 5
            // unlocks upgrade 9; every flag is rechecked on each call, so repeats just set the
            // same values.
            UserData.unlockedUpgrades[6] = 1;
        }
        if (UserData.unlockedBuildings[3] == 1)
        {
            UserData.unlockedUpgrades[7] = 1;
        }
        if (UserData.unlockedBuildings[4] == 1)
        {
            UserData.unlockedUpgrades[8] = 1;
        }
        if (UserData.unlockedBuildings[5] == 1)
        {
            UserData.unlockedUpgrades[9] = 1;
        }
        if (UserData.unlockedBuildings[6] == 1)
        {
            UserData.unlockedUpgrades[10] = 1;
        }
        if (UserData.unlockedBuildings[7] == 1)
        {
            UserData.unlockedUpgrades[11] = 1;
        }
        if (UserData.unlockedBuildings[8] == 1)
        {
            UserData.unlockedUpgrades[12] = 1;
        }

        // If they're all unlocked, unlock the last upgrades too
        int unlockCount = 0;
        // The sum equals the number of unlocked buildings only while the flags hold 0 or 1, as
        // Unlock writes them.
        for (int _i = 0; _i < 9; _i++)
        {
            unlockCount += UserData.unlockedBuildings[_i];
            SaveUnlockedBuildings(_i, UserData.unlockedBuildings[_i]);
        }

        if (unlockCount == 9)
        {
            UserData.unlockedUpgrades[13] = UserData.unlockedUpgrades[14] = 1;
        }

        // All 15 upgrade flags are rewritten, not just the changed ones.
        for (int _u = 0; _u < 15; _u++)
        {
            SaveUnlockedUpgrades(_u, UserData.unlockedUpgrades[_u]);
        }

        // Coins are written to PlayerPrefs here; bonus add and remove change only UserData.coins.
        PlayerPrefs.SetInt("Coins", UserData.coins);
    }

    /// <summary>
    /// Counts slots holding building index 2; PlaceBuildings uses it to set shieldOn.
    /// </summary>
    int CountGenerators()
    {
        int gens = 0;

        for (int _b = 0; _b < 5; _b++)
        {
            if (UserData.buildings[_b] == 2)
            {
                gens++;
            }
        }

        return gens;
    }

    /// <summary>
    /// Counts slots holding building index 0; Start requires at least one.
    /// </summary>
    int CountLaunchers()
    {
        int launchers = 0;

        for (int _b = 0; _b < 5; _b++)
        {
            if (UserData.buildings[_b] == 0)
            {
                launchers += 1;
            }
        }

        return launchers;
    }

    void PopUpUnlock()
    {
        UserData.gotNewUpgrade = true;
    }
}
