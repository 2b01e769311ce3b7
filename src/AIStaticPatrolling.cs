using UnityEngine;

/// <summary>
/// Lässt den Gegner seine Punkte der Reihe nach ablaufen; an jedem Punkt wartet er WaitTime Sekunden.
/// </summary>
public class AIStaticPatrolling : MonoBehaviour
{
	public enum STATICPATROLLINGSTATE
	{
		PS_WAITING,
		PS_PATROLLING
	}

	/* ###### PUBLIC -> Variablen ###### */
	public Vector3[] PatrolPoints;
	public float WaitTime;
	public STATICPATROLLINGSTATE PatrollingState = STATICPATROLLINGSTATE.PS_PATROLLING;

	/* ###### PRIVATE -> Variablen ###### */
	private NavMeshAgent m_Agent;
	private TimeCountManager m_TimeCount = new TimeCountManager();
	protected int m_iPointIndex;

	void Start() 
	{
		m_Agent = this.GetComponent<NavMeshAgent>();
		m_Agent.SetDestination( PatrolPoints[m_iPointIndex] );
	}
	
	void Update() 
	{
		if( PatrollingState == STATICPATROLLINGSTATE.PS_PATROLLING )
		{
			// Am Punkt angekommen: warten
			if( m_Agent.remainingDistance <= 0.01f )
			{
				PatrollingState = STATICPATROLLINGSTATE.PS_WAITING;
				m_TimeCount.Start();
			}
		}
		else if( m_TimeCount.TimePassed >= WaitTime )
		{
			m_iPointIndex = NextPointIndex();
			m_Agent.SetDestination( PatrolPoints[m_iPointIndex] );
			PatrollingState = STATICPATROLLINGSTATE.PS_PATROLLING;
		}
	}

	/// <summary>
	/// Der nächste Punkt der Reihe, nach dem letzten wieder der erste.
	/// </summary>
	protected virtual int NextPointIndex()
	{
		return (m_iPointIndex + 1) % PatrolPoints.Length;
	}
}
