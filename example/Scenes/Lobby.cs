// The 2_Lobby scene: what its scripts look up.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds one goal whose description is the name plus the goal, e.g. R("Use Bomb", 5, "gem",
	/// 50) describes itself as "Use Bomb 5".
	/// </summary>
	static RewardData R (string name, int goal, string type, int reward)
	{
		return new RewardData { name = name, description = name + " " + goal, goalScore = goal, rewardType = type, reward = reward };
	}

	/// <summary>
	/// Reads its numbers as goal, reward pairs: Goals("Star Acquire", "gem", 3, 100, 9, 300, 15,
	/// 500) gives goals 3, 9 and 15 paying 100, 300 and 500; an odd count drops the last number,
	/// since the length is halved by integer division.
	/// </summary>
	static RewardData[] Goals (string name, string type, params int[] goalAndReward)
	{
		RewardData[] data = new RewardData[goalAndReward.Length / 2];
		for (int i = 0; i < data.Length; i++) data[i] = R(name, goalAndReward[i * 2], type, goalAndReward[i * 2 + 1]);
		return data;
	}

	static RewardSimple S (string type, int reward) { return new RewardSimple { rewardType = type, reward = reward }; }

	/// <summary>
	/// Objects that others are wired to, the popup collider, transition manager and language
	/// object, are made before StageManager and the managers that reference them.
	/// </summary>
	static void Lobby ()
	{
		SoundManagerObject();
		AdMobObject();
		GameObject root = Obj("UI Root");
		GameObject transition = TransitionObject(root);
		GameObject cam = Obj("MainCamera");
		// The standard MainCamera tag, so Camera.main-style lookups find this camera.
		cam.tag = "MainCamera";
		cam.AddComponent<CameraPovForScreenRatio>().mainCamera = cam.AddComponent<Camera>();
		GameObject language = Obj("LanguageManager");
		GameObject collider = Obj("PopupCollider", root);

		GameObject stageObject = Obj("StageManager");
		stageObject.tag = "GameController";
		StageManager stage = stageObject.AddComponent<StageManager>();
		stage.popupCollider = collider;
		stage.transitionManager = transition;
		GameObject assets = Obj("Assets", root);
		stage.lbCash = Label(assets, "lbCash");
		stage.lbGem = Label(assets, "lbGem");
		stage.lbFStone = Label(assets, "lbFStone");
		stage.lbWStone = Label(assets, "lbWStone");
		stage.lbStar = Label(assets, "lbStar");
		// Only the four currency labels, not lbStar, get a scale tween starting at 1.3 times size,
		// with no finish message.
		foreach (UILabel l in new[] { stage.lbCash, stage.lbGem, stage.lbFStone, stage.lbWStone }) Tween<TweenScale>(l.gameObject, 0.3f).from = Vector3.one * 1.3f;
		stage.buttonAchievement = Button(root, "ButtonAchievement").gameObject;
		stage.popupNetworkNotReachable = Popup("PopupNetworkNotReachable", root);
		// Starts inactive, unlike PopupDetailStage, PopupReward, PopupTimeReward and
		// PopupGetReward, which are left active.
		stage.popupNetworkNotReachable.SetActive(false);
		GameObject aries = Obj("Con_Aries", root);
		// Five buttons stage1 to stage5, 100 apart in x; amountStage 5 and the five reward strings
		// match that count, each written type&amount such as "gem&300".
		for (int i = 1; i <= 5; i++) Button(aries, "stage" + i, i * 100);
		stage.constellation = new StageConsteletion[] {
			new StageConsteletion { amountStage = 5, consteletionObject = aries, reward = new[] { "gem&300", "cash&20", "fStone&5", "wStone&5", "gem&1000" } }
		};

		// Built by hand instead of with Popup: it gets a position tween rising from 300 below as
		// well as the scale tween, and its CompleteTween message reaches PopupDetailStage rather
		// than a PopupTween.
		GameObject detail = Obj("PopupDetailStage", root);
		stage.popupDetailStage = detail;
		PopupDetailStage popup = detail.AddComponent<PopupDetailStage>();
		Tween<TweenPosition>(detail, 0.2f).from = new Vector3(0, -300, 0);
		Tween<TweenScale>(detail, 0.2f, "CompleteTween").from = Vector3.zero;
		popup.stageManager = stageObject;
		popup.popupCollider = collider;
		popup.effectGetReward = Host.Prefab("effectGetReward");
		popup.lbStageName = Label(detail, "lbStageName", "NO RECORD");
		popup.lbPlayDate = Label(detail, "lbPlayDate", " ");
		popup.lbScore = Label(detail, "lbScore", "0");
		popup.destroyRatio = Label(detail, "destroyRatio").gameObject;
		popup.rank1 = Sprite(detail, "rank1");
		popup.rank2 = Sprite(detail, "rank2");
		popup.rank3 = Sprite(detail, "rank3");
		popup.firstColor = Color.grey;
		popup.rewardFailedColor = Color.grey;
		Children(detail, false, "gem", "fStone", "wStone", "cash");
		Label(detail, "amountReward");
		Button(detail, "buttonGetReward").gameObject.SetActive(false);
		Sprite(detail, "panelBg");
		Obj("panelFrame", detail).AddComponent<UITexture>();

		// Built after StageManager exists because RewardManagerObject writes stage.rewardManager.
		RewardManagerObject(root, stageObject, language, stage);
		PurchaseManagerObject(root, stageObject, language);
		SetupOptionsObject(root);
		Obj("FighterPanel", root).AddComponent<FighterPanel>();
		Obj("WingmanPanel", root).AddComponent<WingmanPanel>();
	}

	/// <summary>
	/// Links RewardManager and StageManager both ways, through stage.rewardManager and
	/// r.stageManager, then fills the reward popups and goal tables.
	/// </summary>
	static void RewardManagerObject (GameObject root, GameObject stageObject, GameObject language, StageManager stage)
	{
		GameObject g = Obj("RewardManager");
		RewardManager r = g.AddComponent<RewardManager>();
		stage.rewardManager = g;
		r.stageManager = stageObject;
		r.languageManager = language;
		r.gpgManager = Obj("GPGManager");
		r.rGemAcquire = R("Gem Acquire", 100, "gem", 50);
		r.rUseBomb = R("Use Bomb", 5, "gem", 50);
		r.rBossShooter = R("Boss Shooter", 3, "cash", 10);
		r.rHonorableDeath = R("Honorable Death", 5, "gem", 30);
		r.rItemCollector = R("Item Collector", 20, "gem", 50);
		r.cashMob = R("Cash Mob", 1, "cash", 30);
		r.popupReward = Popup("PopupReward", root);
		Label(r.popupReward, "lbAttainAmount");
		r.panelGroup = Obj("PanelGroup", r.popupReward);
		// The panel template needs the children RewardPanel.DisplayData finds by transform.Find:
		// LabelName, LabelDescription, LabelProgress, LabelAttain, LabelReward and
		// ButtonGetReward; a missing one makes Find return null and DisplayData throw.
		GameObject panel = Host.Prefab("RewardPanel");
		panel.AddComponent<RewardPanel>();
		Sprite(panel, "ButtonSelect").color = new Color(0.4f, 0.4f, 0.6f, 1);
		foreach (string n in new[] { "LabelName", "LabelDescription", "LabelProgress", "LabelAttain", "LabelReward" }) Label(panel, n);
		Button(panel, "ButtonGetReward");
		r.rewardPanelItem = panel;

		r.popupTimeReward = Popup("PopupTimeReward", root);
		GameObject count = Obj("countTimeRewardPopup", r.popupTimeReward);
		count.AddComponent<UILabel>();
		Sprite(count, "glow");
		Slider(count, "SliderProgress");
		// Seven daily rewards alternate gem on even indices and cash on odd, paying (i + 1) * 100:
		// Day 1 gives 100 gem, Day 2 200 cash, Day 7 700 gem; their slots sit 120 apart in x.
		r.timeReward = new RewardData[7];
		for (int i = 0; i < 7; i++) {
			r.timeReward[i] = R("Day " + (i + 1), 0, i % 2 == 0 ? "gem" : "cash", (i + 1) * 100);
			GameObject day = Sprite(r.popupTimeReward, "RewardData" + (i + 1)).gameObject;
			day.transform.localPosition = new Vector3(i * 120, 0, 0);
			Label(day, "name");
			Label(day, "rewardAmount");
			Children(day, false, "gift", "gem", "cash", "fStone", "wStone");
		}
		r.effectHaveReward = Obj("effectHaveReward", root);
		r.effectGetReward = Host.Prefab("effectGetReward");
		r.repeatRewardPanelColor = new Color(0.6f, 0.4f, 0.4f, 1);
		r.perfectGame = Button(root, "PerfectGame").gameObject;
		Obj("EffectReward", r.perfectGame);
		Obj("LabelPerfect", r.perfectGame);
		Slider(r.perfectGame, "SliderProgress");
		Label(r.perfectGame, "LabelProgress");
		r.popupPerfectGame = Popup("PopupPerfectGame", root);
		r.popupPerfectGame.SetActive(false);
		Button(r.popupPerfectGame, "ButtonGetReward");
		Children(r.popupPerfectGame, false, "gem", "fStone", "wStone", "cash");
		Slider(r.popupPerfectGame, "SliderProgress");
		Obj("LabelPerfect", r.popupPerfectGame);
		foreach (string n in new[] { "LabelProgress", "LabelTitle", "LabelReward" }) Label(r.popupPerfectGame, n);
		r.buttonRandomRewardAd = Button(root, "ButtonRandomRewardAd").gameObject;
		Obj("rewardOn", r.buttonRandomRewardAd);
		r.countdownRandomRewardAd = Label(root, "CountdownRandomRewardAd");
		r.popupGetReward = Popup("PopupGetReward", root);
		Children(r.popupGetReward, false, "gem", "cash", "fStone", "wStone");
		Label(r.popupGetReward, "amountReward");
		r.countTimeReward = Label(root, "CountTimeReward");
		r.todayColor = Color.white;
		r.passedColor = Color.grey;
		r.getColor = new Color(1, 0.9f, 0.4f, 1);
		r.tempLog = Label(root, "TempLog");
		// Every table has three tiers; enemyDestroyer, for instance, pays 10, 30 and 50 cash at
		// goals 100, 500 and 2000.
		r.starAcquire = Goals("Star Acquire", "gem", 3, 100, 9, 300, 15, 500);
		r.wingmanCollector = Goals("Wingman Collector", "wStone", 2, 10, 3, 20, 4, 30);
		r.fighterCollector = Goals("Fighter Collector", "fStone", 2, 10, 3, 20, 4, 30);
		r.superFighter = Goals("Super Fighter", "gem", 1, 100, 5, 300, 10, 500);
		r.wingmanUpgrade = Goals("Wingman Upgrade", "gem", 1, 100, 5, 300, 10, 500);
		r.enemyDestroyer = Goals("Enemy Destroyer", "cash", 100, 10, 500, 30, 2000, 50);
		r.infinityHighScore = Goals("Infinity High Score", "cash", 1000, 10, 10000, 30, 50000, 50);
		r.highScore = Goals("High Score", "gem", 5000, 100, 50000, 300, 200000, 500);
		r.universeConqueror = new[] { S("cash", 100) };
		r.randomRewardAd = new[] { S("gem", 100), S("cash", 10), S("fStone", 2), S("wStone", 2) };
	}

	/// <summary>
	/// The three tabs sit at x -200, 0 and 200 inside the purchase popup, which starts inactive.
	/// </summary>
	static void PurchaseManagerObject (GameObject root, GameObject stageObject, GameObject language)
	{
		GameObject g = Obj("PurchaseManager");
		PurchaseManager p = g.AddComponent<PurchaseManager>();
		p.mainManager = stageObject;
		p.languageManager = language;
		p.popupPurchase = Popup("PopupPurchase", root);
		Obj("SelectionTab", p.popupPurchase);
		p.tabCash = Obj("TabCash", p.popupPurchase, -200);
		p.tabGem = Obj("TabGem", p.popupPurchase, 0);
		p.tabItem = Obj("TabItem", p.popupPurchase, 200);
		p.panelGroup = Obj("PanelGroup", p.popupPurchase);
		p.panelColorCoin = new Color(1, 0.9f, 0.5f, 1);
		p.panelColorGem = new Color(0.5f, 0.9f, 1, 1);
		p.popupPurchase.SetActive(false);
		p.effectLackCoin = Hidden("effectLackCoin", root);
		// Both templates come from PurchasePanelPrefab and share its tag, height and purchase
		// button; the plain one adds a currency icon row under LabelAmount, the unique one its own
		// icons and a hidden description.
		p.itemPurchase = PurchasePanelPrefab("PurchasePanel");
		Label(p.itemPurchase, "LabelDisplayAmount");
		Children(Label(p.itemPurchase, "LabelAmount").gameObject, false, "cash", "gem", "wStone", "fStone");
		p.itemPurchaseUnique = PurchasePanelPrefab("PurchasePanelUnique");
		Children(p.itemPurchaseUnique, false, "noAds1", "rookiePackage1");
		Label(p.itemPurchaseUnique, "LabelDescription", "No more banner and interstitial ads").gameObject.SetActive(false);
		// A separate root object holding a reference back to PurchaseManager's object.
		GameObject iap = Obj("IAPManager");
		iap.AddComponent<IAPManager>().purchaseManager = g;
	}

	/// <summary>
	/// Tags the template Respawn, sets its sprite height to 140 and hides iconCoin at start.
	/// </summary>
	static GameObject PurchasePanelPrefab (string name)
	{
		GameObject panel = Host.Prefab(name);
		panel.tag = "Respawn";
		panel.AddComponent<UISprite>().height = 140;
		panel.AddComponent<PurchasePanel>();
		Label(panel, "LabelItemName");
		GameObject button = Button(panel, "ButtonPurchase").gameObject;
		Label(button, "LabelPrice");
		Label(button, "LabelCurrencyUnit", "$");
		Sprite(button, "iconCoin", false);
		return panel;
	}

	static void SetupOptionsObject (GameObject root)
	{
		GameObject g = Obj("SetupOptions");
		SetupOptions s = g.AddComponent<SetupOptions>();
		s.popupSetup = Popup("PopupSetup", root);
		s.buttonSoundOn = Button(s.popupSetup, "ButtonSoundOn").gameObject;
		s.buttonMusicOn = Button(s.popupSetup, "ButtonMusicOn").gameObject;
		s.buttonBloomOn = Button(s.popupSetup, "ButtonBloomOn").gameObject;
		s.buttonViblationOn = Button(s.popupSetup, "ButtonViblationOn").gameObject;
		s.languageSelection = Obj("LanguageSelection", s.popupSetup);
		s.languageButton = new Transform[12];
		// Twelve buttons in a grid of four columns 150 apart and three rows 80 apart downward;
		// index 5 sits at (150, -80).
		for (int i = 0; i < 12; i++) s.languageButton[i] = Button(s.popupSetup, "ButtonLanguage" + i, (i % 4) * 150, (i / 4) * -80).transform;
		s.popupSetup.SetActive(false);
		s.addressMarket = "market://details?id=spacewingman";
		s.addressReview = "market://details?id=spacewingman&review";
		s.addressSocial = "https://www.facebook.com/spacewingman";
	}
}
