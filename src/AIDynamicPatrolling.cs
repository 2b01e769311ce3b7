using UnityEngine;

/// <summary>
/// Wie AIStaticPatrolling, aber jeder nächste Punkt wird zufällig gewählt, nie der, an dem der Gegner steht.
/// </summary>
public class AIDynamicPatrolling : AIStaticPatrolling
{
	public enum DPATROLLINGSTATE
	{
		PS_WAITING,
		PS_PATROLLING
	}

	/* ###### PUBLIC -> Eigenschaften ###### */
	public DPATROLLINGSTATE DynamicPatrollingState
	{
		get { return PatrollingState == STATICPATROLLINGSTATE.PS_WAITING ? DPATROLLINGSTATE.PS_WAITING : DPATROLLINGSTATE.PS_PATROLLING; }
	}

	/// <summary>
	/// Der Punkt, zu dem der Gegner gerade läuft.
	/// </summary>
	public Vector3 NextPointToReach
	{
		get { return PatrolPoints[m_iPointIndex]; }
	}

	protected override int NextPointIndex()
	{
		int index = Random.Range(0, PatrolPoints.Length - 1);
		return index >= m_iPointIndex ? index + 1 : index;
	}
}
