/*
 * Drives the tutorial, first-tutorial, map and stage-tool scenes with swipes, drags, taps, key
 * presses and calls by object name through Play.Do. Page labels read "page / count", and scene
 * changes are checked through Host.SceneName after a wait.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests
{
	[Fact]
	public void TutorialTabsSetTheirPagesSwipesPageAndEscapeGoesBack ()
	{
		Game.Start();
		Play.Do("call StageManager GotoTutorial", "wait 2");
		Assert.Equal("1 / 5", Play.Text("PageControlGroup/lbPageNo"));
		// Two left swipes and one right swipe leave the page at 2 of 5.
		Play.Do("swipe 900 900 100 900", "swipe 900 900 100 900", "swipe 100 900 900 900");
		Assert.Equal("2 / 5", Play.Text("PageControlGroup/lbPageNo"));
		// Each tab resets the paging: Rules has 3 pages and starts at 1, and Items shows no page
		// control at all.
		Play.Do("call TutorialManager SelectRules");
		Assert.Equal("1 / 3", Play.Text("PageControlGroup/lbPageNo"));
		Assert.True(Play.Active("PanelRules"));
		Assert.False(Play.Active("PanelControl"));
		Play.Do("call TutorialManager SelectItems");
		Assert.False(Play.Active("PageControlGroup"));
		Play.Do("key Escape", "wait 1");
		Assert.Equal("2_Lobby", Host.SceneName);
		Assert.Empty(Play.Errors());
	}

	[Fact]
	public void ASwipeShorterThanTheDragDistanceTurnsNoPage ()
	{
		Game.Start();
		Play.Do("call StageManager GotoTutorial", "wait 2");
		// A 250-pixel swipe turns no page but a 300-pixel one does, so the drag threshold lies
		// between the two.
		Play.Do("swipe 600 900 350 900");
		Assert.Equal("1 / 5", Play.Text("PageControlGroup/lbPageNo"));
		Play.Do("swipe 600 900 300 900");
		Assert.Equal("2 / 5", Play.Text("PageControlGroup/lbPageNo"));
	}

	[Fact]
	public void FirstTutorialShowsItemsOnPageFiveAndStartsTheGameFromTheLastPage ()
	{
		Game.Start();
		Play.Do("call StageManager StartStage 1", "wait 2");
		Assert.Equal("TutorialFirst", Host.SceneName);
		for (int i = 0; i < 4; i++) Play.Do("swipe 900 900 100 900");
		Assert.Equal("5 / 6", Play.Text("lbPageNo"));
		Assert.True(Play.Active("LabelItems"));
		Assert.False(Play.Active("LabelControls"));
		// The start button stays disabled on page 5 and is enabled after one more swipe, on the
		// last page.
		Assert.False(GameObject.Find("ButtonStart").GetComponent<UIButton>().isEnabled);
		Play.Do("swipe 900 900 100 900");
		Assert.True(GameObject.Find("ButtonStart").GetComponent<UIButton>().isEnabled);
		Play.Do("call TutorialFirst GotoStartGame", "wait 1");
		Assert.Equal("3_inGame", Host.SceneName);
		Assert.Equal(1, ProjectData.currentStatus);
		Assert.Empty(Play.Errors());
	}

	[Fact]
	public void MapLabelsByProgressPansAndATapSelectsAConstellation ()
	{
		Game.Start();
		Play.Do("call StageManager GotoMap", "wait 2");
		UILabel[] labels = Host.Objects().Where(g => g.name == "LabelName").Select(g => g.GetComponent<UILabel>()).ToArray();
		Assert.Equal(new[] { "Aries", "Taurus", "Gemini" }, labels.Select(l => l.text));
		// Only Aries is open: its label is tinted (1, 0.8, 0.2) and its PanelDisable hidden, while
		// the other two constellations are covered.
		Assert.Equal(new Color(1, 0.8f, 0.2f, 1), labels[0].color);
		Assert.Equal(new[] { false, true, true }, labels.Select(l => l.transform.parent.Find("PanelDisable").gameObject.activeSelf));

		// Long drags clamp the camera x at 55 one way and -55 the other.
		Play.Do("drag 540 960 -4000 960");
		Assert.Equal(55, Camera.main.transform.position.x);
		Play.Do("drag 540 960 4000 960", "drag 540 960 4000 960");
		Assert.Equal(-55, Camera.main.transform.position.x);
		Play.Do("key Escape", "wait 1");
		Assert.Equal("2_Lobby", Host.SceneName);

		Game.Start();
		Play.Do("call StageManager GotoMap", "wait 2");
		// A tap at the screen centre selects constellation 1 and returns to the lobby.
		Play.Do("call SpaceMapManager PressScreen", "mouse 540 960", "call SpaceMapManager ReleaseScreen", "wait 1");
		Assert.Equal("2_Lobby", Host.SceneName);
		Assert.Equal(1, ProjectData.selectConstellation);
		Assert.Empty(Play.Errors());
	}

	[Fact]
	public void ATapBesideAConstellationSelectsNothing ()
	{
		Game.Start();
		Play.Do("call StageManager GotoMap", "wait 2");
		// A tap at x 1000 hits no constellation, so the map stays open and no outro appears.
		Play.Do("call SpaceMapManager PressScreen", "mouse 1000 960", "call SpaceMapManager ReleaseScreen", "wait 1");
		Assert.Equal("Map", Host.SceneName);
		Assert.False(Play.Active("OutroPanel"));
	}

	[Fact]
	public void StageToolWritesAStageTableInTheStageFileFormat ()
	{
		Game.Start("StageTool");
		Play.Do("call ToolStageCreator MakeStageData");
		string[] lines = Play.Text("UI Root/Log").TrimEnd('\n').Split('\n');
		// The header ends in 60, and every row holds seven fields plus a trailing comma; exactly
		// five rows are items of type 0 with amount 1.
		Assert.Equal("type,no,amount,interval,posX,rangeX,targetX,60", lines[0]);
		Assert.All(lines.Skip(1), l => Assert.Matches(@"^(tracker|fighter|shooter|unique|item),\d,\d+,\d+\.\d\d,-?\d+\.\d\d,-?\d+\.\d\d,-?\d+\.\d\d,$", l));
		Assert.Equal(5, lines.Count(l => l.StartsWith("item,0,1,")));
		Assert.Empty(Play.Errors());
	}

	[Fact]
	public void TheToolChoosesTypesByTheirRatio ()
	{
		Game.Start("StageTool");
		ToolStageCreator tool = GameObject.Find("ToolStageCreator").GetComponent<ToolStageCreator>();
		tool.playTime = 5000;
		// The ratios are 30, 0 and 70 over a play time of 5000. The test expects no shooter rows
		// and an sShooter share between 0.6 and 0.8, around the 70 out of 100 that was set.
		tool.enemy = new[] { new ToolStageMaker { enemyType = 1, createRatio = 30 }, new ToolStageMaker { enemyType = 2, createRatio = 0 }, new ToolStageMaker { enemyType = 5, createRatio = 70 } };
		tool.MakeStageData();
		string[] types = tool.log.text.Split('\n').Skip(1).Where(l => l != "" && !l.StartsWith("item")).Select(l => l.Split(',')[0]).ToArray();
		Assert.DoesNotContain("shooter", types);
		double share = types.Count(t => t == "sShooter") / (double)types.Length;
		Assert.InRange(share, 0.6, 0.8);
	}
}
