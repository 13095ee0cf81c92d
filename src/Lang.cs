/// <summary>
/// Holds the game's English interface text as static tables read by position. Parallel arrays share
/// indexes: buildingNames with buildingText, bonusNames with bonusTexts, and upgradeNames with
/// UpgradeTexts, UpgradeTextsCompleted and upgradeTextsLocked. Reordering one table therefore means
/// reordering its partners. Most entries are fixed literals. bonusTexts embeds UserData values at
/// static initialization, while the upgrade descriptions are rebuilt on every call from current
/// UserData levels.
/// </summary>
public class Lang
{
	/// <summary>
	/// These are the nine building names, in the same order as buildingText. Every array here
	/// declares its size, and C# refuses to compile if the number differs from the element count,
	/// so adding an entry means updating the number.
	/// </summary>
	public static string[] buildingNames = new string[9]{"missile launcher", "mine", "shield generator", "missile depot", "missile factory", "aa turret", "attractor tower", "laser tower", "tesla coil"};
	/// <summary>
	/// These are the eleven bonus names, in the order of bonusTexts. For example, index 4 "nuke"
	/// pairs with "Destroys every single enemy!".
	/// </summary>
	public static string[] bonusNames = new string[11]{"repair buildings", "regenerate shield", "ammo refill", "anti-air barrage", "nuke", "slow time", "freeze time", "infinite ammo", "shield boost", "instant missiles", "tesla missiles"};
	
	/// <summary>
	/// The fifteen upgrade names. An index here selects the matching row in UpgradeTexts,
	/// UpgradeTextsCompleted and upgradeTextsLocked.
	/// </summary>
	public static string[] upgradeNames = new string[15]{"hull armor", "shield capacity", "fire rate", "mine speed", "mine output", "missile speed", "shield regen", "ammo capacity", "reload rate", "anti air", "attractor", "laser", "tesla", "bonus capacity", "bonus interval"};
	
	/// <summary>
	/// The 35 medal names. Only the names live here; no description table sits beside them.
	/// </summary>
	public static string[] medalNames = new string[35] {"Bronze Star", "Silver Star", "Gold Star", "Medal of Honor", "Destroyer I", "Destroyer II", "Destroyer III", "Hunter I", "Hunter II", "Hunter III", "Interceptor I", "Interceptor II", "Interceptor III", "Defender I", "Defender II", "Defender III", "Builder", "Endurance", "Resistance", "Spitfire", "Miner", "Agility", "Generator", "Stocker", "Dexterity", "Sentry", "Aggro", "Laser", "AC/DC", "Collector", "Airborne", "Engineer", "Daredevil", "Berserker", "Banker"};
	
	/// <summary>
	/// Each \n inside a string starts a new line when the text is drawn, so line breaks are part of
	/// the data.
	/// </summary>
	public static string[] buildingText = new string[9]{"This is your main defense building.\nIt is used to launch counter missiles.\nIf you place multiple missile launchers, your ammo will be distributed between them.\nYou must have at least one missile launcher to play.",
		"Mines generate coins over time.\nTry to keep them alive as long as possible to maximise your income.",
		"Provides shield for your buildings. Shield regenerate over time. If multiple generators are present, shields will regenerate faster.\nWhen all generators are destroyed, shields will be down indefinitely.",
		"Increases the ammo capacity of your Missile Launchers.\nWhen a Missile Depot is destroyed, base ammo capacity will be reduced and extra ammo will be lost.",
		"Factories increase the ammo generation rate of your Missile Launchers.\nWhen destroyed, ammo generation will slow down.",
		"AA Turret is an automated defense building. It will randomly target enemy missiles and aircrafts and fire on them.\nAA Turret is the only defense building that can target enemy aircrafts.",
		"Attractor Tower has a high chance of being targeted by the enemy.\nIt has more armor and shield capacity than any other building thus can withstand more damage.",
		"Laser Tower is an automated defense building. It will randomly target and destroy enemy missiles.\nLaser Tower will not fire on enemy aircraft.",
		"Tesla Coil... is the Tesla Coil.\nIt will automatically fire a lightning bolt to the closest missile. Any missiles that are close to the target will also be hit by the lightning.\nTesla Tower has a limited range."
	};
	
	/// <summary>
	/// These strings are built once, during Lang's static field initialization. They show the
	/// UserData durations and ammo counts as they were at that moment, and later changes to those
	/// values are not picked up.
	/// </summary>
	public static string[] bonusTexts = new string[11] {"Fully repairs all buildings.",
		"Fully regenerates shields of all buildings.", 
		"Reloads ammo to maximum capacity.", 
		"Fires an anti-air barrage for a short duration.", 
		"Destroys every single enemy!",
		"Slows incoming enemies for "+UserData.bonusSlowDuration.ToString()+" seconds.",
		"Freezes incoming enemies for "+UserData.bonusFreezeDuration.ToString()+" seconds.",
		"Provides infinite ammo for "+UserData.bonusAmmoDuration.ToString()+" seconds.",
		"Boosts shields and makes them invulnerable for "+UserData.bonusImmuneDuration.ToString()+" seconds.",
		"Gives "+UserData.instaShotMaxAmmo.ToString()+" instant-shot missiles.\nInstant-shot missiles will explode instantly wherever you click.\nInstant-shot missiles will not consume your ammo.",
		"Turns next "+UserData.teslaMaxAmmo.ToString()+" of your missiles to tesla missiles.\nTesla missiles strikes nearby missiles with lightning.\nNote that this bonus will not provide any extra ammo."
	};
	
