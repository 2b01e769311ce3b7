/*
 * Tints the renderer of an AIStaticPatrolling enemy each frame, red while waiting and green
 * otherwise.
 */
using UnityEngine;

public class EnemyAIStaticPatrolling : MonoBehaviour
{
	void Start() 
	{
	
	}
	
	void Update() 
	{
	
		//Farbliche Kennung ob waiting oder Patrolling
		if( this.GetComponent<AIStaticPatrolling>().PatrollingState == AIStaticPatrolling.STATICPATROLLINGSTATE.PS_WAITING )
		{
			this.GetComponent<Renderer>().material.color = Color.red;
		}
		else this.GetComponent<Renderer>().material.color = Color.green;
	}
}
