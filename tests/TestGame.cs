using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's game the way a player does, with a save file made of the given lines.
static class TestGame {
	public const string NoEvents = "http://127.0.0.1:9/giftcode/event";
	// A base damage that kills any enemy in one tap (the save keeps it when its version matches).
	public const string Strong = "BaseDmg=1000000000000000000000000000000";
	public static string SaveFile = Path.Combine(Path.GetTempPath(), "taporcs-test.save");

	public static void Start(params string[] save) {
		StartWith(NoEvents, save);
	}

	public static void StartWith(string eventUrl, params string[] save) {
		File.WriteAllLines(SaveFile, save);
		Random.InitState(1);
		Host.Start(SaveFile, eventUrl);
		Run("wait 0.3");
	}

	// Quits the game (it saves) and starts it again from the same save file.
	public static void Restart() {
		Engine.Quit();
		Random.InitState(1);
		Host.Start(SaveFile, NoEvents);
		Run("wait 0.3");
	}

	public static string Run(params string[] commands) {
		return string.Join("\n", commands.Select(Host.Execute));
	}

	public static string Text(string name) {
		return Engine.FindAll<Text>().First(t => t.name == name).text;
	}

	public static bool Shown(string name) {
		return Engine.FindAll<Component>().Any(c => c.name == name);
	}

	public static string Saved(string key) {
		return File.ReadAllLines(SaveFile).Last(l => l.StartsWith(key + "=")).Substring(key.Length + 1);
	}
}
