/*
 * Checks Lv01's NPC and Guard1 by playing frames with keys held. The NPC walks its NavPointNative
 * chain, runs and stops. The guard sees the player unless a wall, sneaking, the angle or the
 * distance hides him, its vision cone mesh is cut by the wall, and it hears footsteps. Seen
 * reloads the level for each case and reports whether GameOver followed.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class GuardTests
{
	// Within the NPC's minDistance of the point.
	static bool At(Transform body, NavPointNative point)
	{
		return (body.position - point.transform.position).magnitude <= 0.1f;
	}

	[Fact]
	public void TheNPCWalksItsPointsRunningTheirActionsRoundAndRound()
	{
		Load("Lv01");
		NPCScript npc = Get<NPCScript>("NPC");
		Transform body = npc.transform;
		NavPointNative np1 = Get<NavPointNative>("NP1"), np2 = Get<NavPointNative>("NP2");
		// The NPC starts disabled, and enabling it starts its walk.
		npc.enabled = true;
		Until(() => !npc.isEnabled());
		Assert.True(At(body, np1));
		Assert.False(body.FindChild("TestAsset_NPC").GetComponent<Animator>().enabled);
		Play(45);
		// At NP1 it holds yaw 0 for 45 frames, is turning 30 frames later, and faces 90 within 2
		// degrees when it walks on.
		Near(0, body.rotation.eulerAngles.y);
		Play(30);
		Assert.InRange(body.rotation.eulerAngles.y, 10, 80);
		Until(() => npc.isEnabled());
		Near(90, body.rotation.eulerAngles.y, 2);

		Until(() => !npc.isEnabled() && At(body, np2));
		// None of NP1's actions read as finished once the NPC has moved on, so the next round runs
		// them again.
		Assert.All(np1.actions, action => Assert.False(action.isFinished()));
		Until(() => npc.isEnabled());
		NavMeshAgent agent = npc.GetComponent<NavMeshAgent>();
		// The agent takes runSpeed within two frames of run(true, 0.5f), and is back at speed 30
		// frames later.
		npc.run(true, 0.5f);
		Play(2);
		Assert.Equal(npc.runSpeed, agent.speed);
		Play(30);
		Assert.Equal(npc.speed, agent.speed);
		Until(() => At(body, np1));
	}

	[Fact]
	public void WithoutLoopTheNPCStopsAtTheEndOfItsChain()
	{
		Load("Lv01");
		NPCScript npc = Get<NPCScript>("NPC");
		npc.loop = false;
		npc.enabled = true;
		string log = Logged(500);
		// Logged captures the console over 500 frames. No exception appears, and NP2 is logged
		// exactly once.
		Assert.DoesNotContain("Exception", log);
		Assert.True(At(npc.transform, Get<NavPointNative>("NP2")));
		Assert.Single(log.Split('\n'), line => line.Contains("NP: NP2"));
	}

	[Fact]
	public void WalkingIntoThePhoneTriggerStartsTheNPC()
	{
		Load("Lv01");
		Transform npc = Find("NPC").transform;
		Play(34, KeyCode.RightArrow);
		Play(40, KeyCode.UpArrow);
		Assert.False(Find("Desk").transform.FindChild("phoneRinging").gameObject.activeSelf);
		Assert.True(npc.GetComponent<NPCScript>().enabled);
		Assert.True(npc.FindChild("TestAsset_NPC").GetComponent<Animator>().enabled);
		Vector3 start = npc.position;
		Play(5);
		Assert.True(npc.position != start);
	}

	// Puts the player at (x, 0, z) before Guard1, waiting at GP1 and turned to the given yaw.
	static bool Seen(float x, float z, float guardYaw, params KeyCode[] keys)
	{
		Load("Lv01");
		// One frame with the keys held first; then the guard's yaw and the player's position are
		// forced, and two more frames give the guard time to see.
		Play(1, keys);
		Find("Guard1").transform.rotation = Quaternion.Euler(new Vector3(0, guardYaw, 0));
		Player.position = new Vector3(x, 0, z);
		Play(2, keys);
		return Level == "GameOver";
	}

	[Fact]
	public void AGuardSeesAPlayerInFrontUnlessAWallSneakingTheAngleOrTheDistanceHidesHim()
	{
		Assert.True(Seen(6, -2, 0));
		Assert.True(Seen(4, -2, 0));
		// Each false case is one hider from the test name: the wall at yaw 270, sneaking with
		// LeftControl, and two spots outside the angle or the distance.
		Assert.False(Seen(2.5f, -5, 270));
		Assert.False(Seen(6, -2, 0, KeyCode.LeftControl));
		Assert.False(Seen(9, -3, 0));
		Assert.False(Seen(6, -0.5f, 0));
	}

	[Fact]
	public void TheWallHidesThePlayerThoughAPlantStandsOnEachSideOfIt()
	{
		Load("Lv01");
		// The build is replaced with the normal build followed by two halfsized plants at x 5 and
		// 3.4 on the line z = -5; the player at x 2.5 on that line must still stay hidden.
		Engine.BuildLevel = name =>
		{
			Levels.Build(name);
			foreach (float x in new[] { 5f, 3.4f })
			{
				GameObject plant = new GameObject("Plant");
				plant.tag = "halfsized";
				plant.transform.position = new Vector3(x, 0.6f, -5);
				plant.AddComponent<BoxCollider>().size = new Vector3(0.4f, 1.2f, 1);
			}
		};
		Engine.Load("Lv01");
		Play(1);
		Find("Guard1").transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
		Player.position = new Vector3(2.5f, 0, -5);
		Play(2);
		Assert.Equal("Lv01", Level);
	}

	[Fact]
	public void TheVisionConeTurnsWithTheGuardAndStopsAtTheWall()
	{
		Load("Lv01");
		Play(1);
		Find("Guard1").transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
		Play(1);
		Mesh cone = Find("GameObject").GetComponent<MeshFilter>().mesh;
		// The cone mesh has 10 vertices and 24 triangle indices, that is 8 triangles. Vertex 1 is
		// cut to a length of 4.
		Assert.Equal(10, cone.vertices.Length);
		Assert.Equal(24, cone.triangles.Length);
		Assert.True(cone.vertices[5] == new Vector3(0, 0, 1.8f));
		Near(4, cone.vertices[1].magnitude);
	}

	[Fact]
	public void AWalkingGuardHearsFootstepsAndTurnsTowardsThemButNotSneaking()
	{
		foreach (bool sneaking in new[] { true, false })
		{
			Load("Lv01");
			GuardScript guard = Get<GuardScript>("GameObject");
			Transform body = guard.transform.parent;
			Until(() => body.position.x > 7);
			// The player is put 2 units along z from the walking guard, then walks left for 5
			// frames sneaking or 2 frames not.
			Player.position = body.position + new Vector3(0, 0, 2);
			string log = sneaking ? Logged(5, KeyCode.LeftArrow, KeyCode.LeftControl) : Logged(2, KeyCode.LeftArrow);
			Assert.Equal(!sneaking, log.Contains("huh?! (Guard Sound)"));
			Assert.Equal(!sneaking, guard.hearsPlayer);
		}
		Transform guardBody = Find("Guard1").transform;
		Vector3 toPlayer = Player.position - guardBody.position;
		// After the non-sneaking round, up to 300 sneaking frames let the guard stop hearing; by
		// then it faces the player within 2 degrees.
		for (int i = 0; i < 300 && Get<GuardScript>("GameObject").hearsPlayer; i++)
			Play(1, KeyCode.LeftControl);
		Assert.False(Get<GuardScript>("GameObject").hearsPlayer);
		Near(0, Vector3.Angle(guardBody.forward, toPlayer), 2);
	}
}
