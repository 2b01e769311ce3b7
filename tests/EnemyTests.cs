/*
 * Checks the Lv01 enemies' colours and patrol points, the pause and restart of TimeCountManager,
 * and the lamp's flicker.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

public class EnemyTests
{
	[Fact]
	public void EnemiesAreRedWhileWaitingAndGreenWhileWalkingToTheirNextPoint()
	{
		Load("Lv01");
		Renderer enemy = Get<Renderer>("Enemy");
		AIDynamicPatrolling dynamic = Get<AIDynamicPatrolling>("Enemy2");
		Play(1);
		Assert.Equal(Color.red, enemy.material.color);
		Play(51);
		Assert.Equal(Color.green, enemy.material.color);
		Assert.Equal(Color.green, Get<Renderer>("Enemy2").material.color);
		Assert.NotEqual(new Vector3(-12, 0, -4), dynamic.NextPointToReach);
		Assert.Contains(dynamic.NextPointToReach, dynamic.PatrolPoints);

		Play(60);
		// Within 60 frames the first enemy reaches (-8, 0, -8) exactly and turns red again to
		// wait.
		Assert.True(enemy.transform.position == new Vector3(-8, 0, -8));
		Assert.Equal(Color.red, enemy.material.color);
		Vector3 reached = dynamic.NextPointToReach;
		Until(() => dynamic.DynamicPatrollingState == AIDynamicPatrolling.DPATROLLINGSTATE.PS_WAITING);
		Assert.True(dynamic.transform.position == reached);
		Until(() => dynamic.DynamicPatrollingState == AIDynamicPatrolling.DPATROLLINGSTATE.PS_PATROLLING);
		Assert.NotEqual(reached, dynamic.NextPointToReach);
		Assert.Contains(dynamic.NextPointToReach, dynamic.PatrolPoints);
		Until(() => enemy.transform.position.z > -8);
		Assert.True(enemy.transform.position.z > -8 && enemy.transform.position.z < -4);
	}

	[Fact]
	public void TheWaitCountStandsStillWhilePausedAndARestartForgetsThePause()
	{
		Load("Lv01");
		// The counter is made directly, on no object. Pause is called before each of the 50 paused
		// frames.
		TimeCountManager count = new TimeCountManager();
		count.Start();
		Play(50);
		for (int i = 0; i < 50; i++)
		{
			count.Pause();
			Play(1);
		}
		// 50 played frames count about 1 and the paused frames add nothing; Start then resets the
		// count, so 50 more frames read 1 again.
		Near(1, count.TimePassed);
		count.Start();
		Play(50);
		Near(1, count.TimePassed);
	}

	[Fact]
	public void LampFlickersWithinItsRange()
	{
		Load("Lv01");
		Light lamp = Get<Light>("Lamp");
		float[] intensities = Enumerable.Range(0, 30).Select(i => { Play(1); return lamp.intensity; }).ToArray();
		Assert.All(intensities, i => Assert.InRange(i, 0.5f, 1f));
		// No two frames in a row give the same intensity.
		for (int i = 1; i < intensities.Length; i++)
			Assert.NotEqual(intensities[i - 1], intensities[i]);
	}
}