	public static string UpgradeTexts(int _row)
	{
		// The array is rebuilt on every call, so each row reflects the current upgrade level. Most
		// rows show (level+1)*20 percent: level 2 gives 60. Mine output shows (level+1)*2 coins,
		// so level 0 gives +2. Attractor shows (level+6)*10, so level 0 gives 60. Bonus capacity
		// shows level+6, so level 0 gives 6. Bonus interval shows 30-(level+1)*5, so level 0 gives
		// 25 seconds and level 4 gives 5.
		string[] upgradeTexts = new string[15]{
			"Increases the Armor Rating of buildings by "+((UserData.healthUpgrade+1) * 20).ToString()+" percent.", 
			"Increases the Shield Power of buildings by "+((UserData.shieldUpgrade+1) * 20).ToString()+" percent.", 
			"Increases the Fire Rate of Missile Launchers by "+((UserData.fireRateUpgrade+1) * 20).ToString()+" percent.", 
			"Increases the Production Speed of Mines by "+((UserData.productionSpeedUpgrade+1) * 20).ToString()+" percent.", 
			"Increases the Coin Output of Mines by +"+((UserData.productionOutputUpgrade+1) * 2).ToString()+" coins.", 
			"Increases the Speed of Counter Missiles by "+((UserData.counterSpeedUpgrade+1) * 20).ToString()+" percent.", 
			"Increases the Regeneration Rate of Shield Generators by "+((UserData.shieldRegenUpgrade+1) * 20).ToString()+" percent.", 
			"Increases the Ammo Capacity of Missile Launchers and Missile Depots by "+((UserData.capacityUpgrade+1) * 20).ToString()+" percent.", 
			"Increases the Production Speed of Missile Launchers and Missile Factories by "+((UserData.reloadUpgrade+1) * 20).ToString()+" percent.", 
			"Increases the Fire Rate of AA Turrets by "+((UserData.aaUpgrade+1) * 20).ToString()+" percent.", 
			"Increases the Attract Chance of Attractor Towers to "+((UserData.attractorUpgrade+6) * 10).ToString()+" percent.", 
			"Increases the Fire Rate of Laser Towers by "+((UserData.laserUpgrade+1) * 20).ToString()+" percent.", 
			"Increases the Fire Rate of Tesla Coils by "+((UserData.teslaUpgrade+1) * 20).ToString()+" percent.",
			"Increases the Bonus Capacity of the Base to "+(UserData.bonusCapacityUpgrade+6).ToString()+".\nBonus capacity determines how many unused bonus crates can stay on the ground.",
			"Decreases the time between Bonus Drops to "+(30-((UserData.bonusIntervalUpgrade+1)*5)).ToString()+" seconds."
		};
		// A _row outside 0 to 14 throws IndexOutOfRangeException, because the array is indexed
		// directly.
		return upgradeTexts[_row];
	}
	
	public static string UpgradeTextsCompleted(int _row)
	{
		// The figures equal what UpgradeTexts yields when the level term reaches 4, or 5 for mine
		// output. For example, (4+1)*20 = 100 percent, (4+6)*10 = 100, 4+6 = 10 crates, 30-(4+1)*5
		// = 5 seconds, and (5+1)*2 = 12 coins.
		string[] upgradeTexts = new string[15]{
			"Armor rating of buildings is fully increased by 100 percent.", 
			"Shield power of buildings is fully increased by 100 percent.", 
			"Fire rate of Missile Launchers is fully increased by 100 percent.", 
			"Production speed of Mines is fully increased by 100 percent.", 
			"Output of Mines is fully increased to 12 coins.", 
			"Speed of counter missiles is fully increased by 100 percent.", 
			"Regeneration rate of Shield Generators is fully increased by 100 percent.", 
			"Ammo capacity of Missile Launchers and Missile Depots is fully increased by 100 percent.", 
			"Missile production speed of Missile Launchers and Missile Factories is fully increased by 100 percent.", 
			"Fire Rate of AA Turret is fully increased by 100 percent.", 
			"Attract Chance of Attractor Towers is fully increased to 100 percent.\nAll enemy projectiles will target the Attractor Tower.", 
			"Fire Rate of Laser Towers is fully increased by 100 percent", 
			"Fire Rate of Tesla Coils is fully increased by 100 percent",
			"Bonus Capacity of the base is fully increased to 10",
			"Time between Bonus Drops is decreased to 5 seconds."
		};
		// Same indexing as UpgradeTexts: row 4 is mine output, and row 10 is the attractor.
		return upgradeTexts[_row];
	}
	
