/*
 * Drives the player to the Lv01 office door and checks the door's swing, sounds, lock, key pickup,
 * panel texts and keyhole camera. Each test reads the door's state through OfficeDoor and its
 * doorSprite's world yaw.
 */
using UnityEngine;
using Xunit;
using static Game;

public class DoorTests
{
	static DoorScript OfficeDoor { get { return Get<DoorScript>("OfficeDoor"); } }
	static float DoorYaw { get { return OfficeDoor.transform.FindChild("doorSprite").rotation.eulerAngles.y; } }

	// From the start, into the office door's left trigger.
	static void WalkToTheDoor()
	{
		Load("Lv01");
		Play(62, KeyCode.RightArrow);
	}

	[Fact]
	public void XSwingsTheDoorOpenFromEitherSideAndShut()
	{
		WalkToTheDoor();
		// The office door starts locked, so this unlocks it without fetching the key.
		OfficeDoor.isLocked = false;
		AudioSource[] sounds = OfficeDoor.GetComponents<AudioSource>();
		Play(1, KeyCode.X);
		// The first sound starts, and the office ceilings hide, on the same frame as X.
		Assert.True(sounds[0].isPlaying);
		Assert.False(Find("Office").transform.FindChild("ceilings").gameObject.activeSelf);
		Play(1);
		Near(1, DoorYaw);
		Play(59);
		Near(90, DoorYaw);
		Play(1, KeyCode.X);
		Play(30);
		// The closing sound, sounds[1], starts only once the door is fully shut, not halfway.
		Assert.False(sounds[1].isPlaying);
		Play(30);
		Near(0, DoorYaw);
		Assert.True(sounds[1].isPlaying);

		// From the far side, at x = 5.8, the door swings the other way, to yaw 270.
		Player.position = new Vector3(5.8f, 0, 0);
		Play(1);
		Play(1, KeyCode.X);
		Play(60);
		Near(270, DoorYaw);
	}

	[Fact]
	public void ADoorOutsideAnyRoomOpensToo()
	{
		WalkToTheDoor();
		OfficeDoor.isLocked = false;
		// Detached from its room, the door is placed at (5, 0, 0) and still opens to 90.
		OfficeDoor.transform.parent = null;
		OfficeDoor.transform.position = new Vector3(5, 0, 0);
		Play(1, KeyCode.X);
		Play(60);
		Assert.True(OfficeDoor.isOpen);
		Near(90, DoorYaw);
	}

	[Fact]
	public void ALockedDoorStaysShutAndThePlayerWantsAKey()
	{
		WalkToTheDoor();
		Play(1, KeyCode.X);
		Play(1);
		Assert.Equal("Hmmm...\nMaybe I can find a key", PlayerSays);
		Assert.False(OfficeDoor.isOpen);
		Near(0, DoorYaw);
		Assert.Contains("Locked", GUI.drawnTexts);
	}

	[Fact]
	public void TheKeyUnlocksTheOfficeDoor()
	{
		Load("Lv01");
		GameObject key = Find("Key");
		Play(26, KeyCode.DownArrow);
		Play(1);
		Assert.False(OfficeDoor.isLocked);
		Assert.True(Movement.haveKey);
		Assert.Equal("The office key.", PlayerSays);
		Assert.False(key.activeSelf);

		Play(26, KeyCode.UpArrow);
		Play(62, KeyCode.RightArrow);
		Play(1, KeyCode.X);
		Assert.True(OfficeDoor.isOpen);
	}

	[Fact]
	public void ThePanelShowsTheDoorsTextWhileThePlayerStandsInItsTrigger()
	{
		WalkToTheDoor();
		Assert.Equal(new[] { "Open door", "Look through the keyhole" }, GUI.drawnTexts);
		Play(1, KeyCode.X);
		Assert.Equal(new[] { "Locked", "Look through the keyhole" }, GUI.drawnTexts);
		OfficeDoor.isLocked = false;
		Play(1);
		Play(1, KeyCode.X);
		Assert.Equal("Close door", GUI.drawnTexts[0]);
		Play(20, KeyCode.LeftArrow);
		Assert.Empty(GUI.drawnTexts);
	}

	[Fact]
	public void HoldingYAtTheKeyholeShowsTheRoomAndReleasingItBringsTheCameraBack()
	{
		WalkToTheDoor();
		Transform camera = Camera.main.transform;
		TriggerScript keyhole = Get<TriggerScript>("doorTriggerLeft");
		Play(40, KeyCode.Y);
		// After 40 frames of holding Y, getKeyDown reads 46.8 within 0.1, and the office is not
		// shown yet; 60 more frames show it and lock the player.
		Near(46.8f, keyhole.getKeyDown(), 0.1f);
		Assert.DoesNotContain("Look through the keyhole", GUI.drawnTexts);
		Assert.False(Get<RoomScript>("Office").isShow);

		Play(60, KeyCode.Y);
		Assert.True(Get<RoomScript>("Office").isShow);
		Assert.True(Movement.isLockPosition);
		Assert.True(camera.position.x > 3.8f && camera.position.y < 10);

		Play(100);
		// 100 frames after Y is released, the camera is back exactly at (3.72, 10, 0).
		Assert.True(camera.position == new Vector3(3.72f, 10, 0));
		Assert.False(Movement.isLockPosition);
	}
}
