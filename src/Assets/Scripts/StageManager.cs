/*
 * Runs the stage-select lobby. On the app's first Awake, LoadData fills the static ProjectData
 * from saved prefs, seeding defaults for missing keys: currency and reward values go through
 * SecurityPlayerPrefs with the key from Secret, and the rest through plain PlayerPrefs. Start
 * applies the result of the game just left, shows the selected constellation and the currency
 * labels, and sends a constellation summary to the reward manager. Stage, bonus and infinity
 * starts set ProjectData.currentStatus and the previous score, then go through ChangeScene, which
 * loads the scene 0.5 s later. Several private methods are not called in this class and are
 * reached by name, as messages or through Invoke.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

public class StageManager : MonoBehaviour {

	public GameObject popupCollider;
	public GameObject popupDetailStage;
	public GameObject popupNetworkNotReachable;
	public GameObject rewardManager;
	public GameObject transitionManager;
	public GameObject buttonAchievement;
	public UILabel lbCash;
	public UILabel lbGem;
	public UILabel lbFStone;
	public UILabel lbWStone;
	public UILabel lbStar;
	/// <summary>
	/// Indexed by the 1-based constellation number minus one, so constellation 1 is element 0.
	/// Start, CheckGameResult and SelectedConstellation all rely on this.
	/// </summary>
	public StageConsteletion[] constellation = new StageConsteletion[1];
	public int amountFighter = 4;
	public int amountWingman = 4;
	public int[] amountWingmanByLevel = new int[] { 0, 2, 2, 3, 3, 4 };
	public int amountInfinityMode = 3;
	private string nextScene;

	/// <summary>
	/// A language name missing from this list makes IndexOf give -1, which Mathf.Max turns into 0,
	/// the first entry.
	/// </summary>
	private static string[] language = { "English", "Korean", "ChineseSimplified", "ChineseTraditional", "Japanese", "Spanish", "Russian", "Portuguese", "Turkish", "Thai", "Vietnamese" };

	/// <summary>
	/// ProjectData.appStart is static, so LoadData runs once per app session. Coming back to this
	/// scene keeps the in-memory values instead of rereading prefs.
	/// </summary>
	void Awake () {
		if(!ProjectData.appStart){
			ProjectData.appStart = true;
			LoadData();
		}
	}

	/// <summary>
	/// Every SecurityPlayerPrefs call here passes this 16-byte MD5 digest of the same fixed string,
	/// so reads and writes use one key.
	/// </summary>
	byte[] Secret () {
		MD5 md5 = new MD5CryptoServiceProvider();
		return md5.ComputeHash(Encoding.UTF8.GetBytes("PREFS_SECRET_KEY_PLACEHOLDER"));
	}

	/// <summary>
	/// An empty result counts as missing: firstValue is written back so the key exists from then
	/// on, and it is returned. A stored empty string is replaced the same way.
	/// </summary>
	string LoadSecure (string key, string firstValue) {
		string value = SecurityPlayerPrefs.GetString(key, Secret());
		if(value == string.Empty){
			value = firstValue;
			SecurityPlayerPrefs.SetString(key, value, Secret());
		}
		return value;
	}

	void LoadData () {
		// Values are decimal text. Text that is not a number makes Convert throw, which stops
		// LoadData before the rest is read.
		ProjectData.gemSum = Convert.ToInt32(LoadSecure("gemSum", "0"));
		ProjectData.cashSum = Convert.ToInt32(LoadSecure("cashSum", "0"));
		ProjectData.fStoneSum = Convert.ToInt32(LoadSecure("fStoneSum", "0"));
		ProjectData.wStoneSum = Convert.ToInt32(LoadSecure("wStoneSum", "0"));
		ProjectData.starSum = Convert.ToInt32(LoadSecure("starSum", "0"));
		ProjectData.scoreSum = Convert.ToUInt32(LoadSecure("scoreSum", "0"));
		ProjectData.removeEnemies = Convert.ToUInt32(LoadSecure("removeEnemies", "0"));
		ProjectData.highScoreInfinity = Convert.ToUInt32(LoadSecure("highScoreInfinity", "0"));
		ProjectData.noAds = Convert.ToInt32(LoadSecure("noAds", "0"));
		ProjectData.rookiePackage = Convert.ToInt32(LoadSecure("rookiePackage", "0"));
		// These calls only seed the "&"-separated records when missing, and their results are not
		// kept here. The rr loop skips 2, so no rr2 record is seeded.
		for(int i = 0; i < 8; i++){
			LoadSecure("ra" + i.ToString(), "ra&" + i.ToString() + "&0&1");
		}
		foreach(int i in new int[] { 0, 1, 3, 4, 5 }){
			LoadSecure("rr" + i.ToString(), "rr&" + i.ToString() + "&0&0");
		}
		// Times are stored as DateTime.ToBinary text and are seeded only when missing, so an
		// existing value keeps the earlier time.
		LoadSecure("connectTime", DateTime.Now.ToBinary().ToString());
		LoadSecure("connectDay", "1");
		LoadSecure("dateRandomReward", DateTime.Now.ToBinary().ToString());
		LoadSecure("timeRandomReward", DateTime.Now.ToBinary().ToString());
		LoadSecure("countRandomReward", "0");
		LoadSecure("timeMeteorReward", "0");

		// A missing level defaults to 1 for the first fighter and -1 for the others (wingmen: 1
		// and 0) and is written back. With amountFighter 4, a first launch gives {1, -1, -1, -1}.
		ProjectData.fighterLevel = new int[amountFighter];
		for(int i = 0; i < amountFighter; i++){
			ProjectData.fighterLevel[i] = PlayerPrefs.GetInt("fighterLevel" + i.ToString(), i == 0 ? 1 : -1);
			PlayerPrefs.SetInt("fighterLevel" + i.ToString(), ProjectData.fighterLevel[i]);
		}
		ProjectData.wingmanLevel = new int[amountWingman];
		for(int i = 0; i < amountWingman; i++){
			ProjectData.wingmanLevel[i] = PlayerPrefs.GetInt("wingmanLevel" + i.ToString(), i == 0 ? 1 : 0);
			PlayerPrefs.SetInt("wingmanLevel" + i.ToString(), ProjectData.wingmanLevel[i]);
		}
		ProjectData.amountWingmanByLevel = amountWingmanByLevel;
		ProjectData.fighterSelect = PlayerPrefs.GetInt("fighterSelect", 1);
		ProjectData.wingmanSelect = PlayerPrefs.GetInt("wingmanSelect", 1);
		// These are the furthest stage reached, both 1-based, and the lobby opens on that
		// constellation.
		ProjectData.currentConstellation = PlayerPrefs.GetInt("currentConstellation", 1);
		ProjectData.currentStage = PlayerPrefs.GetInt("currentStage", 1);
		ProjectData.selectConstellation = ProjectData.currentConstellation;
		ProjectData.playTimeInfinity = PlayerPrefs.GetInt("playTimeInfinity", 0);
		// The default "." never matches a date, so a first launch gets the full count. Any day
		// other than the saved one also restores amountInfinityMode, and Start writes the count
		// back.
		ProjectData.dateInfinity = PlayerPrefs.GetString("dateInfinity", ".");
		ProjectData.countInfinityMode = PlayerPrefs.GetInt("countInfinityMode", amountInfinityMode);
		if(ProjectData.dateInfinity != DateTime.Now.ToShortDateString()){
			ProjectData.countInfinityMode = amountInfinityMode;
		}
		ProjectData.statusCashMob = ProjectData.intervalCashMob;

		ProjectData.optionSound = PlayerPrefs.GetInt("optionSound", (int)OPTION_ONOFF.ON);
		ProjectData.optionAmbientMusic = PlayerPrefs.GetInt("optionAmbientMusic", (int)OPTION_ONOFF.ON);
		ProjectData.optionBloomLight = PlayerPrefs.GetInt("optionBloomLight", (int)OPTION_ONOFF.ON);
		ProjectData.optionVibration = PlayerPrefs.GetInt("optionVibration", (int)OPTION_ONOFF.ON);
		ProjectData.optionLanguage = PlayerPrefs.GetString("systemLanguage", "English");
		ProjectData.systemLanguageNo = Mathf.Max(0, Array.IndexOf(language, ProjectData.optionLanguage));
	}

	void Start () {
		AdMobManager.instanceAdmobManager.gameManager = gameObject;
		CheckGameResult();
		PlayerPrefs.SetInt("countInfinityMode", ProjectData.countInfinityMode);
		popupCollider.SetActive(false);
		popupDetailStage.SetActive(false);
		buttonAchievement.GetComponent<UIButton>().isEnabled = false;
		for(int i = 0; i < constellation.Length; i++){
			// Only the selected constellation's object stays active; selectConstellation 2
			// activates element 1.
			constellation[i].consteletionObject.SetActive(i == ProjectData.selectConstellation - 1);
		}
		SetProperty();
		rewardManager.SendMessage("SetConstellationReward", ConstellationData());
		SoundManager.instanceSoundManager.SendMessage("SoundPlayOptionCheck", ProjectData.optionSound);
		SoundManager.instanceSoundManager.SendMessage("PlayLobbyAmbientMusic");
		transitionManager.SetActive(true);
		transitionManager.SendMessage("PopupOpen", 0.05f, SendMessageOptions.DontRequireReceiver);
	}

	// back from a game: a first clear opens the next stage, a caught cash mob is rewarded
	void CheckGameResult () {
		// Only a cleared first play (status 1) of exactly the furthest open stage advances
		// progress. For example, constellation 1 with amountStage 10 and currentStage 10 moves to
		// constellation 2, stage 1, if a second constellation exists. On the last constellation,
		// currentStage stays at amountStage + 1.
		if(ProjectData.gameClear && ProjectData.currentStatus == 1 && ProjectData.selectConstellation == ProjectData.currentConstellation && ProjectData.selectStage == ProjectData.currentStage){
			ProjectData.currentStage++;
			if(ProjectData.currentStage > constellation[ProjectData.currentConstellation - 1].amountStage && ProjectData.currentConstellation < constellation.Length){
				ProjectData.currentConstellation++;
				ProjectData.currentStage = 1;
			}
			PlayerPrefs.SetInt("currentConstellation", ProjectData.currentConstellation);
			PlayerPrefs.SetInt("currentStage", ProjectData.currentStage);
		}
		ProjectData.gameClear = false;
		// A value of -1 pays the cash-mob reward. Any negative value then restarts the countdown
		// at intervalCashMob and clears the chosen stage.
		if(ProjectData.statusCashMob == -1){
			rewardManager.SendMessage("RewardCashMob");
		}
		if(ProjectData.statusCashMob < 0){
			ProjectData.statusCashMob = ProjectData.intervalCashMob;
			ProjectData.cashMobStageNo = 0;
		}
		if(ProjectData.statusCashMob == 0 && ProjectData.cashMobStageNo == 0){
			ProjectData.cashMobConstellationNo = ProjectData.currentConstellation;
			// Random.Range with ints excludes the upper bound, so currentStage 3 picks 1, 2 or 3.
			ProjectData.cashMobStageNo = UnityEngine.Random.Range(1, ProjectData.currentStage + 1);
		}
	}

	/// <summary>
	/// Record keys use the selected constellation, not the current one: selectConstellation 2 with
	/// stage 5 gives "STAGE 2-5".
	/// </summary>
	string StageKey (int stageNo) {
		return "STAGE " + ProjectData.selectConstellation.ToString() + "-" + stageNo.ToString();
	}

	StageConsteletion SelectedConstellation () {
		return constellation[ProjectData.selectConstellation - 1];
	}

	/// <summary>
	/// Builds "name&amp;attained&amp;stages&amp;accept", counting stages whose record has a sixth
	/// field other than "0". The rc key uses the zero-based index, so constellation 1 reads rc0;
	/// with nothing stored, accept is "0".
	/// </summary>
	string ConstellationData () {
		StageConsteletion con = SelectedConstellation();
		int attain = 0;
		for(int i = 1; i <= con.amountStage; i++){
			string[] record = PlayerPrefs.GetString(StageKey(i)).Split('&');
			if(record.Length > 5 && record[5] != "0") attain++;
		}
		string accept = SecurityPlayerPrefs.GetString("rc" + (ProjectData.selectConstellation - 1).ToString(), Secret());
		if(accept == string.Empty) accept = "0";
		return con.consteletionObject.name + "&" + attain.ToString() + "&" + con.amountStage.ToString() + "&" + accept;
	}

	public void PopupCollider (bool b) {
		popupCollider.SetActive(b);
	}

	public void SetProperty () {
		// "n0" groups digits by the current culture with no decimals, so 12345 shows as "12,345"
		// in English cultures.
		lbCash.text = ProjectData.cashSum.ToString("n0");
		lbGem.text = ProjectData.gemSum.ToString("n0");
		lbFStone.text = ProjectData.fStoneSum.ToString("n0");
		lbWStone.text = ProjectData.wStoneSum.ToString("n0");
		lbStar.text = ProjectData.starSum.ToString("n0");
	}

	/// <summary>
	/// Only the part of s before the first "&amp;" picks the label: "gem&amp;50" pulses lbGem. An
	/// unknown type, or a label without a TweenScale, plays nothing.
	/// </summary>
	void RefleshAssets (string s) {
		SetProperty();
		RewardTween(s.Split('&')[0]);
	}

	void RewardTween (string type) {
		UILabel label = null;
		switch(type){
			case "cash": label = lbCash; break;
			case "gem": label = lbGem; break;
			case "fStone": label = lbFStone; break;
			case "wStone": label = lbWStone; break;
		}
		if(label && label.GetComponent<TweenScale>()){
			label.GetComponent<TweenScale>().ResetToBeginning();
			label.GetComponent<TweenScale>().PlayForward();
		}
	}

	void ButtonOnAchievement () {
		buttonAchievement.GetComponent<UIButton>().isEnabled = true;
	}

	public void OpenPopupDetailStage (int stageNo) {
		StageConsteletion con = SelectedConstellation();
		// The stage's reward entry has the form "type&amount", and the amount must be an integer.
		string[] reward = con.reward[stageNo - 1].Split('&');
		// The popup is activated before the messages are sent, because SendMessage reaches no
		// receiver on an inactive object.
		popupDetailStage.SetActive(true);
		popupDetailStage.SendMessage("SetStageNo", stageNo);
		popupDetailStage.SendMessage("SetRewardType", reward[0]);
		popupDetailStage.SendMessage("SetRewardAmount", Convert.ToInt32(reward[1]));
		string data = PlayerPrefs.GetString(StageKey(stageNo));
		if(data == string.Empty){
			popupDetailStage.SendMessage("SetStageName", "NO RECORD");
		}else{
			// A stored record needs all seven fields (date, score, three stars, reward status,
			// destroy ratio), or indexing throws.
			string[] record = data.Split('&');
			popupDetailStage.SendMessage("SetStageName", StageKey(stageNo));
			popupDetailStage.SendMessage("SetPlayDate", record[0]);
			popupDetailStage.SendMessage("SetScore", Convert.ToInt32(record[1]));
			popupDetailStage.SendMessage("SetStarA", Convert.ToInt32(record[2]));
			popupDetailStage.SendMessage("SetStarB", Convert.ToInt32(record[3]));
			popupDetailStage.SendMessage("SetStarC", Convert.ToInt32(record[4]));
			popupDetailStage.SendMessage("SetRewardStatus", Convert.ToInt32(record[5]));
			popupDetailStage.SendMessage("SetDestroyRatio", record[6]);
		}
		popupDetailStage.SendMessage("ReplayTween");
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "selectStage");
	}

	public void ClosePopupDetailStage () {
		popupDetailStage.SendMessage("ReverseTween");
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "closeSelectStage");
	}

	/// <summary>
	/// Claims only when the reward status is "1", and marks it "2" before asking for the reward, so
	/// a repeated call stops at the guard.
	/// </summary>
	void GetRewardForStar (int stageNo) {
		string[] record = PlayerPrefs.GetString(StageKey(stageNo)).Split('&');
		if(record.Length < 7 || record[5] != "1"){
			return;
		}
		record[5] = "2";
		PlayerPrefs.SetString(StageKey(stageNo), string.Join("&", record));
		rewardManager.SendMessage("GetRewardForStar", SelectedConstellation().reward[stageNo - 1]);
	}

	public void StartStage (int stageNo) {
		// With currentConstellation 2 and currentStage 3, every stage of constellation 1 opens,
		// constellation 2 opens up to stage 3, and constellation 3 is locked.
		bool locked = stageNo < 1 || stageNo > SelectedConstellation().amountStage || ProjectData.selectConstellation > ProjectData.currentConstellation
			|| (ProjectData.selectConstellation == ProjectData.currentConstellation && stageNo > ProjectData.currentStage);
		if(locked){
			SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "lock");
			return;
		}
		ProjectData.selectStage = stageNo;
		string data = PlayerPrefs.GetString(StageKey(stageNo));
		// No record means a first play (status 1), the only status CheckGameResult advances on. A
		// record gives status 2, with its score and destroy ratio.
		if(data == string.Empty){
			ProjectData.currentStatus = 1;
			ProjectData.beforeScore = 0;
			ProjectData.beforeDestroyRatio = "0.0";
		}else{
			string[] record = data.Split('&');
			ProjectData.currentStatus = 2;
			ProjectData.beforeScore = Convert.ToUInt32(record[1]);
			ProjectData.beforeDestroyRatio = record[6];
		}
		// The first play of stage 1-1 opens the TutorialFirst scene instead of the game.
		if(data == string.Empty && ProjectData.selectConstellation == 1 && stageNo == 1){
			ChangeScene("gameStart", "TutorialFirst");
			return;
		}
		GameStart();
	}

	public void StartBonusStage () {
		ProjectData.currentStatus = 3;
		ProjectData.beforeScore = 0;
		GameStart();
	}

	public void StartInfinityGame () {
		if(ProjectData.countInfinityMode <= 0){
			SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "lock");
			return;
		}
		ProjectData.currentStatus = 4;
		ProjectData.beforeScore = ProjectData.highScoreInfinity;
		GameStart();
	}

	void GameStart () {
		ChangeScene("gameStart", "3_inGame");
	}

	public void GotoMap () {
		ChangeScene("map", "Map");
	}

	public void GotoTutorial () {
		ChangeScene("gameStart", "Tutorial");
	}

	/// <summary>
	/// nextScene is a shared field, so a second call within 0.5 s replaces the target and schedules
	/// another LoadScene.
	/// </summary>
	void ChangeScene (string sound, string scene) {
		SoundManager.instanceSoundManager.SendMessage("UiSoundChangeScene", sound);
		transitionManager.SendMessage("popupClose", 0f, SendMessageOptions.DontRequireReceiver);
		nextScene = scene;
		Invoke("LoadScene", 0.5f);
	}

	void LoadScene () {
		Application.LoadLevel(nextScene);
	}

	void NetworkNotReachable () {
		popupNetworkNotReachable.SetActive(true);
		popupNetworkNotReachable.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
		Invoke("ClosePopupNetwork", 2f);
	}

	void ClosePopupNetwork () {
		popupNetworkNotReachable.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
	}

	public void WatchVideoRewardAd () {
		// Runs only while the reward manager's ad button is enabled. gameManager is set again so
		// the ad manager's messages come back to this object.
		if(!rewardManager.GetComponent<RewardManager>().buttonRandomRewardAd.GetComponent<UIButton>().isEnabled){
			return;
		}
		AdMobManager.instanceAdmobManager.gameManager = gameObject;
		AdMobManager.instanceAdmobManager.ShowRewardBasedVideoAd();
	}

	void CompleteVideoRewarded () {
		RewardManager manager = rewardManager.GetComponent<RewardManager>();
		// Picks an index from 0 to randomRewardAd.Length - 1, because the int Random.Range
		// excludes its upper bound.
		manager.GetRandomRewardAd(UnityEngine.Random.Range(0, manager.randomRewardAd.Length));
		rewardManager.SendMessage("ResetRandomRewardAd");
	}
}
