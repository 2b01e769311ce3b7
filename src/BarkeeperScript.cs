using UnityEngine;

public class BarkeeperScript : MonoBehaviour {

	private Animator animator;
	private Vector3 lastPos;

	// Use this for initialization
	void Start () {
		animator = transform.GetComponentInChildren<Animator>();
		lastPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// The animator runs only on frames where the barkeeper moved, so the pose freezes while
		// standing.
		if (lastPos != transform.position)
		{
			animator.enabled = true;
			lastPos = transform.position;
		}
		else if (animator.enabled)
			animator.enabled = false;
	}
}
