/*
 * Drives the lobby scene as a player would: it calls scene objects by name through Play.Do, then
 * checks on-screen labels, plain and encrypted PlayerPrefs, and the static ProjectData fields.
 * Tests that change saved values call Reload, so the lobby's startup reads them again. Encrypted
 * values are written with SetSecure and read with Play.Secure, and both use Play.Secret as the
 * key. The tests cover stage detail, reward panels, daily and ad rewards, constellation and meteor
 * rewards, the shop, options, sound and the hangar panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
	/// <summary>
	/// Loads the lobby scene again so its startup code reads the values a test has just changed;
	/// the three-second wait lets that startup finish before any assertion runs.
	/// </summary>
	static void Reload ()
	{
		Application.LoadLevel("2_Lobby");
		Play.Do("wait 3");
	}

	/// <summary>
	/// Writes an encrypted PlayerPrefs value with the same key that Play.Secure decrypts with, so
	/// the game and the test see the same value.
	/// </summary>
	static void SetSecure (string key, string value) { SecurityPlayerPrefs.SetString(key, value, Play.Secret); }

	/// <summary>
	/// Gives the moment span before now as DateTime.ToBinary text, which the daily-reward test
	/// reads back with DateTime.FromBinary; for example, Ago(TimeSpan.FromHours(25)) is a visit one
	/// day and one hour back.
	/// </summary>
	static string Ago (TimeSpan span) { return DateTime.Now.Subtract(span).ToBinary().ToString(); }

	/// <summary>
	/// Returns every child of the RewardManager panel group in hierarchy order, so index 0 is the
	/// first panel; Transform.GetChild counts inactive children too.
	/// </summary>
	static GameObject[] Panels ()
	{
		Transform group = GameObject.Find("RewardManager").GetComponent<RewardManager>().panelGroup.transform;
		return Enumerable.Range(0, group.childCount).Select(i => group.GetChild(i).gameObject).ToArray();
	}

	[Fact]
	public void StageDetailShowsNoRecordThenTheRecordAndGivesAPerfectStageRewardOnce ()
	{
		Game.Start();
		Play.Do("call StageManager OpenPopupDetailStage 1");
		Assert.Equal("NO RECORD", Play.Text("UI Root/PopupDetailStage/lbStageName"));
		Assert.False(Play.Active("buttonGetReward"));
		Play.Do("call StageManager ClosePopupDetailStage", "wait 0.5");
		Assert.False(Play.Active("PopupDetailStage"));

		// A stage record is an ampersand-separated string: the popup shows the first field as the
		// date, the second as the score with a thousands separator (1200 as 1,200) and the last as
		// the ratio with a percent sign (90.6 as 90.6%).
		PlayerPrefs.SetString("STAGE 1-1", "12/10/2026&1200&1&0&1&1&90.6");
		Play.Do("call StageManager OpenPopupDetailStage 1", "wait 0.5");
		Assert.Equal("STAGE 1-1", Play.Text("UI Root/PopupDetailStage/lbStageName"));
		Assert.Equal("12/10/2026", Play.Text("UI Root/PopupDetailStage/lbPlayDate"));
		Assert.Equal("1,200", Play.Text("UI Root/PopupDetailStage/lbScore"));
		Assert.Equal("90.6%", Play.Text("UI Root/PopupDetailStage/destroyRatio"));
		// The first rank sprite is white and the second is not, so this record lights only rank 1.
		Assert.Equal(Color.white, GameObject.Find("rank1").GetComponent<UISprite>().color);
		Assert.NotEqual(Color.white, GameObject.Find("rank2").GetComponent<UISprite>().color);
		Assert.True(Play.Active("buttonGetReward"));

		// With field 5 of the record at 1 the button is shown; claiming adds 300 gems to the
		// encrypted gemSum and sets that field to 2, after which the popup hides the button.
		Play.Do("call PopupDetailStage GetReward", "wait 1");
		Assert.Equal("300", Play.Secure("gemSum"));
		Assert.Equal("2", PlayerPrefs.GetString("STAGE 1-1").Split('&')[5]);
		Play.Do("call StageManager OpenPopupDetailStage 1", "wait 0.5");
		Assert.False(Play.Active("buttonGetReward"));
		// GetReward is called again past the hidden button, and the total must stay at 300, so the
		// reward is paid once.
		Play.Do("call PopupDetailStage GetReward", "wait 1");
		Assert.Equal(300, ProjectData.gemSum);
		// Play.Errors returns every log entry whose type is not LogType.Log, so any logged
		// warning, error or exception fails the test.
		Assert.Empty(Play.Errors());
	}

	[Fact]
	public void RewardPanelsCountAndAClaimAddsTheRewardAndLowersTheCount ()
	{
		Game.Start();
		// statusCashMob is set to -1 here and must come back as intervalCashMob after the reload,
		// with cashSum at 30.
		ProjectData.starSum = 3;
		ProjectData.countGetGem = 250;
		ProjectData.statusCashMob = -1;
		Reload();
		Assert.Equal(30, ProjectData.cashSum);
		Assert.Equal(ProjectData.intervalCashMob, ProjectData.statusCashMob);
		Play.Do("call RewardManager PopupOpenReward", "wait 0.5");
		Assert.Equal("3", Play.Text("UI Root/PopupReward/lbAttainAmount"));
		// The reward popup builds 13 panels, and the encrypted rr0 starts as rr&0&2&50.
		Assert.Equal(13, Panels().Length);
		Assert.Equal("rr&0&2&50", Play.Secure("rr0"));

		// Claiming the first clone adds 100 gems, turns ra0 into ra&0&1&2, lowers the attain count
		// from 3 to 2 and updates the gem label in the asset bar.
		Play.Do("call RewardPanel(Clone) GetReward", "wait 0.5");
		Assert.Equal("100", Play.Secure("gemSum"));
		Assert.Equal("ra&0&1&2", Play.Secure("ra0"));
		Assert.Equal("2", Play.Text("UI Root/PopupReward/lbAttainAmount"));
		Assert.Equal("100", Play.Text("UI Root/Assets/lbGem"));
		// A second claim on the same panel must leave the total at 100.
		Play.Do("call RewardPanel(Clone) GetReward", "wait 0.5");
		Assert.Equal(100, ProjectData.gemSum);

		// Claiming the clone named #9 lowers rr0's third field from 2 to 1 and adds that entry's
		// last field, 50, taking gems from 100 to 150.
		Play.Do("call RewardPanel(Clone)#9 GetReward");
		Assert.Equal("rr&0&1&50", Play.Secure("rr0"));
		Assert.Equal(150, ProjectData.gemSum);
		Assert.Empty(Play.Errors());
	}

	[Fact]
	public void AccumulateGoalsStepUpOneClaimAtATime ()
	{
		Game.Start();
		// With starSum at 15 the first panel shows 3 attained.
		ProjectData.starSum = 15;
		Reload();
		Play.Do("call RewardManager PopupOpenReward", "wait 0.5");
		GameObject stars = Panels()[0];
		Assert.Equal("3", stars.transform.Find("LabelAttain").GetComponent<UILabel>().text);
		// Four GetReward messages go straight to the panel, but ra0 ends as ra&0&3&3 and the gems
		// as 100 + 300 + 500. That is three stepped rewards, so the fourth claim adds nothing.
		for (int i = 0; i < 4; i++) stars.SendMessage("GetReward");
		Assert.Equal("ra&0&3&3", Play.Secure("ra0"));
		Play.Do("wait 1");
		Assert.Equal(100 + 300 + 500, ProjectData.gemSum);
		Reload();
		Play.Do("call RewardManager PopupOpenReward", "wait 0.5");
		// After the reload the panels are built again from the saved state, and the first one is
		// then titled Wingman Collector.
		Assert.Equal("Wingman Collector", Panels()[0].transform.Find("LabelName").GetComponent<UILabel>().text);
	}

	[Fact]
	public void DailyRewardComesOnTheNextDayAndStartsOverAfterAMissedDay ()
	{
		Game.Start();
		// A last connect 25 hours back counts as the next day: connectDay goes to 2 and 100 gems
		// are paid.
		SetSecure("connectTime", Ago(TimeSpan.FromHours(25)));
		Reload();
		Play.Do("wait 2");
		Assert.Equal("2", Play.Secure("connectDay"));
		Assert.Equal(100, ProjectData.gemSum);

		// A gap of 3.5 days resets connectDay to 1 and rewrites connectTime to within a minute of
		// now, but pays no more gems, so the total stays at 100.
		SetSecure("connectTime", Ago(TimeSpan.FromDays(3.5)));
		Reload();
		Assert.Equal("1", Play.Secure("connectDay"));
		Assert.True(DateTime.Now.Subtract(DateTime.FromBinary(Convert.ToInt64(Play.Secure("connectTime")))).TotalMinutes < 1);
		Assert.Equal(100, ProjectData.gemSum);
	}

	[Fact]
	public void RandomRewardAdWaitsTwentyMinutesAndTwentyTimesADay ()
	{
		Game.Start();
		// On a first run the twenty-minute countdown has just begun, so watching now leaves
		// countRandomReward at 0.
		Play.Do("call StageManager WatchVideoRewardAd", "wait 1");
		Assert.Equal("0", Play.Secure("countRandomReward"));

		// The day stamp goes one hour back and the last ad 21 minutes back, past the twenty-minute
		// wait. The button is enabled, and one watch gives some currency, counts 1, disables the
		// button and restarts the countdown near 19:5x.
		SetSecure("dateRandomReward", Ago(TimeSpan.FromHours(1)));
		SetSecure("timeRandomReward", Ago(TimeSpan.FromMinutes(21)));
		Reload();
		Assert.True(GameObject.Find("ButtonRandomRewardAd").GetComponent<UIButton>().isEnabled);
		Play.Do("call StageManager WatchVideoRewardAd", "wait 1");
		Assert.Equal("1", Play.Secure("countRandomReward"));
		Assert.True(ProjectData.gemSum + ProjectData.cashSum + ProjectData.fStoneSum + ProjectData.wStoneSum > 0);
		Assert.False(GameObject.Find("ButtonRandomRewardAd").GetComponent<UIButton>().isEnabled);
		Assert.StartsWith("19:5", Play.Text("UI Root/CountdownRandomRewardAd"));

		// With 20 ads already counted, the button stays disabled even though the twenty-minute
		// wait has passed.
		SetSecure("countRandomReward", "20");
		SetSecure("timeRandomReward", Ago(TimeSpan.FromMinutes(21)));
		Reload();
		Assert.False(GameObject.Find("ButtonRandomRewardAd").GetComponent<UIButton>().isEnabled);

		// A day stamp three days back resets the count to 0, and the countdown starts again
		// although the last ad was 21 minutes ago.
		SetSecure("dateRandomReward", Ago(TimeSpan.FromDays(3)));
		Reload();
		Assert.Equal("0", Play.Secure("countRandomReward"));
		Assert.StartsWith("19:5", Play.Text("UI Root/CountdownRandomRewardAd"));
	}

	[Fact]
	public void PerfectConstellationIsRewardedOnceAndTheMeteorRewardWaits ()
	{
		Game.Start();
		// Writes records for stages 1-1 to 1-5, each with ratio 100.0; only stage 1 has field 5 at
		// 2, and the progress label reads 5/5.
		for (int i = 1; i <= 5; i++) PlayerPrefs.SetString("STAGE 1-" + i, "12/10/2026&1000&1&1&1&" + (i == 1 ? "2" : "1") + "&100.0");
		Reload();
		Assert.Equal("5/5", Play.Text("UI Root/PerfectGame/LabelProgress"));
		Play.Do("call RewardManager PopupOpenPerfectGame", "wait 0.5");
		Assert.True(Play.Active("ButtonGetReward"));
		// The claim gives 100 cash and saves rc0 as 1; after a reload the PerfectGame button stays
		// disabled, so the reward is given once.
		Play.Do("call RewardManager GetConstellationReward", "wait 1");
		Assert.Equal(100, ProjectData.cashSum);
		Assert.Equal("1", Play.Secure("rc0"));
		Reload();
		Assert.False(GameObject.Find("PerfectGame").GetComponent<UIButton>().enabled);

		RewardManager reward = GameObject.Find("RewardManager").GetComponent<RewardManager>();
		// CheckMeteorReward(30) is true on the first call and false straight after, so the next
		// meteor reward has to wait.
		Assert.True(reward.CheckMeteorReward(30));
		Assert.False(reward.CheckMeteorReward(30));
	}

	[Fact]
	public void ShopListsThePlayersPricesSellsStonesForCashAndInAppPurchasesAnswerUnpaid ()
	{
		Game.Start();
		// The prices listed depend on systemLanguageNo, set to 1 here; the coin popup's active
		// price labels read 1200 and 5900.
		ProjectData.systemLanguageNo = 1;
		Play.Do("call PurchaseManager PopupOpenPurchaseCoin", "wait 0.5");
		Assert.Equal(new[] { "1200", "5900" }, Host.Objects().Where(g => g.name == "LabelPrice" && g.activeInHierarchy).Select(g => g.GetComponent<UILabel>().text));
		// A purchase while the IAP paid flag is unset adds no cash.
		Play.Do("call PurchasePanel(Clone) PurchaseProduct", "wait 0.5");
		Assert.Equal(0, ProjectData.cashSum);
		// Even with paid set, an unreachable network blocks the purchase and shows
		// PopupNetworkNotReachable, which closes by itself within two seconds.
		Application.internetReachability = NetworkReachability.NotReachable;
		IAPManager.instanceIAPManager.paid = true;
		Play.Do("call PurchasePanel(Clone) PurchaseProduct", "wait 0.5");
		Assert.Equal(0, ProjectData.cashSum);
		Assert.True(Play.Active("PopupNetworkNotReachable"));
		Play.Do("wait 2");
		Assert.False(Play.Active("PopupNetworkNotReachable"));
		// Once the network is reachable again, the same paid purchase adds 100 cash.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Play.Do("call PurchasePanel(Clone) PurchaseProduct", "wait 0.5");
		Assert.Equal(100, ProjectData.cashSum);

		Play.Do("call PurchaseManager PopupOpenPurchaseStone", "wait 0.5");
		Assert.Equal(new[] { "50", "80", "3500", "5900" }, Host.Objects().Where(g => g.name == "LabelPrice" && g.activeInHierarchy).Select(g => g.GetComponent<UILabel>().text));
		// Of the two stone purchases only one goes through: cash falls from 100 to 50, wStoneSum
		// rises to 10, fStoneSum stays 0, and both totals are saved encrypted.
		Play.Do("call PurchasePanel(Clone) PurchaseProduct", "wait 0.5", "call PurchasePanel(Clone)#2 PurchaseProduct");
		Assert.Equal(0, ProjectData.fStoneSum);
		Assert.Equal(10, ProjectData.wStoneSum);
		Assert.Equal(50, ProjectData.cashSum);
		Assert.Equal("50", Play.Secure("cashSum"));
		Assert.Equal("10", Play.Secure("wStoneSum"));

		Play.Do("call PurchaseManager PopupClosePurchaser", "wait 0.5");
		Assert.False(Play.Active("PopupPurchase"));
		Assert.Empty(Play.Errors());
	}

	[Fact]
	public void UniqueItemsOwnedAreNotOffered ()
	{
		Game.Start();
		// With noAds at 1, Rookie Package is the only unique offer listed.
		ProjectData.noAds = 1;
		Play.Do("call PurchaseManager PopupOpenPurchaseStone", "wait 0.5");
		Assert.Equal(new[] { "Rookie Package" }, Host.Objects().Where(g => g.name == "PurchasePanelUnique(Clone)").Select(g => g.transform.Find("LabelItemName").GetComponent<UILabel>().text));
	}

	[Fact]
	public void OptionsAreSavedSoundOffSilencesAndALanguageReloadsTheLobby ()
	{
		Game.Start();
		SoundManager sound = SoundManager.instanceSoundManager;
		// Each option turned off must write 0, and GetInt's default of 1 makes a missing key fail
		// the check.
		foreach (string option in new[] { "Sound", "Music", "Bloom", "Viblation" }) Play.Do("call SetupOptions " + option + "Off");
		Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { "optionSound", "optionAmbientMusic", "optionBloomLight", "optionVibration" }.Select(k => PlayerPrefs.GetInt(k, 1)));
		// With bloom off, the buttonBloomOn object is the one shown.
		Assert.True(GameObject.Find("SetupOptions").GetComponent<SetupOptions>().buttonBloomOn.activeSelf);
		Assert.False(sound.ambientMusic.isPlaying);
		// With sound off, a popup sound request leaves the uiSound clip other than POPUP_OPEN;
		// turning sound and music back on plays BUTTON_NORMAL and restarts the music.
		sound.SendMessage("UiSoundPopup", "openNormal");
		Assert.NotEqual("POPUP_OPEN", sound.uiSound.clip.name);
		Play.Do("call SetupOptions SoundOn", "call SetupOptions MusicOn");
		Assert.Equal("BUTTON_NORMAL", sound.uiSound.clip.name);
		Assert.True(sound.ambientMusic.isPlaying);

		// Each of the three link buttons opens one URL, so three are recorded.
		Play.Do("call SetupOptions GotoMarket", "call SetupOptions GotoReview", "call SetupOptions GotoSocial");
		Assert.Equal(3, Application.openedURLs.Count);
		// Choosing Japanese saves the language name, sets systemLanguageNo to 4 and reloads the
		// lobby, which is why the level time is under one second.
		Play.Do("call SetupOptions SetLanguageJapanese", "wait 1");
		Assert.Equal("Japanese", PlayerPrefs.GetString("systemLanguage"));
		Assert.Equal(4, ProjectData.systemLanguageNo);
		Assert.True(Time.timeSinceLevelLoad < 1);
		Assert.Empty(Play.Errors());
	}

	[Fact]
	public void SoundManagerPlaysTheClipOfEachUiSoundAndThrottlesExplosions ()
	{
		Game.Start();
		SoundManager sound = SoundManager.instanceSoundManager;
		// Each tuple holds a SoundManager method, its argument and the clip name that call must
		// put on uiSound.
		var calls = new[] { ("UiSoundButton", "levelUp", "BUTTON_LEVELUP"), ("UiSoundPopup", "closeSelectStage", "POPUP_CLOSESELECTSTAGE"),
			("UiSoundChangeScene", "map", "SCENECHANGE_MAP"), ("UiSoundScreenControl", "lock", "SCREENCONTROL_LOCK"), ("UiSoundReward", "newRecord", "REWARD_NEWRECORD"),
			("UiSoundPurchase", "lack", "PURCHASE_LACK"), ("UiSoundGamePlaying", "raidBoss", "GAMEPLAYING_RAIDBOSS"), ("UiSoundGameResult", "score", "RESULT_SCORE") };
		foreach (var c in calls) {
			sound.SendMessage(c.Item1, c.Item2);
			Assert.Equal(c.Item3, sound.uiSound.clip.name);
		}
		// Explosion channel 1 started at once after channel 0 stays silent, and hit channel 1 does
		// the same. After 0.2 seconds explosion 1 plays, so explosions need a gap between them.
		sound.PlayExplosionSound(0);
		sound.PlayExplosionSound(1);
		Assert.True(sound.explosion[0].isPlaying);
		Assert.False(sound.explosion[1].isPlaying);
		sound.PlayHitSound(0);
		sound.PlayHitSound(1);
		Assert.False(sound.hitSound[1].isPlaying);
		Play.Do("wait 0.2");
		sound.PlayExplosionSound(1);
		Assert.True(sound.explosion[1].isPlaying);
	}

	/// <summary>
	/// Attached to the GameController, it records the name of each message the panels send it, in
	/// order.
	/// </summary>
	class Hangar : MonoBehaviour
	{
		public List<string> calls = new List<string>();
		void PopupUnlockFighter () { calls.Add("PopupUnlockFighter"); }
		void PopupRentWingman () { calls.Add("PopupRentWingman"); }
	}

	[Fact]
	public void FighterAndWingmanPanelsHandTheirButtonsToTheGameController ()
	{
		Game.Start();
		Hangar hangar = GameObject.FindGameObjectWithTag("GameController").AddComponent<Hangar>();
		// PopupUpgradeFighter is called as well, but it must not reach the GameController: only
		// the unlock and rent calls are recorded, in that order.
		Play.Do("call FighterPanel PopupUnlockFighter", "call WingmanPanel PopupRentWingman", "call FighterPanel PopupUpgradeFighter");
		Assert.Equal(new[] { "PopupUnlockFighter", "PopupRentWingman" }, hangar.calls);
		Assert.Empty(Play.Errors());
	}
}
