// The example host: plays the engine's part for the game's scripts, reading commands from standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start(args.Length > 0 ? args[0] : "PlayerPrefs.json");
		Print();
		string line;
		// Stops on a quit request from the game, at end of input, or on a line reading quit;
		// Engine.Quit runs in every case.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
			// The limit of 2 keeps spaces in the argument, so "click Play Again" clicks the text
			// "Play Again".
			string[] words = line.Trim().Split(' ', 2);
			string rest = words.Length > 1 ? words[1] : "";
			switch (words[0]) {
			case "frames":
				Host.Frames(int.Parse(rest));
				break;
			case "click":
				if (!Host.Click(rest)) {
					Console.Error.WriteLine("No active button shows '" + rest + "'");
				}
				break;
			case "key":
				Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
				break;
			case "push":
				string[] p = rest.Split(' ');
				// Arguments are side, dy per frame and frame count; dy parses with a dot in any
				// locale.
				Host.Push(p[0], float.Parse(p[1], CultureInfo.InvariantCulture), int.Parse(p[2]));
				break;
			case "enter":
				if (!Host.Enter(rest)) {
					Console.Error.WriteLine("No active object named '" + rest + "'");
				}
				break;
			// continue skips Print, so blank or unknown lines print no new state.
			case "":
				continue;
			default:
				Console.Error.WriteLine("Commands: frames N, click TEXT, key NAME, push left|right|both DY N, enter NAME, quit");
				continue;
			}
			Print();
		}
		Engine.Quit();
	}

	static void Print()
	{
		Console.WriteLine("scene " + Application.loadedLevelName);
		foreach (string text in Host.Texts()) {
			Console.WriteLine(text);
		}
		Console.Out.Flush();
	}
}
