/*
 * Swings a door sprite open or shut when a trigger is hit, or shows a hint while the door is
 * locked. triggerDoor chooses the motion: changeDoor 4 closes, while 2 opens to +90 and 3 opens to
 * -90, picked by the trigger's name. FixedUpdate then steps angleDoor 1.5 degrees per physics step
 * and rotates the doorSprite beside the stored trigger. At 0 or ±90 it settles changeDoor to 1 and
 * drops the trigger. Start derives the angle from isOpen and finds the player's Text child for the
 * hint.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour {

    
    public bool isOpen;
    public bool isLocked;
    public bool triedToOpen;
    public bool iskeyhole;
	public string TxtIsOpen;
	public string TxtIsClose;
	public string TxtIsLocked;
    public string TxtKeyhole;
    
    private float angleDoor;
	private int changeDoor; //0 = nothing, 1 = getOpen, 2 = openLeft, 3 = openRight, 4 = getClose
	private GameObject doorCollider;
	/// <summary>
	/// Y rotation of the door's parent, truncated to whole degrees and added to angleDoor, so the
	/// swing is relative to how the door frame is placed.
	/// </summary>
	private int angleParent;
    public bool getKey;
    private GameObject playerText;
    

    // Use this for initialization
    void Start () {
		if (isOpen) {
			angleDoor = 90.0f;
		} else {
			angleDoor = 0.0f;
		}
        GameObject _player = GameObject.FindGameObjectWithTag("Player");
		if (_player != null && _player.transform.FindChild("Text") != null)
			playerText = GameObject.FindGameObjectWithTag("Player").transform.FindChild("Text").gameObject;
    }
    
    // Update is called once per fixed frame-rate frame
    void FixedUpdate() {
		// Closing heads toward 0 from either side: from -90 this block adds, and from +90 the next
		// block subtracts.
		if ((changeDoor == 2 && angleDoor < 90.0f) || (changeDoor == 4 && angleDoor < 0.0f)) {
			angleDoor += 1.5f;
		}
		if ((changeDoor == 4 && angleDoor > 0.0f) ||(changeDoor == 3 && angleDoor > -90.0f)) {
			angleDoor -= 1.5f;
		}
		if (doorCollider) {
			doorCollider.transform.parent.FindChild("doorSprite").transform.rotation = Quaternion.Euler(new Vector3(0.0f, (int)angleDoor + angleParent, 0.0f));
		}
		// 1.5 is exact in binary floating point, so the steps land exactly on 0 or ±90 (0 to 90
		// takes 60 steps). This block also runs on every step while the door rests.
		if (angleDoor == 0 || angleDoor == 90 || angleDoor == -90) {
			if (changeDoor == 4)
            {
                // The close sound needs a second AudioSource on this object.
                if (GetComponents<AudioSource>()[1])
		            GetComponents<AudioSource>()[1].Play();
            }
			changeDoor = 1;
			doorCollider = null;
		}
    }

    // Update is called once per frame
    void Update () {
        
    }
    
    public void triggerDoor(GameObject doorCollider) {
        // The lock is read from the DoorScript on the trigger's parent.
        if(!doorCollider.transform.parent.GetComponent<DoorScript>().isLocked) {
			angleParent = (int)doorCollider.transform.parent.rotation.eulerAngles.y;
            this.doorCollider = doorCollider;
            if(isOpen) {
				changeDoor = 4;
            } else {
                // Opening reveals the enclosing room if it is still hidden.
                if (doorCollider.transform.GetComponentInParent<RoomScript>() && !doorCollider.transform.GetComponentInParent<RoomScript>().isShow)
					doorCollider.transform.parent.GetComponentInParent<RoomScript>().showRoom();
				// Only a trigger named doorTriggerLeft swings to +90; any other name swings to
				// -90.
				if (doorCollider.name == "doorTriggerLeft") {
					changeDoor = 2;
				} else{
					changeDoor = 3;
				}
				if(changeDoor == 2 || (changeDoor == 3 && GetComponents<AudioSource>()[1]))
                	GetComponents<AudioSource>()[0].Play();
            }
			// The state flips at trigger time, so a second trigger mid-swing reverses direction
			// from the current angle.
			isOpen = !isOpen;
		} else {
            // The hint is shown only when getKey is set, but triedToOpen is recorded either way.
            if(getKey) {
                playerText.GetComponent<TextScript>().textZeilen = new string[1] {"Hmmm...NEWLINEMaybe I can find a key"};
                playerText.GetComponent<TextScript>().waitBetweenTextInSec = new float[1] {2.0f};
                playerText.SetActive(true);
				playerText.GetComponent<TextScript>().startText();
            }
            triedToOpen = true;
		}
    }
}
