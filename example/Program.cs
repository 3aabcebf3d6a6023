using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Console start: registers the scenes, loads "EcranStart" and reads commands from standard input
/// (list, click N, back, wait S, level N, quit; scene NAME loads a scene directly, seed N makes
/// the deals repeatable for a replayed session).
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.RegisterAll();
		Run(() => { Host.LoadScene("EcranStart"); for (int i = 0; i < 5; i++) Host.Step(); });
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
					List<GameObject> entries = ScreenListing.Entries();
					int n;
					if (!int.TryParse(arg, out n) || n < 1 || n > entries.Count)
					{
						Console.WriteLine("no entry " + arg);
						continue;
					}
					Run(() => { Host.Click(entries[n - 1]); for (int i = 0; i < 5; i++) Host.Step(); });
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
					Console.WriteLine("commands: list, click N, back, wait S, level N, quit");
					continue;
			}
			if (!Host.QuitRequested)
				Print();
		}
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
