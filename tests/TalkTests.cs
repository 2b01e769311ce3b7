/*
 * Checks speech bubbles in Lv01: the boss conversation that holds the player still, the camera pan
 * to the safe, the note, and a hand-started bubble. Each test moves the player with held keys,
 * then reads the displayed text through Said and PlayerSays.
 */
using UnityEngine;
using Xunit;
using static Game;

public class TalkTests
{
	[Fact]
	public void BossTalksLineByLineWhileThePlayerIsHeld()
	{
		Load("Lv01");
		// Forty steps up take the player into the boss conversation.
		Play(40, KeyCode.UpArrow);
		GameObject boss = Find("Boss");
		Assert.Equal("On my way.", PlayerSays);
		Assert.Equal("Agent 042, listen.", Said(boss));
		Assert.False(Find("Desk").transform.FindChild("phoneRinging").gameObject.activeSelf);
		float z = Player.position.z;
		// While the boss talks, holding down leaves z unchanged.
		Play(10, KeyCode.DownArrow);
		Near(z, Player.position.z);

		Until(() => !boss.activeSelf);
		Assert.Equal("", Said(boss));
		Assert.Equal("", PlayerSays);
		Assert.False(boss.transform.FindChild("BackgroundTexture").gameObject.activeSelf);
		// Once the boss is gone, 10 steps down move 0.6, the walking rate.
		Play(10, KeyCode.DownArrow);
		Near(z - 0.6f, Player.position.z);
	}

	[Fact]
	public void AfterBossFirstLineTheCameraPansToTheSafeAndBack()
	{
		Load("Lv01");
		Play(40, KeyCode.UpArrow);
		GameObject boss = Find("Boss");
		Transform camera = Camera.main.transform;
		// The camera pans to the safe at height 10.
		Until(() => camera.position == new Vector3(-4, 10, 5));
		Play(1);
		Assert.Equal("The case was here.", Said(Find("SafeText")));
		Play(45);
		Assert.True(camera.position == new Vector3(-4, 10, 5));
		Assert.Equal("Agent 042, listen.", Said(boss));

		// The next boss line waits until the camera is back 10 units above the player.
		Until(() => camera.position == Player.position + new Vector3(0, 10, 0));
		Assert.Equal("Agent 042, listen.", Said(boss));
		Play(2);
		Assert.Equal("The case is in the bar.\nBring it back.", Said(boss));
	}

	[Fact]
	public void TheNoteSpeaksOnlyUntilThePlayerHasTheKey()
	{
		Load("Lv01");
		Play(30, KeyCode.LeftArrow);
		Assert.Equal("Locked offices.\nI need a key.", PlayerSays);
		Play(110);
		// This round trip ends back at the note, which now says nothing.
		Play(30, KeyCode.RightArrow);
		Play(26, KeyCode.DownArrow);
		Play(60);
		Play(26, KeyCode.UpArrow);
		Play(30, KeyCode.LeftArrow);
		Assert.Equal("", PlayerSays);
	}

	[Fact]
	public void AnEmptyLineIsAPauseAndALeftBubbleIsMirrored()
	{
		Load("Lv01");
		Play(1);
		TextScript bubble = Player.FindChild("Text").GetComponent<TextScript>();
		GameObject background = bubble.transform.FindChild("BackgroundTexture").gameObject;
		// The empty first line shows no background for its 0.5 second wait.
		bubble.textZeilen = new[] { "", "Psst." };
		bubble.waitBetweenTextInSec = new[] { 0.5f, 0.5f };
		bubble.isTextBoxLeft = true;
		// The fields are set before startText so it reads the new lines.
		bubble.startText();
		Play(10);
		Assert.False(background.activeSelf);
		Play(20);
		Assert.Equal("Psst.", PlayerSays);
		Assert.True(background.activeSelf);
		// A left bubble mirrors its background with x scale -1.
		Assert.Equal(-1, background.transform.localScale.x);
		Near(1.6f, bubble.transform.localPosition.x);
	}
}
