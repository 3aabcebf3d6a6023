// Stand-in for NGUI: Localization, the key -> text table loaded from CSV files ("KEY,<Language>" then key,text rows: one language).
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static readonly Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	/// <summary>Adds the key,text rows after the header line; a key found again takes the later text.</summary>
	public static void LoadCSV(TextAsset asset)
	{
		if (asset == null) return;
		string[] lines = asset.text.Split('\n');
		for (int i = 1; i < lines.Length; i++)
		{
			string line = lines[i].TrimEnd('\r');
			int comma = line.IndexOf(',');
			if (comma > 0) mDictionary[line.Substring(0, comma).Trim()] = line.Substring(comma + 1);
		}
	}

	/// <summary>The key's text; the key itself when unknown.</summary>
	public static string Get(string key)
	{
		string text;
		return key != null && mDictionary.TryGetValue(key, out text) ? text : key;
	}
}
