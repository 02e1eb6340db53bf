/*
 * Checks what a first run saves and what the lobby then shows: zero gems and cash, the first
 * reward entries, day 1 of the daily reward with its countdown, no perfect stages and the ad
 * countdown.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstRunWritesSavedDataAndTheLobbyShowsIt ()
	{
		Game.Start();

		Assert.Equal("0", Play.Secure("gemSum"));
		Assert.Equal("0", Play.Secure("cashSum"));
		Assert.Equal("ra&3&0&1", Play.Secure("ra3"));
		Assert.Equal("rr&4&0&0", Play.Secure("rr4"));
		Assert.Equal("1", Play.Secure("connectDay"));
		Assert.Equal(1, PlayerPrefs.GetInt("fighterLevel0"));
		Assert.Equal("0", Play.Text("UI Root/Assets/lbGem"));
		Assert.StartsWith("[ Day 1 ] 23:59:", Play.Text("UI Root/CountTimeReward"));
		Assert.Equal("0/5", Play.Text("UI Root/PerfectGame/LabelProgress"));
		Assert.StartsWith("19:5", Play.Text("UI Root/CountdownRandomRewardAd"));
		Assert.Empty(Play.Errors());
	}
}
