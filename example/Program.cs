/*
 * Reads --save and --events option pairs, ignoring a trailing unpaired argument, and starts the
 * host. It then passes each standard-input line to Host.Execute until input ends, printing any
 * output and reporting exceptions without stopping.
 */
using System;
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		string save = null, events = "http://127.0.0.1:5080/giftcode/event?platform=android";
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--save") save = args[i + 1];
			else if (args[i] == "--events") events = args[i + 1];
		}
		Host.Start(save, events);
		string line;
		while ((line = Console.ReadLine()) != null) {
			try {
				string output = Host.Execute(line);
				if (output.Length > 0) Console.WriteLine(output);
			} catch (Exception e) {
				Console.WriteLine("error: " + e);
			}
		}
		Engine.Quit();
	}
}
