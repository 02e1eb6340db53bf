/*
 * Holds the game's shared data. Small serializable classes let settings such as wingman bullets,
 * weapons, enemy spawn intervals, upgrade costs and stage rewards be kept as inspector-editable
 * entries. The static ProjectData class works as process-wide state that the managers read and
 * write directly. Static fields keep their values across scene loads for the whole run, so the
 * initial values here are only start-up defaults and the last writer wins. PurchaseManager, for
 * example, reads systemLanguageNo, noAds, rookiePackage and buttonClick from it and adds purchases
 * into cashSum, gemSum, wStoneSum and fStoneSum.
 */
using UnityEngine;

[System.Serializable]
public class wingman{
	public GameObject wingmanObject;
	public float intervalBullet;
	public int amountBullet;
	public GameObject bulletObject;
	public int soundNo;
}

[System.Serializable]
public class weaponUnited{
	public GameObject weaponObject;
	public GameObject markObject;
	public float interval = 1.0f;
	public int soundNo;
}

[System.Serializable]
public class enemyInfo{
	public GameObject enemyObject;
	public float interval = 1.0f;
}

[System.Serializable]
public class StatusFighter{
	public int level;
	public int defensive;
}

[System.Serializable]
public class StatusWingman{
	public int level;
	public int bulletPower;
}

[System.Serializable]
public class ContentStatus{
	public string title = string.Empty;
	/// <summary>
	/// Both cost arrays start as five zeros; a value serialised on an object replaces them, so
	/// their length at run time can differ.
	/// </summary>
	public int[] costGem = new int[5];
	public int[] costStone = new int[5];
	public int unlockStar;
	public int purchaseCost;
}

[System.Serializable]
public class ContentStatusShield{
	/// <summary>
	/// Same idea as ContentStatus but with ten cost slots per array.
	/// </summary>
	public int[] costGem = new int[10];
	public int[] costStone = new int[10];
}

[System.Serializable]
public class StageConsteletion{
	public int amountStage;
	public GameObject consteletionObject;
	public Texture backgroundImage;
	public string[] reward;
}

[System.Serializable]
public class RewardSimple{
	public string rewardType = string.Empty;
	public int reward;
}

[System.Serializable]
public class RewardData{
	public string name = string.Empty;
	public string description = string.Empty;
	public int goalScore;
	public string rewardType = string.Empty;
	public int reward;
}

[System.Serializable]
public class LanguageType{
	public string size;
	public int index;
}

public static class ProjectData{

	public static bool debugMode = false;
	public static int connectApp = 0;
	public static bool appStart = false;

	public static string userName = "new_user";

	//start up variable
	public static uint countPlayGame = 0;
	/// <summary>
	/// Unsigned totals cannot go below zero; in C#'s default unchecked arithmetic, adding past
	/// 4,294,967,295 wraps to a small number.
	/// </summary>
	public static uint scoreSum = 0;
	/// <summary>
	/// Signed balances; PurchaseManager.SaveAssets adds positive or negative amounts here and then
	/// saves the new total.
	/// </summary>
	public static int cashSum = 0;
	public static int gemSum = 0;
	public static int starSum = 0;
	public static int fStoneSum = 0;
	public static int wStoneSum = 0;
	public static uint highScoreInfinity = 0;
	/// <summary>
	/// These arrays have no initialiser, so they are null until some code assigns them, and
	/// indexing them before then throws NullReferenceException.
	/// </summary>
	public static int[] wingmanLevel;	//wingman level
	public static int[] wingmanBulletPower;
	public static int[] amountWingmanByLevel;	//level by wingman amount
	public static int[] fighterLevel; //fighter level
	public static int[] fighterDefensive; //fighter live defensive
	public static float ratioEnemyHpWithStage;
	public static float addPowerRatioWingman;
	public static float addPowerRatioFighter;
	public static int countInfinityMode = 0;

	//current game play variable
	public static int currentConstellation = 1;
	/// <summary>
	/// The current and selected constellation and stage both start at 1.
	/// </summary>
	public static int currentStage = 1;
	public static int selectConstellation = 1;
	public static int selectStage = 1;
	public static int wingmanSelect = 1;
	public static int fighterSelect = 1;
	public static int _fighterLife = 3;
	public static int _fighterDefensive = 0;
	public static uint beforeScore = 0;
	public static float playTime = 0;
	public static int playTimeInfinity = 0;
	public static bool newRecordInfinity = false;
	public static bool gameClear = false;
	public static bool createWingmanItem = false;
	public static int currentStatus = 0;
	public static int statusCashMob = 0;
	public static int cashMobConstellationNo = 0;
	public static int cashMobStageNo = 0;
	public static string beforeDestroyRatio = string.Empty;
	public static string dateInfinity = ".";
	public static int intervalCashMob = 50;
	public static int rewardSuperFighter = 0;
	public static int rewardWingmanUpgrade = 0;
	public static int rewardEnemyDestroyer = 0;
	public static int reinforceFighter = 0;
	public static int reinforceWingman = 0;
	public static uint removeEnemies = 0;
	public static int HelpType = 1;
	public static int countGetGem = 0;
	public static int countBomb = 0;
	public static int destroiedEnemy = 0;
	public static int destoriedBoss = 0;
	public static int destoriedFighter = 0;
	public static int countGetItem = 0;
	/// <summary>
	/// PurchaseManager checks this flag before opening any shop popup; while it is false, its open
	/// handlers return at once.
	/// </summary>
	public static bool buttonClick = true;

	/// <summary>
	/// Starts at 0, while admobRandom starts at 3.
	/// </summary>
	public static int admobRespawn = 0;
	public static int admobRandom = 3;
	public static bool rewardAd = false;
	public static bool rewardAdGameStart = false;

	//option
	public static int optionSound = (int)OPTION_ONOFF.ON;
	/// <summary>
	/// Options are stored as the int value of OPTION_ONOFF, so checks compare against that enum
	/// cast to int.
	/// </summary>
	public static int optionAmbientMusic = (int)OPTION_ONOFF.ON;
	public static int optionBloomLight = (int)OPTION_ONOFF.ON;
	public static int optionVibration = (int)OPTION_ONOFF.ON;
	public static string optionLanguage = "English";

	//purchase item
	public static int noAds = 0;
	/// <summary>
	/// Like noAds, 0 means not bought; PurchaseManager sets it to 1 after the purchase, saves it,
	/// and stops listing the product while it is 1.
	/// </summary>
	public static int rookiePackage = 0;

	//language
	public static int systemLanguageNo = 0;

	//tutorial
	public static int tutorialNo = 4;

}
