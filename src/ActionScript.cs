/*
 * Dispatches trigger events by a string: it toggles doors, shows rooms and moves the camera,
 * starts speech text, picks up keys and cases, and changes scenes. Speech settings set on this
 * component are copied into the player's TextScript by checkSpeechBubbles before the text starts.
 * The player is reached as the parent of playerText, which Start looks up when it is not set in
 * the scene. The "Text", "key", "case" and "endBar" cases rely on playerText being found.
 */
using UnityEngine;
//Trigger verschiedene Aktionen
public class ActionScript : MonoBehaviour
{
	/* ###### Declarations ###### */

	/*	Speicher für welche Tür wird geöffnet wenn Schlüssel aufgelesen wird
		(kann nur in der Scene gesetzt werden) */
	public GameObject doorToOpen_OnKey;

	/*	Text über Kopf des Spielers */
	public string[] textZeilen;
    public float[] waitBetweenTextInSec;

    public GameObject playerText;

	public bool isPlayerTextBoxLeft;
	public bool isLockPlayer;


	/* ###### Functions ###### */
	void Start ()
	{
		// The lookup needs an object tagged Player with a child named "Text"; otherwise playerText
		// stays null.
		if(playerText == null)
		{
			GameObject tempPlayer = GameObject.FindGameObjectWithTag("Player");
			if(tempPlayer != null && tempPlayer.transform.FindChild("Text") != null)
			{
				playerText = GameObject.FindGameObjectWithTag("Player").transform.FindChild("Text").gameObject;
			}
		}
	}
	
	void Update ()
	{		
	}

	public void action (string objString, GameObject TriggerObj, string key)
	{
		switch (objString)
		{
		case "door":
            // Key "x" always toggles the door; the other keys matter only for keyhole doors whose
            // parent sits under a RoomScript.
            if (key == "x")
            {
                TriggerObj.GetComponentInParent<DoorScript>().triggerDoor(TriggerObj);
            }
            else
            {
                if (TriggerObj.transform.parent.GetComponentInParent<RoomScript>() != null)
                {

                    if (TriggerObj.GetComponentInParent<DoorScript>().iskeyhole)
                    {
                        // "y" shows a hidden room, "yCameraMoveIn" needs the room shown, and
                        // "yCameraMoveOut" needs the camera already on the room.
                        if (key == "y" && !TriggerObj.transform.parent.GetComponentInParent<RoomScript>().isShow)
                            TriggerObj.transform.parent.GetComponentInParent<RoomScript>().showRoom();
                        if (key == "yCameraMoveIn" && TriggerObj.transform.parent.GetComponentInParent<RoomScript>().isShow)
                            TriggerObj.transform.parent.GetComponentInParent<RoomScript>().moveCameraIn();
                        if (key == "yCameraMoveOut" && TriggerObj.transform.parent.GetComponentInParent<RoomScript>().isCameraOnRoom)
                            TriggerObj.transform.parent.GetComponentInParent<RoomScript>().moveCameraOut();
                    }
                }
            }
			break;
		
		case "dead":
		{
        	break;
		}
	
		case "Text":
			// KeyCaseScript can silence this text once the player holds the key or the case.
			if (transform.GetComponent<KeyCaseScript>() != null)
			{
	        	GameObject player = playerText.transform.parent.gameObject;
				if (transform.GetComponent<KeyCaseScript>().deactivateWithKey
				    && player.GetComponent<PlayerMovementScript>().haveKey)
					break;
	            if(transform.GetComponent<KeyCaseScript>().deactivateWithCase
				   && player.GetComponent<PlayerMovementScript>().haveCase)
					break;
			}			
			checkSpeechBubbles();
			if (transform.GetComponent<TextScript>() != null)
				transform.GetComponent<TextScript>().startText();
			// Talking to the object named Boss also turns off a sibling named phoneRinging.
			if(transform.name == "Boss" && transform.parent.FindChild("phoneRinging"))
			{
				transform.parent.FindChild("phoneRinging").gameObject.SetActive(false);
			}
	    break;

		case "key":	
        	// The linked door is unlocked before the player is flagged as holding the key, and the
        	// key object is hidden.
        	openDoor();
        	playerText.transform.parent.GetComponent<PlayerMovementScript>().haveKey = true;
            TriggerObj.SetActive(false);
		break;

        case "case":
			getCase();
	        playerText.transform.parent.GetComponent<PlayerMovementScript>().haveCase = true;
            TriggerObj.SetActive(false);	
			// Picking up the case enables the collider on BarWithCase and tells its
			// HaveCaseScript.
			GameObject caseBar = GameObject.Find("BarWithCase");
			caseBar.GetComponent<BoxCollider>().enabled = true;
			caseBar.GetComponent<HaveCaseScript>().haveCase();
        	break;
        
		case "changeScene":
			// Lv01 leads to Lvl02 with checkpoint 2, and Lvl02 leads to EndScreen with checkpoint
			// 0; any other scene does nothing.
			if(Application.loadedLevelName == "Lv01")
			{
				//dirty so ist die aktuelle Scene auch für den Checkpoint verwendbar (sonst hardgecoded)
				Application.LoadLevel("Lvl02");
				GameScript.setLastCheckpoint(2);
			}
			else if (Application.loadedLevelName == "Lvl02")
			{
				Application.LoadLevel("EndScreen");
				GameScript.setLastCheckpoint(0);
			}
			break;
		
		case "endBar":
			checkSpeechBubbles();
			TriggerObj.GetComponent<HaveCaseScript>().enterBar();
			break; 
		
		default:
			break;
		}
	}

	/// <summary>
	/// Picking up the case only shows this component's speech text.
	/// </summary>
	private void getCase () 
	{		   
		this.checkSpeechBubbles ();
	}

	private void openDoor ()
	{
		// Clearing triedToOpen along with isLocked resets the door's attempt state; without a
		// linked door nothing happens and no text is shown.
		if (doorToOpen_OnKey != null)
		{
			doorToOpen_OnKey.GetComponent<DoorScript>().triedToOpen = false;
			doorToOpen_OnKey.GetComponent<DoorScript>().isLocked = false;
            this.checkSpeechBubbles();
		}
	}

	private void checkSpeechBubbles()
	{
		// Both arrays must be set, since TextScript uses the lines together with their wait times.
		if (this.textZeilen != null 
            && this.waitBetweenTextInSec != null)
        {
            TextScript textScript = this.playerText.GetComponent<TextScript>();
            textScript.textZeilen = this.textZeilen;
            textScript.waitBetweenTextInSec = this.waitBetweenTextInSec;
            textScript.LockPlayer = this.isLockPlayer;
            textScript.isTextBoxLeft = this.isPlayerTextBoxLeft;
            textScript.startText();
		}
	}
}
