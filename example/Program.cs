using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the engine's part through the engine stand-in. It loads the level named as its
/// argument (Boot without one), then takes a player's input from standard input, one command a
/// line, until the input ends or the game quits.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Levels.Register();
		Engine.Load(args.Length > 0 ? args[0] : "Boot");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			switch (words[0])
			{
				case "wait": Engine.Run(Number(words[1])); break;
				case "tap": Engine.Tap(words.Length > 2 ? new Vector3(Number(words[1]), Number(words[2]), 0) : new Vector3(Screen.width / 2f, Screen.height / 2f, 0)); break;
				case "key": Engine.Hold(Enum.Parse<KeyCode>(words[1])); break;
				case "send": GameObject.Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null); break;
				case "enter":
				case "exit": Engine.Touch(GameObject.Find(words[1]), GameObject.Find(words[2]), words[0] == "enter"); break;
				case "load": Application.LoadLevel(words[1]); Engine.Frame(); break;
				case "show": Show(); break;
				default: Console.WriteLine("commands: wait SECONDS, tap [X Y], key NAME, send OBJECT METHOD [VALUE], enter A B, exit A B, load LEVEL, show"); break;
			}
		}
	}

	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	static void Show()
	{
		if (GameManager.instance != null) Console.WriteLine($"state {Game.gameState}, score {GameManager.instance.currentScore}, coins {GameManager.instance.currentCoins}");
		foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy)) Console.WriteLine($"  {o.name} {o.transform.position}");
	}
}
