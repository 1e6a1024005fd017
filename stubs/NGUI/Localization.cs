// Stand-in for NGUI's Localization: reads Localization.txt (next to the program) on first use.
// The file is a CSV: a header "KEY,<language>,..." and a row per key; the last column takes
// the rest of the row, so with one language a value may hold commas.
using System;
using System.Collections.Generic;
using System.IO;

public static class Localization
{
	const string FileName = "Localization.txt";

	static string[] languages;
	static Dictionary<string, string[]> rows;
	static int selected;

	public static string[] knownLanguages
	{
		get
		{
			Load();
			return (string[])languages.Clone();
		}
	}

	public static string language
	{
		get
		{
			Load();
			return languages.Length > 0 ? languages[selected] : null;
		}
		set
		{
			Load();
			int index = Array.IndexOf(languages, value);
			if (index >= 0)
				selected = index;
		}
	}

	public static string Get(string key)
	{
		Load();
		string[] values;
		if (key == null || !rows.TryGetValue(key, out values) || selected >= values.Length)
			return key;
		return values[selected];
	}

	static void Load()
	{
		if (rows != null)
			return;
		string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, FileName));
		languages = lines.Length > 0 ? lines[0].Split(',')[1..] : new string[0];
		Dictionary<string, string[]> table = new Dictionary<string, string[]>();
		for (int i = 1; i < lines.Length; i++)
			AddRow(table, lines[i]);
		rows = table;
	}

	static void AddRow(Dictionary<string, string[]> table, string line)
	{
		int comma = line.IndexOf(',');
		if (comma < 0)
			return;
		table[line.Substring(0, comma)] = Cells(line, languages.Length);
	}

	static string[] Cells(string line, int count)
	{
		string[] cells = line.Split(',', count + 1);
		return cells[1..];
	}
}
