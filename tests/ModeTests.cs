/*
 * Plays the bonus and infinity modes from the lobby through Play.Do and checks the result popups,
 * the saved records and what the lobby shows on return. DestroyFighter ends a fighter's run with
 * three 100-damage hits, 1.1 seconds apart. The relay tests then pick another fighter from the
 * select popup; a destroyed one must be refused.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ModeTests
{
	static void DestroyFighter ()
	{
		for (int i = 0; i < 3; i++) { Play.Fighter().SendMessage("ApplyDamage", 100); Play.Do("wait 1.1"); }
	}

	[Fact]
	public void BonusStageEndsWithGemsGotOfTotalAndSavesThem ()
	{
		Game.Start();
		Play.Do("call StageManager StartBonusStage", "wait 5");
		// The last bonus gem spawned is followed for half a second and must move 25 units a second
		// down z, to one decimal place.
		GameObject gem = Host.Objects().Last(g => g.name == "itemBonusGem(Clone)");
		float z = gem.transform.position.z;
		Play.Do("wait 0.5");
		Assert.Equal(z - 25 * 0.5f, gem.transform.position.z, 1);
		// After 40 seconds in all, the clear popup shows gems got out of 40; on returning to the
		// lobby that count is saved as gemSum.
		Play.Do("wait 34.5");
		Assert.Equal("BONUS STAGE", Play.Text("UI Root/lbStageName"));
		Assert.True(Play.Active("PopupGameClearInfinityAndBonus"));
		string got = ProjectData.countGetGem.ToString();
		Assert.Equal(got + "[555555]/40", Play.Text("UI Root/PopupGameClearInfinityAndBonus/Label_GetGem"));
		Play.Do("call GameManager GotoLobby", "wait 2");
		Assert.Equal("2_Lobby", Host.SceneName);
		Assert.Equal(got, Play.Secure("gemSum"));
		Assert.Empty(Play.Errors());
	}

	[Fact]
	public void InfinityRelaysToTheNextFighterThenShowsTheResultAndSavesTheRecord ()
	{
		Game.Start("2_Lobby", 1, 1080, 1920, "fighterLevel1=1");
		Play.Do("call StageManager StartInfinityGame", "wait 5", "call EnemyManager CreateStone", "wait 1");
		GameObject stone = Host.Objects().First(g => g.name.EndsWith("Stone(Clone)"));
		// Item 6, the invincible item, is taken before the fighter is moved onto the stone's x at
		// z 40 to pick it up; the result later shows one fighter stone.
		GameObject.Find("PlayerController").SendMessage("GetItem", 6);
		Play.Fighter().transform.position = new Vector3(stone.transform.position.x, 0, 40);
		Play.Do("wait 5");
		Play.Fighter().transform.position = new Vector3(0, 0, 5);
		Play.Do("wait 9");
		Assert.Equal("INFINITY GAME", Play.Text("UI Root/lbStageName"));
		Assert.Equal(2, ProjectData.countInfinityMode);
		DestroyFighter();
		Assert.True(Play.Active("PopupSelectFighter"));
		// While the select popup is open, time runs slower than 1; StartRelayGame with the second
		// inventory entry restores it to 1 and spawns fighter2.
		Assert.True(Time.timeScale < 1);

		Play.Do("call InventoryFighter(Clone)#2 SelectWeapon", "call GameManager StartRelayGame", "wait 1");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(2, ProjectData.fighterSelect);
		Assert.Equal("fighter2(Clone)", Play.Fighter().name);

		Play.Do("wait 5");
		DestroyFighter();
		Play.Do("wait 3");
		Assert.True(Play.Active("PopupGameClearInfinityAndBonus"));
		string score = Play.Text("UI Root/PopupGameClearInfinityAndBonus/Label_Score");
		// Ten seconds later the score is in scoreLabel and the before-score label, and it is saved
		// without separators, so 1,234 is saved as 1234.
		Play.Do("wait 10");
		Assert.Equal(score, Play.Text("UI Root/scoreLabel"));
		Assert.Equal(score, Play.Text("UI Root/PopupGameClearInfinityAndBonus/InfinityMode/lbBeforeScoreInfinity"));
		Assert.Equal(score.Replace(",", ""), Play.Secure("highScoreInfinity"));
		Assert.Matches("^00:[0-9]{2}$", Play.Text("UI Root/PopupGameClearInfinityAndBonus/InfinityMode/lbPlaytime"));
		Assert.Equal("1", Play.Text("UI Root/PopupGameClearInfinityAndBonus/InfinityMode/Label_GetFighterStone"));
		Play.Do("call GameManager GotoLobby", "wait 2");
		Assert.Equal("1", Play.Text("UI Root/Assets/lbFStone"));
		Assert.Equal(2, PlayerPrefs.GetInt("countInfinityMode"));
		Assert.Empty(Play.Errors());
	}

	[Fact]
	public void RewardVideoDoublesTheGemsOnceAndTheLobbySavesThem ()
	{
		Game.Start();
		Play.FirstGame(); Play.Do("wait 60");
		int gems = ProjectData.countGetGem;
		Assert.True(gems > 0);
		Play.Do("call GameManager WatchVideoRewardAd");
		// The doubled count keeps the total after the slash, and the ad button is disabled so the
		// doubling happens once.
		Assert.Equal(gems * 2 + "[555555]/" + Play.Text("UI Root/PopupGameClear/Label_GetGem").Split('/')[1], Play.Text("UI Root/PopupGameClear/Label_GetGem"));
		Assert.False(GameObject.Find("ButtonRewardAd").GetComponent<UIButton>().isEnabled);
		Play.Do("call GameManager GotoLobbyNormalGame", "wait 3");
		Assert.Equal((gems * 2).ToString(), Play.Secure("gemSum"));
	}

	[Fact]
	public void RelayRefusesADestroyedFighter ()
	{
		Game.Start("2_Lobby", 1, 1080, 1920, "fighterLevel1=1");
		Play.Do("call StageManager StartInfinityGame", "wait 3");
		DestroyFighter();
		Play.Do("call InventoryFighter(Clone) SelectWeapon", "call GameManager StartRelayGame");
		Assert.True(Time.timeScale < 1);
		// Choosing the destroyed fighter leaves time slowed and spawns no fighter.
		Assert.True(GameObject.FindGameObjectsWithTag("Player").All(p => p.GetComponent<FighterMain>() == null));
	}

	[Fact]
	public void InfinityRecordIsKeptUnlessBeatenAndNoPlayLeftIsRefused ()
	{
		Game.Start();
		// A 999999 record is not beaten, so the before label keeps 999,999 and newRecordInfinity
		// stays false; the encrypted highScoreInfinity still reads 0 because only ProjectData was
		// set.
		ProjectData.highScoreInfinity = 999999;
		ProjectData.countInfinityMode = 1;
		Play.Do("call StageManager StartInfinityGame", "wait 3");
		DestroyFighter();
		Play.Do("wait 3");
		Assert.Equal("999,999", Play.Text("UI Root/PopupGameClearInfinityAndBonus/InfinityMode/lbBeforeScoreInfinity"));
		Assert.Equal("0", Play.Secure("highScoreInfinity"));
		Assert.False(ProjectData.newRecordInfinity);

		// With countInfinityMode at 1 and that play used, a second StartInfinityGame leaves the
		// player in the lobby.
		Play.Do("call GameManager GotoLobby", "wait 2", "call StageManager StartInfinityGame", "wait 2");
		Assert.Equal("2_Lobby", Host.SceneName);
	}
}
