// The Tutorial, TutorialFirst, Map and StageTool scenes: what their scripts look up.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// A one-element array: the single finger mark at (-200, -300) under the given panel, shared by
	/// both tutorials.
	/// </summary>
	static Transform[] FingerMarks (GameObject parent)
	{
		return new[] { Obj("fingerMark", parent, -200, -300).transform };
	}

	static void Tutorial ()
	{
		SoundManagerObject();
		GameObject root = Obj("UI Root");
		TutorialManager t = Obj("TutorialManager").AddComponent<TutorialManager>();
		t.transitionManager = TransitionObject(root);
		t.buttonControl = Button(root, "ButtonControl", -300, 800).gameObject;
		t.buttonRules = Button(root, "ButtonRules", 0, 800).gameObject;
		t.buttonItemsl = Button(root, "ButtonItems", 300, 800).gameObject;
		t.selectMark = Obj("SelectMark", root);
		t.panelGroup = Obj("PanelGroup", root);
		t.panelControl = Obj("PanelControl", t.panelGroup);
		t.panelRules = Obj("PanelRules", t.panelGroup);
		t.panelItems = Obj("PanelItems", t.panelGroup);
		t.pageControlGroup = Obj("PageControlGroup", root);
		t.lbPageNo = Label(t.pageControlGroup, "lbPageNo");
		// 5, 3 and 1, listed in the order the control, rules and items panels are built.
		t.amountPanelByType = new[] { 5, 3, 1 };
		// The negative of Game.Start's default 1080 width.
		t.moveValueX = -1080;
		t.effectFingerTracking = Host.Prefab("effectFingerTracking");
		t.fingerMark = FingerMarks(t.panelControl);
	}

	static void TutorialFirst ()
	{
		SoundManagerObject();
		GameObject root = Obj("UI Root");
		TutorialFirst t = Obj("TutorialFirst").AddComponent<TutorialFirst>();
		t.panelControl = Obj("PanelControl", root);
		t.lbPageNo = Label(root, "lbPageNo", "1 / 6");
		t.buttonStart = Button(root, "ButtonStart");
		t.outro = Hidden("Outro", root);
		t.labelControls = Label(root, "LabelControls", "CONTROLS").gameObject;
		t.labelItems = Label(root, "LabelItems", "ITEMS").gameObject;
		// Matches the starting page label "1 / 6".
		t.amountPanel = 6;
		t.moveValueX = -1080;
		t.effectFingerTracking = Host.Prefab("effectFingerTracking");
		t.fingerMark = FingerMarks(t.panelControl);
	}

	static void Map ()
	{
		SoundManagerObject();
		GameObject root = Obj("UI Root");
		GameObject cam = Obj("MapCamera", null, 0, 100, 0);
		cam.tag = "MainCamera";
		// Sitting 100 above the origin and turned 90 degrees about x, the camera looks straight
		// down.
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		SpaceMapManager m = Obj("SpaceMapManager").AddComponent<SpaceMapManager>();
		m.cam = cam.AddComponent<Camera>();
		// Three constellations 50 apart in x, each holding stage1 to stage5 at local x -4, -2, 0,
		// 2, 4 from s * 2 - 6.
		m.constellationObject = new[] { "Con_Aries", "Con_Taurus", "Con_Gemini" }.Select((n, i) => {
			GameObject con = Obj(n, null, i * 50, 0, 0);
			for (int s = 1; s <= 5; s++) Obj("stage" + s, con, s * 2 - 6, 0, 0);
			return con;
		}).ToArray();
		m.openConstellation = 1;
		m.radiusButton = 160;
		m.InfoConstellationUI = Host.Prefab("InfoConstellationUI");
		Label(m.InfoConstellationUI, "LabelName");
		Obj("PanelDisable", m.InfoConstellationUI);
		m.clearColor = Color.grey;
		m.currentColor = new Color(1, 0.8f, 0.2f, 1);
		m.uiCurrentStage = Obj("UiCurrentStage", root);
		m.constellationLine = Label(root, "ConstellationLine").gameObject;
		m.outroPanel = Hidden("OutroPanel", root);
	}

	/// <summary>
	/// Unlike the other scenes, StageTool builds no SoundManager.
	/// </summary>
	static void StageTool ()
	{
		GameObject root = Obj("UI Root");
		ToolStageCreator t = Obj("ToolStageCreator").AddComponent<ToolStageCreator>();
		Obj("ToolStageChecker").AddComponent<ToolStageChecker>();
		t.log = Label(root, "Log");
		t.playTime = 60;
		t.intervalMin = 1;
		t.enemyTypeName = new[] { "tracker", "fighter", "shooter", "bomb", "rotate", "sShooter", "unique", "boss", "middleBoss" };
		// Each enemyType is a position in enemyTypeName, e.g. 6 is "unique"; the four createRatio
		// values add up to 100.
		t.enemy = new[] {
			new ToolStageMaker { enemyType = 0, enemyNo = 0, createRatio = 40 },
			new ToolStageMaker { enemyType = 1, enemyNo = 1, createRatio = 20 },
			new ToolStageMaker { enemyType = 2, enemyNo = 0, createRatio = 30 },
			new ToolStageMaker { enemyType = 6, enemyNo = 1, createRatio = 10 } };
	}
}
