using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Console start: registers the scenes, loads "EcranStart" and reads commands from standard input
/// (list, click N, type N TEXT, back, wait S, level N, quit; scene NAME loads a scene directly,
/// seed N makes the deals repeatable for a replayed session).
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.RegisterAll();
		Run(() => { Host.LoadScene("EcranStart"); Host.Run(1f); });
		Print();
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0 || parts[0].StartsWith("#"))
				continue;
			if (Console.IsInputRedirected)
				Console.WriteLine("> " + line.Trim());
			string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
			switch (parts[0])
			{
				case "list":
					break;
				case "click":
					GameObject clicked = Entry(arg);
					if (clicked == null)
						continue;
					Run(() => { Host.Click(clicked); for (int i = 0; i < 5; i++) Host.Step(); });
					break;
				case "type":
					// As typing into that field would: the text of line N's label.
					string[] typed = arg.Split(new[] { ' ' }, 2);
					GameObject field = Entry(typed[0]);
					if (field == null)
						continue;
					if (field.GetComponent<UILabel>() == null)
					{
						Console.WriteLine("no text on " + typed[0]);
						continue;
					}
					field.GetComponent<UILabel>().text = typed.Length > 1 ? typed[1] : string.Empty;
					break;
				case "back":
					Run(() => { Host.PressKey(KeyCode.Escape); Host.Step(); });
					break;
				case "wait":
					float s;
					if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out s))
					{
						Console.WriteLine("wait SECONDS");
						continue;
					}
					Run(() => Host.Run(s));
					break;
				case "level":
					int level;
					if (!int.TryParse(arg, out level))
					{
						Console.WriteLine("level N");
						continue;
					}
					PlayerPrefs.SetInt("Level", level);
					Console.WriteLine("Level " + level);
					continue;
				case "seed":
					int seed;
					if (!int.TryParse(arg, out seed))
					{
						Console.WriteLine("seed N");
						continue;
					}
					UnityEngine.Random.InitState(seed);
					Console.WriteLine("Seed " + seed);
					continue;
				case "scene":
					Run(() => { Host.LoadScene(arg); Host.Step(); });
					break;
				case "quit":
					return;
				default:
					Console.WriteLine("commands: list, click N, type N TEXT, back, wait S, level N, seed N, scene NAME, quit");
					continue;
			}
			if (!Host.QuitRequested)
				Print();
		}
	}

	/// <summary>
	/// Line n of the screen listing, or null (said on the console) when there is none.
	/// </summary>
	static GameObject Entry(string n)
	{
		List<GameObject> entries = ScreenListing.Entries();
		int i;
		if (int.TryParse(n, out i) && i >= 1 && i <= entries.Count)
			return entries[i - 1];
		Console.WriteLine("no entry " + n);
		return null;
	}

	static void Run(Action action)
	{
		try
		{
			action();
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + e);
		}
	}

	static void Print()
	{
		string listing = ScreenListing.Render();
		if (listing.Length > 0)
			Console.WriteLine(listing);
		Console.WriteLine("[scene " + Host.CurrentScene + "]");
	}
}
