/*
 * Checks the intro film, the start and game-over screens, and the player's movement by loading
 * scenes through the static Game helpers, advancing play a set number of steps with keys held, and
 * asserting on scene objects. Some tests write static fields such as GameScript.lastCheckpoint
 * that outlive a single test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class ScreenTests
{
	[Fact]
	public void IntroPlaysTheFilmWithItsSoundThenLoadsStartScreen()
	{
		Load("Intro");
		Play(1);
		MovieScript intro = Get<MovieScript>("Movie");
		Assert.Same(intro.movie, Get<RawImage>("Movie").texture);
		Assert.Same(intro.movie.audioClip, Get<AudioSource>("Movie").clip);
		Assert.True(Get<AudioSource>("Movie").isPlaying);
		// After 1 + 98 = 99 steps the intro is still showing, and two more steps load StartScreen.
		Play(98);
		Assert.Equal("Intro", Level);
		Play(2);
		Assert.Equal("StartScreen", Level);
	}

	[Fact]
	public void ScreensLockTheCursorAndReturnLoadsTheCheckpointsLevel()
	{
		Load("StartScreen");
		Play(1);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.False(Cursor.visible);
		Play(1, KeyCode.Return);
		Assert.Equal("Lv01", Level);

		// The index is the checkpoint value, so checkpoint 1 reloads GameOver itself.
		string[] loads = { "Lv01", "GameOver", "Lvl02" };
		for (int checkpoint = 0; checkpoint < 3; checkpoint++)
		{
			GameScript.lastCheckpoint = checkpoint;
			Load("GameOver");
			Play(1, KeyCode.Return);
			Assert.Equal(loads[checkpoint], Level);
		}
		// Reset because a static field keeps its value into later tests.
		GameScript.lastCheckpoint = 0;

		Load("GameOver");
		Play(1, KeyCode.Escape);
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void PlayerWalksSneaksAndRunsAtHisSpeeds()
	{
		Load("Lv01");
		Transform sprite = Player.FindChild("agent042");
		AudioSource[] sounds = Player.GetComponents<AudioSource>();
		// Walking covers 3 units in 50 steps, about 0.06 per step.
		Play(50, KeyCode.RightArrow);
		Near(3, Player.position.x);
		Near(90, sprite.rotation.eulerAngles.z);
		Assert.True(!sounds[0].mute && sounds[1].mute);

		// Sneaking covers 0.6 in 20 steps (0.03 per step), dims the sprite and mutes both sources.
		Play(20, KeyCode.UpArrow, KeyCode.LeftControl);
		Near(0.6f, Player.position.z);
		Near(180, sprite.rotation.eulerAngles.z);
		Near(0.7f, sprite.GetComponent<SpriteRenderer>().color.a);
		Assert.True(sounds[0].mute && sounds[1].mute);

		// Running adds 1.2 in 10 steps (0.12 per step) and unmutes only the second source.
		Play(10, KeyCode.UpArrow, KeyCode.LeftShift);
		Near(1.8f, Player.position.z);
		Near(1, sprite.GetComponent<SpriteRenderer>().color.a);
		Assert.True(sounds[0].mute && !sounds[1].mute);

		// A fresh sprite makes it visible whether one idle step replaces the walking frame.
		Sprite walking = sprite.GetComponent<SpriteRenderer>().sprite = new Sprite();
		Play(1);
		Assert.False(sprite.GetComponent<Animator>().enabled);
		Assert.NotSame(walking, sprite.GetComponent<SpriteRenderer>().sprite);

		Movement.isLockPosition = true;
		Play(10, KeyCode.RightArrow);
		Near(3, Player.position.x);
	}
}
