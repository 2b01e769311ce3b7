using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays a level as the start program does: built by Levels, frames stepped with keys held.
static class Game
{
	public static void Load(string level)
	{
		// One empty frame first, so no key of an earlier test counts as held.
		Engine.BuildLevel = name => { };
		Engine.Load("");
		Play(1);
		Engine.quitRequested = false;
		Engine.BuildLevel = Levels.Build;
		Engine.Load(level);
	}

	public static void Play(int frames, params KeyCode[] keys)
	{
		Input.Hold(keys);
		for (int i = 0; i < frames; i++)
			Engine.Step();
	}

	// Plays frame after frame until the condition holds, at most the given number.
	public static void Until(Func<bool> condition, int frames = 500)
	{
		for (int i = 0; i < frames && !condition(); i++)
			Play(1);
		Assert.True(condition());
	}

	public static string Logged(int frames, params KeyCode[] keys)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { Play(frames, keys); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }
	public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	public static Transform Player { get { return GameObject.FindGameObjectWithTag("Player").transform; } }
	public static PlayerMovementScript Movement { get { return Player.GetComponent<PlayerMovementScript>(); } }
	public static string Said(GameObject bubble) { return bubble.GetComponent<TextMesh>().text; }
	public static string PlayerSays { get { return Said(Player.FindChild("Text").gameObject); } }
	public static string Level { get { return Application.loadedLevelName; } }

	public static void Near(float expected, float actual, float within = 0.01f)
	{
		Assert.InRange(actual, expected - within, expected + within);
	}
}
