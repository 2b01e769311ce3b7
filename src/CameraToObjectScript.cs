/*
 * Moves the main camera from the player to a point above this object, holds it there, then brings
 * it back. While isCameraMoveToObject is set, Update first steps the camera toward the object at
 * cameraZoomHeight. It then counts cameraOnObjectInSec seconds while starting the attached text
 * once, and finally steps toward the player at the height recorded in Start. Arrival clears the
 * flag, unlocks the player's PlayerMovementScript and resets the timer, so the sequence can run
 * again.
 */
using UnityEngine;

public class CameraToObjectScript : MonoBehaviour {
	//	--Objects--
	public bool isCameraMoveToObject;
	public float cameraSpeed;
	public float cameraOnObjectInSec;
	public float cameraZoomHeight;
	
	private float cameraPosY; 		// y value from Camera
	private Transform mainCamera;   // Camera
	
	private float time;
	private GameObject player;
	
	private bool cameraToPlayer;		
	public GameObject textMesh;
	
	// Use this for initialization
	void Start () {
		mainCamera = GameObject.FindGameObjectWithTag ("MainCamera").transform;
		cameraPosY = mainCamera.position.y;
		// A zoom height of 0 counts as unset: the camera keeps its starting height and moves only
		// horizontally.
		if (cameraZoomHeight == 0) {
			cameraZoomHeight = mainCamera.position.y;
		}
	
		player = GameObject.FindGameObjectWithTag ("Player");
		cameraToPlayer = false;
	}

	void Update () {
        if (isCameraMoveToObject) {
            // first move camera to object
            if (mainCamera.position != new Vector3 (transform.position.x, cameraZoomHeight, transform.position.z)  && !cameraToPlayer) {
                // MoveTowards advances at most cameraSpeed * deltaTime per frame. For example,
                // speed 6 at 60 fps gives 0.1 units, and Unity's approximate Vector3 comparison
                // lets the arrival test succeed.
                mainCamera.position = Vector3.MoveTowards (mainCamera.position, new Vector3 (transform.position.x, cameraZoomHeight, transform.position.z), cameraSpeed * Time.deltaTime);
            } else {
                // camera on object for x seconds
                if(time < cameraOnObjectInSec)
                {
                    if (textMesh.GetComponent<TextScript>() != null && !textMesh.GetComponent<TextScript>().start) {
                        textMesh.GetComponent<TextScript>().startText();
                    }
                    time += Time.deltaTime;
                }
                else
                {
                    // move camera back to player
                    cameraToPlayer = true;
                    // Once cameraToPlayer is set, the first branch no longer pulls the camera
                    // toward the object, and the target follows the player's current x and z.
                    mainCamera.position = Vector3.MoveTowards(mainCamera.position, new Vector3(player.transform.position.x, cameraPosY, player.transform.position.z), cameraSpeed * Time.deltaTime);
                    
                    // stop moving
                    if (mainCamera.position == new Vector3(player.transform.position.x, cameraPosY, player.transform.position.z))
                    {
                        isCameraMoveToObject = false;
                        // unlock player
                        player.GetComponent<PlayerMovementScript>().isLockPosition = false;
                        cameraToPlayer = false;
                        time = 0;
                    }
                }
            }
        }
    }
}
