/*
 * Shows a sequence of text lines in a TextMesh on a background bubble, each for its own wait time.
 * After startText sets start, Update shows textZeilen[textPos], adds up time and moves on once the
 * time exceeds waitBetweenTextInSec[textPos]. At one chosen line it can start a
 * CameraToObjectScript move and hold until that move's flag clears. After the last line it clears
 * the text, unlocks the player, may deactivate another object and deactivates itself. While it
 * runs, LockPlayer is copied into the player's isLockPosition every frame.
 */
using UnityEngine;

public class TextScript : MonoBehaviour {
	public string[] textZeilen;
	public float[] waitBetweenTextInSec;
	float time;
	public bool start;
	int textPos;
	public bool LockPlayer;
	GameObject player;
	GameObject backgroundTexture;
	public GameObject moveCameraTo;
	/// <summary>
	/// Index of the line where the camera move starts; set to -1 when there is no target so it
	/// never matches.
	/// </summary>
	public int moveCameraAfterTextElementNr;
	public GameObject gameObjSetInactive;
	public bool inactiveAfterText;
	bool startMoveCamera;

	public bool isTextBoxLeft;
	float bubbleSpeechStartX;
	Quaternion startRotation;
	Vector3 startLocalPos;

	public GameObject textFromNPC;
	// Use this for initialization
	void Start () {
		time = 0;

		// Only as many lines as there are wait times are converted, so both arrays are expected to
		// be the same length.
		for(int i = 0; i < waitBetweenTextInSec.Length; i++){
			textZeilen[i] = textZeilen[i].Replace("NEWLINE", "\n");
		}
		textPos = 0;
		transform.GetComponent<TextMesh>().text = string.Empty;
		player = GameObject.FindGameObjectWithTag("Player");
		backgroundTexture = transform.FindChild("BackgroundTexture").gameObject;
		backgroundTexture.SetActive(false);
		if(moveCameraTo == null){
			moveCameraAfterTextElementNr = -1;
		}
		startMoveCamera = false;
		// Saved so the text can return to its right-side x when the bubble flips back.
		bubbleSpeechStartX = transform.localPosition.x;
		startRotation = transform.rotation;
		startLocalPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if(start){
			// An empty line hides the bubble and acts as a silent pause.
			if(textZeilen[textPos] == string.Empty){
				if(backgroundTexture.activeInHierarchy){
					backgroundTexture.SetActive(false);
				}
			}else{
				backgroundTexture.SetActive(true);
				// A flip runs only when the scale sign disagrees with isTextBoxLeft. Negating
				// scale x mirrors the bubble, and because the scale is now negative, Lv01 moves
				// the text right by 1.1 times its size and Lvl02 moves it left by 4 times.
				if(isTextBoxLeft && backgroundTexture.transform.localScale.x > 0){
					backgroundTexture.transform.localScale = new Vector3(backgroundTexture.transform.localScale.x * (-1), 
					                                                     backgroundTexture.transform.localScale.y, 
					                                                     backgroundTexture.transform.localScale.z);
					if(Application.loadedLevelName == "Lv01"){
						transform.localPosition = new Vector3(transform.localPosition.x - backgroundTexture.transform.localScale.x*1.1f, 
					                                      transform.localPosition.y, 
					                                      transform.localPosition.z);
					}else if(Application.loadedLevelName == "Lvl02"){
						transform.localPosition = new Vector3(transform.localPosition.x + backgroundTexture.transform.localScale.x*4f, 
						                                      transform.localPosition.y, 
						                                      transform.localPosition.z);
					}
				}else if(backgroundTexture.transform.localScale.x < 0 && !isTextBoxLeft){
					backgroundTexture.transform.localScale = new Vector3(backgroundTexture.transform.localScale.x * (-1), 
					                                                     backgroundTexture.transform.localScale.y, 
					                                                     backgroundTexture.transform.localScale.z);
					transform.localPosition = new Vector3(bubbleSpeechStartX, 
					                                      transform.localPosition.y, 
					                                      transform.localPosition.z);
				}
			}

			player.GetComponent<PlayerMovementScript>().isLockPosition = LockPlayer;
			if(waitBetweenTextInSec.Length != textPos && time > waitBetweenTextInSec[textPos]){
				if(moveCameraTo == null){
					time = 0f;
					textPos += 1;
				}else if(moveCameraAfterTextElementNr == textPos && !startMoveCamera){
					startMoveCamera = true;
					moveCameraTo.GetComponent<CameraToObjectScript>().isCameraMoveToObject = true;
				}else if(!moveCameraTo.GetComponent<CameraToObjectScript>().isCameraMoveToObject){
					time = 0f;
					textPos += 1;
				}

				// Resets textPos and startMoveCamera so a later startText plays from the
				// beginning.
				if(textZeilen.Length == textPos){
					if(inactiveAfterText && gameObjSetInactive != null){
						gameObjSetInactive.SetActive(false);
					}
					transform.GetComponent<TextMesh>().text = string.Empty;
					textPos = 0;
					startMoveCamera = false;
					player.GetComponent<PlayerMovementScript>().isLockPosition = false;
					backgroundTexture.SetActive(false);
					start = false;
					transform.gameObject.SetActive(false);
				}
			}else{
				transform.GetComponent<TextMesh>().text = textZeilen[textPos];
				time += Time.deltaTime;
			}
		}else{
			if(backgroundTexture.activeInHierarchy){
				backgroundTexture.SetActive(false);
			}
		}
	}

	/// <summary>
	/// With textFromNPC set, the parent is placed beside that NPC: x offset -1.336 for a left
	/// bubble or 0.48 for a right one, height fixed at 1.2, z plus 0.15. If a local ActionScript
	/// has playerText, its lines, waits and side are copied into that TextScript, which starts
	/// alongside this one. The NEWLINE pass runs again because textZeilen may have been assigned
	/// after Start, as is done here.
	/// </summary>
	public void startText(){
		if(textFromNPC != null){
			float outsideViewPlayer = isTextBoxLeft ? -1.336f : 0.48f;
			transform.parent.position = new Vector3(textFromNPC.transform.position.x + outsideViewPlayer,
			                                        1.2f, 
			                                        textFromNPC.transform.position.z + 0.150f);
			if(transform.GetComponent<ActionScript>() != null && transform.GetComponent<ActionScript>().playerText != null){
				ActionScript a = transform.GetComponent<ActionScript>();
				TextScript textScript = a.playerText.GetComponent<TextScript>();
				textScript.textZeilen = a.textZeilen;
				textScript.waitBetweenTextInSec = a.waitBetweenTextInSec;
				textScript.isTextBoxLeft = a.isPlayerTextBoxLeft;
				textScript.startText();
			}
		}
		for(int i = 0; i < waitBetweenTextInSec.Length; i++){
			textZeilen[i] = textZeilen[i].Replace("NEWLINE", "\n");
		}
		start = true;
		transform.gameObject.SetActive(true);
	}
}
