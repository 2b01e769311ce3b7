/*
 * Plays the bar level Lvl02, and the exits from Lv01, frame by frame with keys held through Game.
 * The tests check that the floors swap with the player's height and that taking the case locks the
 * bar door and readies the barkeeper. They also check that the bar scene starts the barkeeper
 * walking, and that exits change the level and the checkpoint.
 */
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;
using static Game;

public class BarTests
{
	// Up the steps to the case, from the start of the bar level.
	static void TakeTheCase()
	{
		Load("Lvl02");
		Play(167, KeyCode.RightArrow);
		Play(30, KeyCode.DownArrow);
	}

	[Fact]
	public void TheFloorsSwapWithThePlayersHeight()
	{
		Load("Lvl02");
		GameObject top1 = Find("Top1"), ground = Find("EG"), barkeeper = Find("Barkeeper");
		// The test calls this child of Guard2 the cone; its renderer's material is checked for
		// alpha blending.
		GameObject cone = Find("Guard2").transform.FindChild("GameObject").gameObject;
		Play(1);
		Assert.False(top1.activeSelf || barkeeper.activeSelf);
		Play(120, KeyCode.RightArrow);
		// 120 frames of RightArrow carry the player up to the upper floor, at 2.1 within 0.01.
		Near(2.1f, Player.position.y);
		Assert.True(top1.activeSelf && barkeeper.activeSelf && !ground.activeSelf);
		Play(120, KeyCode.LeftArrow);
		Near(0, Player.position.y);
		Assert.True(ground.activeSelf && !top1.activeSelf && !barkeeper.activeSelf);
		Assert.False(cone.GetComponent<Renderer>().sharedMaterial.IsKeywordEnabled("_ALPHABLEND_ON"));

		// haveCase is set directly rather than by the pickup, so the second climb and descent run
		// the with-case path: the barkeeper stays active, the cone is hidden, and its material is
		// switched to SrcAlpha blending.
		Movement.haveCase = true;
		Play(120, KeyCode.RightArrow);
		Play(120, KeyCode.LeftArrow);
		Assert.True(barkeeper.activeSelf && !cone.activeSelf);
		Material material = cone.GetComponent<Renderer>().sharedMaterial;
		Assert.Equal((int)BlendMode.SrcAlpha, material.GetInt("_SrcBlend"));
		Assert.True(material.IsKeywordEnabled("_ALPHABLEND_ON"));
	}

	[Fact]
	public void TakingTheCaseClosesAndLocksTheBarDoorAndReadiesTheBarkeeper()
	{
		Load("Lvl02");
		GameObject theCase = Find("Case");
		DoorScript barDoor = Get<DoorScript>("BarDoor");
		Transform doorSprite = barDoor.transform.FindChild("doorSprite");
		Play(167, KeyCode.RightArrow);
		Play(30, KeyCode.DownArrow);
		Assert.Equal("Got the case.", PlayerSays);
		Assert.True(Movement.haveCase);
		Assert.False(theCase.activeSelf);
		Assert.True(Player.FindChild("agent042Case").gameObject.activeSelf);
		Assert.False(Player.FindChild("agent042").gameObject.activeSelf);
		Transform text = Find("Barkeeper").transform.FindChild("Text");
		Assert.True(text.gameObject.activeSelf);
		Assert.Equal(new[] { "You made it, 042.", "Drinks are on the house." }, text.GetComponent<TextScript>().textZeilen);
		Assert.Null(text.GetComponent<ActionScript>().textZeilen);
		Assert.True(barDoor.isLocked);
		// The door is still swinging shut, so its yaw lies strictly between 1 and 89; after 60
		// more frames it reads 0.
		Assert.InRange(doorSprite.rotation.eulerAngles.y, 1, 89);
		Play(60);
		Near(0, doorSprite.rotation.eulerAngles.y);
		Assert.True(Get<BoxCollider>("BarWithCase").enabled);
	}

	[Fact]
	public void WithTheCaseTheBarkeeperTalksWhenThePlayerWalksToHer()
	{
		TakeTheCase();
		GameObject text = Find("Barkeeper").transform.FindChild("Text").gameObject;
		Play(60, KeyCode.UpArrow);
		Assert.Equal("You made it, 042.", Said(text));
		Play(50);
		Assert.Equal("Drinks are on the house.", Said(text));
	}

	[Fact]
	public void AtTheBarTheGuardsLookAwayAndTheBarkeeperStartsWalking()
	{
		TakeTheCase();
		GameObject bar = Find("BarWithCase"), barkeeper = Find("Barkeeper");
		// The player is put beside the bar, and 30 frames of DownArrow walk him into it.
		Player.position = new Vector3(-1, 0, 0);
		Play(30, KeyCode.DownArrow);
		Assert.Equal("Time for a drink.", PlayerSays);
		Assert.False(Find("Guard2").transform.FindChild("GameObject").gameObject.activeSelf);
		// The barkeeper's NPCScript switches on between 135 and 145 frames after the line is
		// spoken.
		Play(135);
		Assert.False(barkeeper.GetComponent<NPCScript>().enabled);
		Play(10);
		Assert.True(barkeeper.GetComponent<NPCScript>().enabled && barkeeper.GetComponent<BarkeeperScript>().enabled);
		Assert.False(bar.activeSelf);

		Animator animator = barkeeper.transform.FindChild("Sprite").GetComponent<Animator>();
		Vector3 start = barkeeper.transform.position;
		Play(3);
		Assert.True(animator.enabled && barkeeper.transform.position != start);
		// Until gives the barkeeper at most 500 frames to reach a point and stop; two frames later
		// the sprite's animator is off.
		Until(() => !barkeeper.GetComponent<NPCScript>().isEnabled());
		Play(2);
		Assert.False(animator.enabled);
	}

	[Fact]
	public void ExitsChangeTheLevelAndSetTheCheckpoint()
	{
		Load("Lv01");
		Play(1);
		Player.position = new Vector3(-5, 0, 0);
		// Walking left from (-5, 0, 0) in Lv01 loads Lvl02 and sets checkpoint 2.
		Play(10, KeyCode.LeftArrow);
		Assert.Equal("Lvl02", Level);
		Assert.Equal(2, GameScript.lastCheckpoint);

		Play(1);
		Player.position = new Vector3(-6, 0, 8.5f);
		// Standing at (-6, 0, 8.5) gives GameOver within two frames, and Return there loads Lvl02
		// again.
		Play(2);
		Assert.Equal("GameOver", Level);
		Play(1, KeyCode.Return);
		Assert.Equal("Lvl02", Level);

		Play(1);
		Player.position = new Vector3(0, 0, 4);
		// The upward exit from (0, 0, 4) ends on EndScreen and sets the checkpoint back to 0.
		Play(10, KeyCode.UpArrow);
		Assert.Equal("EndScreen", Level);
		Assert.Equal(0, GameScript.lastCheckpoint);
	}
}
