/*
 * Shows debug visuals for an AIDynamicPatrolling enemy: each frame the renderer turns red while
 * waiting and green otherwise, and a white line is drawn to its next target point.
 */
using UnityEngine;

public class EnemyAIDynamicPatrolling : MonoBehaviour
{
	void Start() 
	{
	
	}
	
	void Update() 
	{
	
		//Farbliche Kennung ob waiting oder Patrolling
		if( this.GetComponent<AIDynamicPatrolling>().DynamicPatrollingState == AIDynamicPatrolling.DPATROLLINGSTATE.PS_WAITING )
		{
			this.GetComponent<Renderer>().material.color = Color.red;
		}
		else this.GetComponent<Renderer>().material.color = Color.green;
		//Routen debugder
		Debug.DrawLine( this.transform.position, this.GetComponent<AIDynamicPatrolling>().NextPointToReach , Color.white );
	}
}
