/*
 * Shows or hides a room's ceiling and zooms the main camera toward the room. moveCameraIn locks
 * the player and lets Update move the camera toward a point above the room at cameraZoomHeight.
 * moveCameraOut sends it back toward the player's position at the original height. Motion stops,
 * and the player is unlocked, once the camera's x and z match the player's.
 */
using UnityEngine;

public class RoomScript : MonoBehaviour {

	public bool isShow;
	public bool isCameraOnRoom;
	public float speedCameraIn;
	public float speedCameraOut;
	public float cameraZoomHeight;
	GameObject ceiling;
	Transform mainCamera;
	Vector3 moveTo;
	public bool animate;
	public GameObject stair;
	float cameraPosY;
	GameObject player;

	// Use this for initialization
	void Start () {
		ceiling = transform.FindChild("ceilings").gameObject;
		if(isShow){
			ceiling.SetActive(false);
		}
		// A zero speed in the inspector falls back to 0.8 in and 2.0 out.
		if(speedCameraIn == 0){
			speedCameraIn = 0.8f;
		}
		if(speedCameraOut == 0){
			speedCameraOut = 2.0f;
		}
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
		cameraPosY = mainCamera.position.y;
		// The inspector value is an offset turned into an absolute height here, e.g. camera at 10
		// with offset -4 gives 6.
		cameraZoomHeight = mainCamera.position.y + cameraZoomHeight;
		if(stair){
			// The stair is visible only if the room starts shown.
			stair.SetActive(transform.gameObject.GetComponent<RoomScript>().isShow);
		}
		player = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
		if(animate){
			if(isCameraOnRoom){
				mainCamera.position = Vector3.MoveTowards(mainCamera.position, 
				                                          new Vector3(transform.position.x, cameraZoomHeight, transform.position.z), 
				                                          speedCameraIn * Time.deltaTime);
			}else{
				mainCamera.position = Vector3.MoveTowards(mainCamera.position, 
				                                          new Vector3(moveTo.x, cameraPosY, moveTo.z), 
				                                          speedCameraOut * Time.deltaTime);
			}
			// Ends the animation only when the camera is over the player, which the return move
			// reaches exactly because MoveTowards stops on its target.
			if(mainCamera.position == new Vector3(player.transform.position.x, mainCamera.position.y, player.transform.position.z)){
				animate = false;
				player.GetComponent<PlayerMovementScript>().isLockPosition = false;
			}
		}

	}

	/// <summary>
	/// Covers the room again; the stair is left as it is.
	/// </summary>
	public void hideRoom(){
		ceiling.SetActive(true);
		isShow = false;
	}
	public void showRoom(){
		if(stair){
			stair.SetActive(true);
		}
		ceiling.gameObject.SetActive(false);
		isShow = true;
	}

	public void moveCameraIn(){
		// The player stays locked until Update finds the camera back over them.
		player.GetComponent<PlayerMovementScript>().isLockPosition = true;
		moveTo = mainCamera.transform.position;
		isCameraOnRoom = true;
		animate = true;
	}

	public void moveCameraOut(){
		// The return target is the player's x and z at the moment of the call.
		moveTo = player.transform.position;
		isCameraOnRoom = false;
		animate = true;
	}
}
