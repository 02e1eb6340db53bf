// Helpers for the tests: the game is run through the example host, as a player runs it.
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	/// <summary>
	/// Secure reads with this key, the 16-byte MD5 of the UTF-8 string, so it must be the key the
	/// saved values were written with.
	/// </summary>
	public static byte[] Secret = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("PREFS_SECRET_KEY_PLACEHOLDER"));

	public static void Do (params string[] commands)
	{
		foreach (string c in commands) Game.Run(c);
	}

	// A new player's first StartStage 1 goes through the first tutorial, whose start button plays the stage.
	public static void FirstGame ()
	{
		Do("call StageManager StartStage 1", "wait 1", "call TutorialFirst GotoStartGame");
	}

	public static bool Active (string name) { return GameObject.Find(name) != null; }

	public static GameObject Fighter () { return GameObject.FindGameObjectsWithTag("Player").First(p => p.GetComponent<FighterMain>() != null); }

	// Fills the bomb gauge and fires the bomb, as the bomb item and button do.
	public static void Bomb ()
	{
		GameObject.Find("PlayerController").SendMessage("GetItem", 7);
		Do("call PlayerController UseBomb");
	}

	// Plays on with the invincible item taken every few seconds, one second at a time, until done says so.
	public static void Survive (float seconds, System.Func<bool> done, System.Action watch = null)
	{
		// The invincible item is taken at t = 0, 5, 10 and so on; done is checked before each
		// second, so a done that is true at the start plays nothing.
		for (int t = 0; t < seconds && !done(); t++) {
			if (t % 5 == 0) GameObject.Find("PlayerController").SendMessage("GetItem", 6);
			Do("wait 1");
			if (watch != null) watch();
		}
	}

	public static string Secure (string key) { return SecurityPlayerPrefs.GetString(key, Secret); }

	public static string Text (string path)
	{
		string[] parts = path.Split('/');
		Transform t = GameObject.Find(parts[0]).transform;
		// The first segment is found by name in the scene and the rest below it, so "UI Root/Log"
		// is the Log under UI Root.
		if (parts.Length > 1) t = t.Find(string.Join("/", parts.Skip(1)));
		return t.GetComponent<UILabel>().text;
	}

	public static string[] Errors ()
	{
		// Warnings, errors, asserts and exceptions all count; only plain Log entries are left out.
		return Debug.logs.Where(l => l.type != LogType.Log).Select(l => l.message).ToArray();
	}
}
