/*
 * Holds the game's shared state as static fields: upgrade levels, bonus and ammo settings, unlock
 * flags, cost tables, coins, settings and kill counters. Other scripts read and write these fields
 * directly. UpgradesMenu copies the upgrade levels out and back and persists them to PlayerPrefs,
 * and ResetData returns most values to their starting state.
 */
using UnityEngine;

public class UserData {

	public static int healthUpgrade = 0;
	public static int shieldUpgrade = 0;
	public static int reloadUpgrade = 0;
	public static int capacityUpgrade = 0;
	public static int counterSpeedUpgrade = 0;
	public static int fireRateUpgrade = 0;
	public static int productionSpeedUpgrade = 0;
	public static int productionOutputUpgrade = 0;
	public static int shieldRegenUpgrade = 0;
	public static int attractorUpgrade = 0;
	public static int aaUpgrade = 0;
	public static int laserUpgrade = 0;
	public static int teslaUpgrade = 0;
	public static int bonusIntervalUpgrade = 0;
	public static int bonusCapacityUpgrade = 0;

	public static int bonusSlowDuration = 15;
	public static int bonusFreezeDuration = 10;
	public static int bonusAmmoDuration = 20;
	public static int bonusImmuneDuration = 20;

	public static int instaShotMaxAmmo = 35;
	public static int teslaMaxAmmo = 25;

	public static int[] buildings = {1,0,2,0,1};
	/// <summary>
	/// One flag per upgrade slot, 1 for unlocked and 0 for locked as UpgradesMenu tests it. Its
	/// fifteen entries line up with upgradeCosts.
	/// </summary>
	public static int[] unlockedUpgrades = {1,1,1,1,1,1,1,0,0,0,0,0,0,0,0};
	public static int[] unlockedBuildings = {1,1,1,0,0,0,0,0,0};
	/// <summary>
	/// buildingCosts, unlockedBuildings, baseHealths and baseShields each have nine entries, one
	/// per index.
	/// </summary>
	public static int[] buildingCosts = {0,0,0,2500,2500,4000,3500,5000,10000};
	public static int[] bonusCosts = {200,100,250,300,250,150,100,350,350,400,500};
	/// <summary>
	/// Price of the first level of each slot. Later levels are priced in UpgradesMenu.Update from
	/// this value and the current level.
	/// </summary>
	public static int[]  upgradeCosts = {500,550,350,300,300,250,400,400,500,450,300,500,550,250,1000};
	public static float[]  baseHealths = {500,275,225,275,275,300,750,300,275};
	public static float[]  baseShields = {300,250,500,250,250,250,300,250,250};

	
	public static int coins;
	public static int bestScore;
	/// <summary>
	/// Cleared by UpgradesMenu.Start.
	/// </summary>
	public static bool gotNewUpgrade = false;
	public static int[] selectedBonuses = {-1, -1, -1};
	public static bool showTips;
	public static bool mute = false;

	public static float musicVolume;
	public static float sfxVolume;
	public static bool firstRun;
	public static int playCount;
	public static int alertBoxCount = 0;
	public static int missilesDestroyed;
	public static int bombersDestroyed;
	public static int kamikazesDestroyed;
	public static int nuclearsDestroyed;
	public static int waveReached;

	/// <summary>
	/// Arrays are reallocated, so references held to the old arrays keep the old values. The
	/// defaults repeat the field initializers and must stay in sync with them. mute, sfxVolume and
	/// selectedBonuses are left untouched, and while muted the volume stays off.
	/// </summary>
	public static void ResetData(){
		// Changes memory only, since nothing here writes PlayerPrefs. firstRun, alertBoxCount, the
		// bonus durations, the ammo limits and the cost tables keep their current values.
		coins = 0;
		buildings = new int[] {1,0,2,0,1};
		unlockedUpgrades = new int[] {1,1,1,1,1,1,1,0,0,0,0,0,0,0,0};
		unlockedBuildings = new int[] {1,1,1,0,0,0,0,0,0};
		bestScore = 0;
		gotNewUpgrade = false;
		showTips = true;
		if(!mute) AudioListener.volume = 1.0f;
		musicVolume = 1.0f;
		healthUpgrade = 0;
		shieldUpgrade = 0;
		reloadUpgrade = 0;
		playCount = -1;
		capacityUpgrade = 0;
		counterSpeedUpgrade = 0;
		fireRateUpgrade = 0;
		productionSpeedUpgrade = 0;
		productionOutputUpgrade = 0;
		shieldRegenUpgrade = 0;
		attractorUpgrade = 0;
		aaUpgrade = 0;
		laserUpgrade = 0;
		teslaUpgrade = 0;
		bonusIntervalUpgrade = 0;
		bonusCapacityUpgrade = 0;
		missilesDestroyed = 0;
		bombersDestroyed = 0;
		kamikazesDestroyed = 0;
		nuclearsDestroyed = 0;
		waveReached = 0;
	}
}
