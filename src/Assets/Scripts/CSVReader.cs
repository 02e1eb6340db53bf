/*
 * Loads a text resource as CSV: the first line names the columns, and each later line becomes a
 * dictionary from column name to its value parsed as int, else float, else kept as text. Fields
 * are split on every comma, so a value cannot itself contain one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class CSVReader {

	public static List<Dictionary<string, object>> Read (string file) {
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
		TextAsset data = Resources.Load(file) as TextAsset;
		string[] lines = data.text.Replace("\r", "").Split('\n');
		string[] header = lines[0].Split(',');
		for (int i = 1; i < lines.Length; i++) {
			string[] values = lines[i].Split(',');
			// Lines with an empty first field, a trailing blank line included, are skipped; a
			// short row simply lacks the missing keys and extra fields are dropped.
			if (values[0] == string.Empty) continue;
			Dictionary<string, object> entry = new Dictionary<string, object>();
			for (int j = 0; j < header.Length && j < values.Length; j++) {
				entry[header[j]] = Parse(values[j]);
			}
			list.Add(entry);
		}
		return list;
	}

	static object Parse (string value) {
		int n;
		float f;
		if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) return n;
		if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		return value;
	}
}
