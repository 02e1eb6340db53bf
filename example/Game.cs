// The example host: what the Unity player does for a build. It registers the scenes, loads the first one, runs
// frames and turns typed commands into the input a player would give.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Game
{
	/// <summary>
	/// Values of every public static ProjectData field, taken on the first Start call; each later
	/// Start writes them back, so a run does not inherit field assignments made by an earlier run
	/// (for reference types it is the captured reference that returns).
	/// </summary>
	static Dictionary<FieldInfo, object> initialData;

	// A new run of the program: empty engine, fresh ProjectData, the given seed, the saved PlayerPrefs (KEY=VALUE) of
	// earlier runs; the program starts at the lobby, and the stage tool scene is then opened on its own. Each scene
	// settles for 2 seconds.
	public static void Start (string scene = "2_Lobby", int seed = 1, int width = 1080, int height = 1920, params string[] prefs)
	{
		// Setting both the current thread's culture and the default for new threads makes number
		// formatting and parsing use a dot regardless of the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		Host.Reset();
		Screen.width = width;
		Screen.height = height;
		// Captured only when still null, so the snapshot holds ProjectData as first seen and not
		// as left by a previous run.
		if (initialData == null) initialData = typeof(ProjectData).GetFields(BindingFlags.Public | BindingFlags.Static).ToDictionary(f => f, f => f.GetValue(null));
		foreach (var field in initialData) field.Key.SetValue(null, field.Value);
		// Seeding UnityEngine.Random makes its draws repeat for the same seed.
		UnityEngine.Random.InitState(seed);
		// Each pref splits at the first '=' only, so the value may itself hold '='; an int-looking
		// value goes to SetInt and anything else, floats included, is stored as the raw text, e.g.
		// "level=3" stores int 3 and "rate=0.5" stores the string "0.5"; a pref without '=' throws
		// on kv[1].
		foreach (string pref in prefs) {
			string[] kv = pref.Split('=', 2);
			object value = Argument(kv[1]);
			if (value is int) PlayerPrefs.SetInt(kv[0], (int)value);
			else PlayerPrefs.SetString(kv[0], kv[1]);
		}
		// Registration precedes the first LoadScene, and the lobby is loaded and run even when
		// another scene was asked for.
		Scenes.Register();
		Host.LoadScene("2_Lobby");
		Host.Run(2f);
		// For the default scene the lobby load above is the whole start-up, so it is not loaded a
		// second time.
		if (scene == "2_Lobby") return;
		Host.LoadScene(scene);
		Host.Run(2f);
	}

	/// <summary>
	/// Int is tried before float, so "3" becomes int 3 rather than 3f, "2.5" becomes a float, and
	/// text that parses as neither is returned unchanged.
	/// </summary>
	static object Argument (string s)
	{
		int i;
		float f;
		if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		return s;
	}

	/// <summary>
	/// Throws FormatException on a non-numeric argument; nothing in Run or Main catches it, so a
	/// malformed command ends the process.
	/// </summary>
	static float F (string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Splitting drops empty entries, so repeated spaces are harmless, but an empty command makes
	/// w[0] throw; the return value is the printed text for show, data and prefs and null for every
	/// other verb and for errors.
	/// </summary>
	public static string Run (string command)
	{
		string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0]) {
			case "wait": Host.Run(F(w[1])); return null;
			// The target is written name or name#n, n counting from 1 among active objects of that
			// name in Host.Objects() order, e.g. "Button#2" is the second; an index past the end
			// or below 1 yields null, which is logged instead of thrown.
			case "call": {
				string[] name = w[1].Split('#');
				GameObject target = Host.Objects().Where(g => g.name == name[0] && g.activeInHierarchy).ElementAtOrDefault(name.Length > 1 ? int.Parse(name[1]) - 1 : 0);
				if (target == null) { Debug.LogError("No active object " + w[1]); return null; }
				// Words after the method name are rejoined with single spaces into one argument
				// typed by Argument: "call Menu SetValue 5" sends int 5, "call Menu SetText Hello
				// world" sends the string "Hello world".
				target.SendMessage(w[2], w.Length > 3 ? Argument(string.Join(" ", w.Skip(3))) : null);
				// Each input verb ends with at least one Host.Step, so consecutive commands never
				// apply in the same step.
				Host.Step();
				return null;
			}
			// The name must match a KeyCode member exactly, case included, or Enum.Parse throws.
			case "key": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Host.Step(); return null;
			// A click is a press on one step and a release at the same point on the next.
			case "mouse": {
				Vector3 p = new Vector3(F(w[1]), F(w[2]), 0);
				Input.SetMouse(p, true); Host.Step();
				Input.SetMouse(p, false); Host.Step();
				return null;
			}
			case "drag": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]), false); return null;
			case "swipe": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]), true); return null;
			case "show": return Print(Show());
			case "data": return Print(Data());
			// Sorted by key so the listing has the same order from run to run.
			case "prefs": return Print(string.Join("\n", PlayerPrefs.All.OrderBy(p => p.Key).Select(p => p.Key + " = " + p.Value)));
		}
		Debug.LogError("Unknown command: " + command);
		return null;
	}

	/// <summary>
	/// Writes to standard output and hands the same text back, which is how Run both prints and
	/// returns it.
	/// </summary>
	static string Print (string s) { Console.WriteLine(s); return s; }

	// Mouse held (drag) or one touch (swipe) from the first point to the second over ten frames.
	static void Drag (float x1, float y1, float x2, float y2, bool touch)
	{
		// i runs 0 through 10 and the point moves a tenth of the way each step, e.g. from (0,0) to
		// (100,50) step 4 is at (40,20); a touch gets Began at i 0, Moved for 1 to 9 and Ended at
		// 10.
		for (int i = 0; i <= 10; i++) {
			Vector3 p = new Vector3(x1 + (x2 - x1) * i / 10f, y1 + (y2 - y1) * i / 10f, 0);
			if (touch) Input.SetTouch(p, i == 0 ? TouchPhase.Began : i == 10 ? TouchPhase.Ended : TouchPhase.Moved);
			else Input.SetMouse(p, true);
			Host.Step();
		}
		// The mouse stays pressed through the loop, so it needs an explicit release at the end
		// point, one more step than a swipe.
		if (!touch) { Input.SetMouse(new Vector3(x2, y2, 0), false); Host.Step(); }
	}

	/// <summary>
	/// Recurses up to the root and joins names with slashes, e.g. "UI Root/Assets/lbCash".
	/// </summary>
	static string Path (Transform t) { return t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name; }

	/// <summary>
	/// The header gives time since load to one decimal and time scale to two; then one line per
	/// UILabel, UISlider or UIButton on active objects, other components skipped; label newlines
	/// become a literal \n so each entry stays on one line.
	/// </summary>
	public static string Show ()
	{
		StringBuilder s = new StringBuilder();
		s.AppendLine("scene " + Host.SceneName + "  time " + Time.timeSinceLevelLoad.ToString("F1", CultureInfo.InvariantCulture) + "  timeScale " + Time.timeScale.ToString("F2", CultureInfo.InvariantCulture));
		foreach (GameObject g in Host.Objects())
			if (g.activeInHierarchy) foreach (MonoBehaviour c in g.GetComponents<MonoBehaviour>()) {
				string state = c is UILabel ? "\"" + ((UILabel)c).text.Replace("\n", "\\n") + "\""
					: c is UISlider ? "value " + ((UISlider)c).value.ToString("F2", CultureInfo.InvariantCulture) + " alpha " + ((UISlider)c).alpha.ToString("F1", CultureInfo.InvariantCulture)
					: c is UIButton ? (((UIButton)c).isEnabled ? "enabled" : "disabled")
					: null;
				if (state != null) s.AppendLine(Path(g.transform) + ": " + state);
			}
		foreach (string label in GUILayout.labels) s.AppendLine("GUI: " + label.Trim().Replace("\n", " "));
		return s.ToString().TrimEnd();
	}

	/// <summary>
	/// Each public static ProjectData field becomes "name = value"; int arrays are spelled out like
	/// [1,2,3], other values use ToString, and a null value prints as nothing after the "=".
	/// </summary>
	public static string Data ()
	{
		return string.Join("\n", typeof(ProjectData).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => {
			object v = f.GetValue(null);
			return f.Name + " = " + (v is int[] ? "[" + string.Join(",", (int[])v) + "]" : v);
		}));
	}
}
