/*
 * Plays a level from console input: Levels.Build is hooked into the engine, the level named by the
 * first argument is loaded, and each typed line holds its keys while the engine steps the given
 * number of frames. After each line, the level, time, player, camera, non-empty texts and panels
 * are printed; reading stops at end of input or once the engine requests quit.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: loads a level (default Intro), then plays frames on typed lines "N [KEY ...]":
/// those keys are held for N frames, and a status block is printed after each line.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		// Set before Load, so that the loaded level is built by Levels.
		Engine.BuildLevel = Levels.Build;
		Engine.Load(args.Length > 0 ? args[0] : "Intro");
		PrintStatus();
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			int frames;
			// A bare number such as "30" leaves this empty, so no key is held for those frames.
			KeyCode[] keys = new KeyCode[words.Length - 1];
			bool read = int.TryParse(words[0], out frames) && frames >= 0;
			for (int i = 1; read && i < words.Length; i++)
				read = Enum.TryParse(words[i], out keys[i - 1]) && Enum.IsDefined(typeof(KeyCode), keys[i - 1]);
			if (!read)
			{
				Console.WriteLine("cannot read \"" + line + "\": type N [KEY ...], e.g. 50 RightArrow");
				continue;
			}
			Input.Hold(keys);
			// Quit is checked every frame, so the remaining frames of the line are dropped.
			for (int i = 0; i < frames && !Engine.quitRequested; i++)
				Engine.Step();
			PrintStatus();
		}
	}

	static void PrintStatus()
	{
		Console.WriteLine("== " + Application.loadedLevelName + "  time " + Time.time.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null)
			Console.WriteLine("player " + player.transform.position);
		if (Camera.main != null)
			Console.WriteLine("camera " + Camera.main.transform.position);
		foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => t.text != ""))
			Console.WriteLine(text.name + ": " + text.text);
		foreach (string text in GUI.drawnTexts)
			Console.WriteLine("panel: " + text);
		if (Engine.quitRequested)
			Console.WriteLine("quit");
	}
}