	/// <summary>
	/// Rows 0 to 6 are empty strings, so the first seven upgrades carry no lock message. Rows 7 to
	/// 14 line up with upgradeNames from "ammo capacity" onward. Row 7 needs the missile depot, and
	/// rows 13 and 14 need every building.
	/// </summary>
	public static string[] upgradeTextsLocked = new string[15]{"","","","","","","",
		"Purchase Missile Depot Building to unlock this upgrade!",
		"Purchase Missile Factory Building to unlock this upgrade!",
		"Purchase AA Turret to unlock this upgrade!",
		"Purchase Attractor Tower to unlock this upgrade!",
		"Purchase Laser Tower to unlock this upgrade!",
		"Purchase Tesla Coil to unlock this upgrade!",
		"Purchase all buildings to unlock this upgrade!",
		"Purchase all buildings to unlock this upgrade!"
	};
	
	/// <summary>
	/// Seventeen standalone hints with no order dependence between them. Several restate rules the
	/// code enforces, such as two counter hits to down a kamikaze.
	/// </summary>
	public static string[] tips = new string[17] {
		"Fire counter missiles by mouse click.\nAim in front of incoming missiles.\nAny missile caught in the blast raidus will be destroyed.",
		"If you hit multiple missiles with a single shot, you will receive 2 coins for each hit missile that is destroyed.",
		"When hit, nuclear missiles will destroy nearby missiles and aircrafts. You will receive 5 coins for each target hit.",
		"AA turret is the only defensive building that can target enemy aircraft.",
		"You can upgrade speed and coin output of mines.\nDo this early in the game to maximise your income.",
		"Kamikaze aircrafts must be hit twice to be destroyed.",
		"Kamikaze aircrafts will ignore shield upon impact.",
		"Nuclear missiles will destroy the building upon impact, regardless of armor or shield power.",
		"When you place multiple missile launchers, their ammo capacity is divided by their count.\nAnd closest one to target will fire.",
		"If you activate freeze time bonus while slow time bonus is active, it will cancel the slow time bonus.",
		"Tesla coil has a limited range. If you place it to egde of your base, it will not target the missiles coming from other edge.",
		"If you loose your missile depot, you will loose all the extra ammo it provided.",
		"You can upgrade shield and armor rating of your buildings to make them last longer.",
		"Bonus crates stay on ground and can be used when needed.\nBut if the limit is reached there won't be any new bonus drop until one of them is used.\nThe default limit is 5 but can be upgraded up to 10.",
		"Missiles will become faster in further waves.",
		"You can upgrade fire rates of defensive buildings.",
		"If you have multiple missile launchers, your ammo capacity will be divided between them.\nAnd if one of them is destroyed, you will loose any ammo it had, but the maximum ammo capacity of remaining launchers will be increased."
	};
	
	/// <summary>
	/// Twelve tutorial entries read in sequence. Most point at an on-screen element ("here",
	/// "these"), so the order has to follow the screens they describe. The last entry is the
	/// closing "Have Fun!".
	/// </summary>
	public static string[] tutorialTexts = new string[12] {
		"These are your COUNTER MISSILE LAUNCHERS.\nYou can fire them by clicking on the screen.",
		"Their AMMO capacities are displayed here.\nNew ammo will generate in time.",
		"This is your SHIELD GENERATOR.\nIt will provide shield for your buildings.\nAll buildings will loose shields, if it is destroyed.",
		"These are your MINES.\nThey will generate coins in time.\nTry to protect them as long as you can.",
		"GREEN bars under the buildings display their HEALTH.",
		"BLUE bars under the buildings display their SHIELD POWER.\nShields regenerate over time.\nIf their power is depleted, they will be down for a short while.",
		"Your SCORE is displayed here",
		"The COINS you collected in this round is displayed here.\nYou can also collect coins by;\ndestroying multiple missiles with one shot\nand destroying enemy aircrafts.",
		"Current number of enemy WAVE is displayed here.\nTime until next wave is displayed by the bar below.",
		"By tapping 'SEND' button you can call the next wave early.\nYou will receive 50 coins by doing so.\n\nUse it at your own risk!",
		"This is a survival game.\nTry to surive as long as possible.\nYour buildings will be destroyed eventually.\nCollect more coins and upgrade your buildings to last longer.",
		"Have Fun!"
	};
	
	/// <summary>
	/// Six base-editor tutorial entries in sequence. The final one tells the player to tap DONE, so
	/// it must stay last.
	/// </summary>
	public static string[] baseTutorialTexts = new string[6] {
		"This the BASE EDITOR screen.\nBy tapping the buttons below, you can\nchange your buildings and unlock new buildings.",
		"You can access Upgrades Menu by tapping this button.",
		"You can buy up to 3 bonuses.\nThey will be paradropped at the start of the game.\nYou can use them whenever you want.",
		"Your total number of coins is displayed here.\nYou can use them to unlock buildings, buy upgrades and bonuses.",
		"The highest points that you scored during the game is displayed here.",
		"Obviously this button starts the game.\n\nTap the 'DONE' button below to close the tutorial"
	};
	
	
	public static string introText = "";
}
