// Helpers for building scene objects in code, as the scene files would hold them.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Maps each scene name to the method that builds its objects; Layers is called once, after all
	/// six registrations.
	/// </summary>
	public static void Register ()
	{
		Host.RegisterScene("2_Lobby", Lobby);
		Host.RegisterScene("3_inGame", InGame);
		Host.RegisterScene("Tutorial", Tutorial);
		Host.RegisterScene("TutorialFirst", TutorialFirst);
		Host.RegisterScene("Map", Map);
		Host.RegisterScene("StageTool", StageTool);
		Layers();
	}

	/// <summary>
	/// Every builder below goes through Obj; the parent is set before the position, so x, y and z
	/// are local to the parent, or world coordinates for a root object.
	/// </summary>
	static GameObject Obj (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Made inactive at once, so Show and the call command in Game skip it until something
	/// activates it.
	/// </summary>
	static GameObject Hidden (string name, GameObject parent = null)
	{
		GameObject g = Obj(name, parent);
		g.SetActive(false);
		return g;
	}

	static UILabel Label (GameObject parent, string name, string text = "")
	{
		UILabel l = Obj(name, parent).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	/// <summary>
	/// Children relies on the active flag to build rows of siblings that all start shown or all
	/// start hidden.
	/// </summary>
	static UISprite Sprite (GameObject parent, string name, bool active = true)
	{
		UISprite s = Obj(name, parent).AddComponent<UISprite>();
		s.gameObject.SetActive(active);
		return s;
	}

	/// <summary>
	/// The slider and its sprite share one object.
	/// </summary>
	static UISlider Slider (GameObject parent, string name)
	{
		GameObject g = Obj(name, parent);
		g.AddComponent<UISprite>();
		return g.AddComponent<UISlider>();
	}

	static UIButton Button (GameObject parent, string name, float x = 0, float y = 0)
	{
		return Obj(name, parent, x, y).AddComponent<UIButton>();
	}

	static void Children (GameObject parent, bool active, params string[] names)
	{
		foreach (string n in names) Sprite(parent, n, active);
	}

	// A popup that opens with a scale tween and closes itself when the reverse tween ends.
	static GameObject Popup (string name, GameObject parent)
	{
		GameObject g = Obj(name, parent);
		g.AddComponent<PopupTween>();
		// The scale grows from zero, and on finishing the tween sends CompleteTween to this same
		// object, where PopupTween hides it only after a reverse play.
		Tween<TweenScale>(g, 0.2f, "CompleteTween").from = Vector3.zero;
		return g;
	}

	/// <summary>
	/// Added disabled so its Update does not run until something enables or plays it; eventReceiver
	/// is the tweened object itself.
	/// </summary>
	static T Tween<T> (GameObject g, float duration, string finished = "") where T : UITweener, new()
	{
		T t = g.AddComponent<T>();
		t.enabled = false;
		t.duration = duration;
		t.eventReceiver = g;
		t.callWhenFinished = finished;
		return t;
	}

	/// <summary>
	/// Each clip is named after its role and given a fixed 0.5 second length.
	/// </summary>
	static AudioClip Clip (string name) { return new AudioClip { name = name, length = 0.5f }; }

	static AudioSource Audio (GameObject parent, string name)
	{
		AudioSource a = Obj(name, parent).AddComponent<AudioSource>();
		a.clip = Clip(name);
		return a;
	}

	/// <summary>
	/// Names get an index suffix: Clips("bullet", 4) makes bullet0 to bullet3; Sources below names
	/// its objects the same way.
	/// </summary>
	static AudioClip[] Clips (string name, int n)
	{
		AudioClip[] clips = new AudioClip[n];
		for (int i = 0; i < n; i++) clips[i] = Clip(name + i);
		return clips;
	}

	static AudioSource[] Sources (GameObject parent, string name, int n)
	{
		AudioSource[] sources = new AudioSource[n];
		for (int i = 0; i < n; i++) sources[i] = Audio(parent, name + i);
		return sources;
	}

	// Every scene holds one; the first one made stays across scenes.
	static void SoundManagerObject ()
	{
		GameObject g = Obj("SoundManager");
		SoundManager s = g.AddComponent<SoundManager>();
		s.hitFighter = Audio(g, "hitFighter");
		s.destroyFighter = Audio(g, "destroyFighter");
		s.hitShield = Audio(g, "hitShield");
		s.destoryShield = Audio(g, "destoryShield");
		s.weaponBomb = Audio(g, "weaponBomb");
		s.weaponBombSmallClip = Clip("weaponBombSmall");
		s.weaponBombFullPowerClip = Clip("weaponBombFullPower");
		s.destroywingman = Audio(g, "destroywingman");
		s.bulletAudio = Audio(g, "bulletAudio");
		s.weaponAudio = Audio(g, "weaponAudio");
		s.getItemGem = Audio(g, "getItemGem");
		s.getItem = Audio(g, "getItem");
		s.etcAudio = Audio(g, "etcAudio");
		s.uiSound = Audio(g, "uiSound");
		s.ambientMusic = Audio(g, "ambientMusic");
		s.bulletClip = Clips("bullet", 4);
		s.weaponClip = Clips("weapon", 4);
		s.getItemClip = Clips("getItem", 1);
		s.explosion = Sources(g, "explosion", 3);
		s.explosionLarge = Sources(g, "explosionLarge", 2);
		s.hitSound = Sources(g, "hitSound", 2);
		s.etcAudioClip = Clips("etc", 4);
		// 35 entries, one per UI_SOUND value 0 to 34, each named by the enum's ToString; a value
		// without a member prints as its number.
		s.uiSoundClip = new AudioClip[35];
		for (int i = 0; i < 35; i++) s.uiSoundClip[i] = Clip(((UI_SOUND)i).ToString());
		s.ambientMusicClip = Clips("ambient", 2);
		s.lobbyAmbientMusicClip = Clip("lobbyAmbient");
		s.mapAmbientMusicClip = Clip("mapAmbient");
	}

	static void AdMobObject ()
	{
		Obj("AdMobManager").AddComponent<AdMobManager>();
	}

	/// <summary>
	/// The two clips last 0.5 seconds each, and aniNameStartGame and aniNameEtc must equal the
	/// names given to AddClip.
	/// </summary>
	static GameObject TransitionObject (GameObject parent)
	{
		GameObject g = Obj("TransitionManager", parent);
		TransitionManager t = g.AddComponent<TransitionManager>();
		t.popupTransition = Obj("popupTransition", g);
		Animation anim = t.popupTransition.AddComponent<Animation>();
		anim.AddClip("startGame", 0.5f);
		anim.AddClip("etc", 0.5f);
		t.aniNameStartGame = "startGame";
		t.aniNameEtc = "etc";
		return g;
	}
}
