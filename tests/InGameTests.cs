/*
 * Plays whole stages through the game's own calls and key input, from lobby to game and back, and
 * checks scenes, the clear and game over popups, pause and help, silence with sound off, the bomb
 * gauge and what the lobby saves. The stage 1-1 record is an '&'-separated PlayerPrefs string read
 * by index, and values read through Play.Secure must match their ProjectData fields.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class InGameTests
{
	[Fact]
	public void NormalStageFromTheLobbyEndsInTheClearPopupAndTheLobbySavesIt ()
	{
		Game.Start();
		Play.Do("call StageManager StartStage 9", "wait 1");
		Assert.Equal("2_Lobby", Host.SceneName);

		Play.FirstGame(); Play.Do("wait 6");
		Assert.Equal("3_inGame", Host.SceneName);
		Assert.Equal("STAGE 1-1", Play.Text("UI Root/lbStageName"));
		Assert.Contains(GameObject.FindGameObjectsWithTag("Enemy"), e => e.name == "enemyTracker(Clone)" && e.GetComponent<EnemyBase>().hp <= 100);
		Play.Do("wait 54");
		Assert.True(Play.Active("PopupGameClear"));
		Assert.NotEqual("0", Play.Text("UI Root/scoreLabel"));
		string score = Play.Text("UI Root/PopupGameClear/Label_Score").Replace(",", "");

		Play.Do("call GameManager GotoLobbyNormalGame", "wait 3");
		Assert.Equal("2_Lobby", Host.SceneName);
		// Field 1 of the record holds the score as shown on the clear popup with its commas
		// removed.
		string[] record = PlayerPrefs.GetString("STAGE 1-1").Split('&');
		Assert.Equal(score, record[1]);
		Assert.True(ProjectData.gemSum > 0);
		Assert.Equal(ProjectData.gemSum.ToString(), Play.Secure("gemSum"));
		// The lobby label shows gemSum formatted with n0, so its group separators follow the
		// current culture.
		Assert.Equal(ProjectData.gemSum.ToString("n0"), Play.Text("UI Root/Assets/lbGem"));
		Assert.Equal(2, ProjectData.currentStage);
		Play.Do("call StageManager StartStage 2", "wait 2");
		Assert.Equal("3_inGame", Host.SceneName);
		Assert.Empty(Play.Errors());
	}

	[Fact]
	public void ThreeHitsEndInGameOverThenRestartAndLobby ()
	{
		Game.Start();
		Play.FirstGame(); Play.Do("wait 3");
		for (int i = 0; i < 3; i++) { Play.Fighter().SendMessage("ApplyDamage", 100); Play.Do("wait 1.1"); }
		Assert.Equal(0, ProjectData._fighterLife);
		Assert.True(Play.Active("PopupGameOver"));

		Play.Do("call GameManager RestartGame", "wait 1.2");
		Assert.Equal("3_inGame", Host.SceneName);
		// Less than 1 s since load after a 1.2 s wait means RestartGame loaded the scene again.
		Assert.True(Time.timeSinceLevelLoad < 1);
		Assert.False(Play.Active("PopupGameOver"));

		Play.Do("call GameManager GotoLobby", "wait 1");
		Assert.Equal("2_Lobby", Host.SceneName);
		Assert.Empty(Play.Errors());
	}

	[Fact]
	public void EscapePausesWithATipAndResumesAndHelpOpensAndCloses ()
	{
		Game.Start();
		Play.FirstGame(); Play.Do("wait 3", "key Escape");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Play.Active("PopupPause"));
		Transform pause = GameObject.Find("PopupPause").transform;
		// Exactly one of the two tips must be active.
		Assert.Single(new[] { "displayTip0", "displayTip1" }, n => pause.Find(n).gameObject.activeSelf);

		Play.Do("call GameManager OpenPopupHelp");
		Assert.True(Play.Active("PopupHelp"));
		Play.Do("call GameManager ClosePopupHelp");
		Assert.False(Play.Active("PopupHelp"));
		// Closing help must leave the game paused.
		Assert.Equal(0, Time.timeScale);

		Play.Do("wait 1", "key Escape", "wait 0.5");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Play.Active("PopupPause"));
	}

	[Fact]
	public void LostLifeAndThreeLostWingmenLeaveOnlyTheDestroyStarAndAllDestroyedGivesTheGift ()
	{
		Game.Start();
		// German culture uses a comma as decimal separator, yet the clear label and the saved
		// record below must still show 100.0 with a dot.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		// Level 5 in the first wingman slot must give the four wingmen counted next.
		ProjectData.wingmanLevel[0] = 5;
		Play.FirstGame(); Play.Do("wait 3");
		Play.Fighter().SendMessage("ApplyDamage", 100);
		GameObject[] wingmen = GameObject.FindGameObjectsWithTag("Player").Where(p => p.GetComponent<Wingman>() != null).ToArray();
		Assert.Equal(4, wingmen.Length);
		foreach (GameObject w in wingmen.Take(3)) w.SendMessage("ApplyDamage", 100);
		// Fires a bomb and waits 1 s, at most 60 times, until the clear popup shows.
		for (int i = 0; i < 60 && !Play.Active("PopupGameClear"); i++) { Play.Bomb(); Play.Do("wait 1"); }
		Play.Do("wait 5");
		Assert.Equal("100.0%", Play.Text("UI Root/PopupGameClear/Label_DestroyEnemy"));
		Assert.StartsWith("x 1", Play.Text("UI Root/PopupGameClear/Label_AddScore"));
		Assert.Equal(30, ProjectData.cashSum);

		Play.Do("call GameManager GotoLobbyNormalGame", "wait 3");
		string[] record = PlayerPrefs.GetString("STAGE 1-1").Split('&');
		// Of fields 2 to 6 only field 4 is 1, after a lost life and three of four wingmen lost,
		// and field 6 holds the destroy ratio 100.0.
		Assert.Equal(new[] { "0", "0", "1", "0", "100.0" }, record.Skip(2));
		Assert.Equal(1, ProjectData.starSum);
		Assert.Equal("30", Play.Secure("cashSum"));
	}

	[Fact]
	public void ScoreChallengeKeepsTheStarsCountedOnceAndTheBestRatio ()
	{
		Game.Start();
		Play.FirstGame(); Play.Do("wait 60", "call GameManager GotoLobbyNormalGame", "wait 3");
		string[] first = PlayerPrefs.GetString("STAGE 1-1").Split('&');
		Assert.Equal(new[] { "1", "1", "1", "1" }, first.Skip(2).Take(4));
		Assert.Equal(3, ProjectData.starSum);

		Play.Do("call StageManager StartStage 1", "wait 3");
		Assert.Equal(2, ProjectData.currentStatus);
		for (int i = 0; i < 60 && !Play.Active("PopupGameClear"); i++) { Play.Bomb(); Play.Do("wait 1"); }
		Play.Do("wait 5", "call GameManager GotoLobbyNormalGame", "wait 3");
		string[] second = PlayerPrefs.GetString("STAGE 1-1").Split('&');
		// The second run must leave fields 5 and 6 at 1 and 100.0 while starSum stays at the 3
		// from the first clear.
		Assert.Equal("100.0", second[6]);
		Assert.Equal("1", second[5]);
		Assert.Equal(3, ProjectData.starSum);
		Assert.Equal("3", Play.Secure("starSum"));
	}

	[Fact]
	public void WithSoundOffTheGameIsSilent ()
	{
		Game.Start();
		Play.Do("call SetupOptions SoundOff");
		Play.FirstGame(); Play.Do("wait 3");
		foreach (int item in new[] { 1, 2, 5, 7 }) GameObject.Find("PlayerController").SendMessage("GetItem", item);
		Play.Do("call PlayerController UseBomb", "wait 0.2", "call shield(Clone) ApplyDamage 100");
		GameObject.FindGameObjectsWithTag("Player").First(p => p.GetComponent<Wingman>() != null).SendMessage("ApplyDamage", 100);
		Play.Fighter().SendMessage("ApplyDamage", 100);
		SoundManager s = SoundManager.instanceSoundManager;
		// None of these eight audio sources may be playing after the items, bomb, shield hit,
		// wingman loss and fighter hit.
		Assert.DoesNotContain(new[] { s.getItem, s.getItemGem, s.weaponAudio, s.weaponBomb, s.hitShield, s.destroywingman, s.hitFighter, s.bulletAudio }, a => a.isPlaying);
	}

	[Fact]
	public void BombGaugeFillsOnceAndTheBombEmptiesIt ()
	{
		Game.Start();
		Play.FirstGame(); Play.Do("wait 3");
		PlayerController player = GameObject.Find("PlayerController").GetComponent<PlayerController>();
		// Half the gauge is not enough: UseBomb must leave countBomb at 0 and the button disabled.
		player.ChargeBomb(player.bombGaugeMax / 2);
		Play.Do("call PlayerController UseBomb");
		Assert.Equal(0, ProjectData.countBomb);
		Assert.False(player.buttonBomb.isEnabled);

		player.ChargeBomb(player.bombGaugeMax);
		Assert.True(player.buttonBomb.isEnabled);
		Assert.Equal("GAMEPLAYING_BOMBFULL", SoundManager.instanceSoundManager.uiSound.clip.name);
		Play.Do("call PlayerController UseBomb");
		Assert.Equal(1, ProjectData.countBomb);
		Assert.Equal(0, player.sliderBomb.value);
		Assert.False(player.buttonBomb.isEnabled);
		// With the gauge emptied, another UseBomb must leave countBomb at 1.
		Play.Do("call PlayerController UseBomb");
		Assert.Equal(1, ProjectData.countBomb);
	}
}
