// Stand-in for NGUI: Localization, the key -> text table loaded from CSV files ("KEY,<Language>,..." then key,text rows).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static readonly List<string> mLanguages = new List<string>();
	static readonly Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	static string mLanguage;

	/// <summary>Language columns loaded so far, in order of first appearance.</summary>
	public static string[] knownLanguages { get { return mLanguages.ToArray(); } }

	/// <summary>key -> one text per known language (null where a file had none).</summary>
	public static Dictionary<string, string[]> dictionary { get { return mDictionary; } }

	/// <summary>The language Get answers in: the first loaded one until set.</summary>
	public static string language
	{
		get { return mLanguage ?? (mLanguages.Count > 0 ? mLanguages[0] : null); }
		set { mLanguage = value; }
	}

	public static bool LoadCSV(TextAsset asset, bool merge = false) { return asset != null && LoadCSV(asset.text, merge); }
	public static bool LoadCSV(byte[] bytes, bool merge = false) { return bytes != null && LoadCSV(Encoding.UTF8.GetString(bytes), merge); }

	/// <summary>
	/// Adds the rows of a CSV text (fields may be quoted, with "" for a quote and line breaks
	/// inside; \n in a text is a line break). Later files override earlier keys; merge = true keeps
	/// the keys already known instead.
	/// </summary>
	public static bool LoadCSV(string text, bool merge = false)
	{
		List<List<string>> rows = ParseCSV(text);
		if (rows.Count == 0 || rows[0].Count < 2) return false;
		List<string> header = rows[0];
		int[] columns = new int[header.Count];
		for (int c = 1; c < header.Count; c++)
		{
			string lang = header[c].Trim();
			int index = mLanguages.IndexOf(lang);
			if (index < 0)
			{
				index = mLanguages.Count;
				mLanguages.Add(lang);
				foreach (KeyValuePair<string, string[]> kv in new List<KeyValuePair<string, string[]>>(mDictionary))
				{
					string[] grown = new string[mLanguages.Count];
					kv.Value.CopyTo(grown, 0);
					mDictionary[kv.Key] = grown;
				}
			}
			columns[c] = index;
		}
		for (int r = 1; r < rows.Count; r++)
		{
			List<string> row = rows[r];
			string key = row[0].Trim();
			if (key.Length == 0) continue;
			string[] values;
			if (mDictionary.TryGetValue(key, out values))
			{
				if (merge) continue;
			}
			else
			{
				values = new string[mLanguages.Count];
				mDictionary[key] = values;
			}
			for (int c = 1; c < header.Count && c < row.Count; c++) values[columns[c]] = row[c].Replace("\\n", "\n");
		}
		return true;
	}

	static List<List<string>> ParseCSV(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		if (text.Length > 0 && text[0] == '\uFEFF') text = text.Substring(1);
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false, any = false;
		for (int i = 0; i < text.Length; i++)
		{
			char ch = text[i];
			if (quoted)
			{
				if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
				else if (ch == '"') quoted = false;
				else field.Append(ch);
			}
			else if (ch == '"') { quoted = true; any = true; }
			else if (ch == ',') { row.Add(field.ToString()); field.Length = 0; any = true; }
			else if (ch == '\r' || ch == '\n')
			{
				if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
				row = new List<string>();
				field.Length = 0;
				any = false;
			}
			else field.Append(ch);
		}
		if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
		return rows;
	}

	public static bool Exists(string key) { return key != null && mDictionary.ContainsKey(key); }

	/// <summary>The key's text in the current language (else the first language that has one); the key itself when unknown.</summary>
	public static string Get(string key)
	{
		string[] values;
		if (key == null || !mDictionary.TryGetValue(key, out values)) return key;
		int index = mLanguages.IndexOf(language);
		if (index >= 0 && index < values.Length && values[index] != null) return values[index];
		foreach (string v in values)
			if (v != null) return v;
		return key;
	}
}
