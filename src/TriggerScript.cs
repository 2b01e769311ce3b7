/*
 * Sits on trigger objects and is called by PlayerMovementScript when the player enters, stays in
 * or leaves them. onTriggerEnter dispatches by tag: text, pickup and scene triggers fire their
 * ActionScript at once, "startNPC" starts an NPC, and children of a "door" become the current
 * TriggerObj with the UI box shown. While TriggerObj is set, Update turns x and y key presses into
 * ActionScript.action calls. On a keyhole door, holding y fills keyDown up to 90 before the "y"
 * action fires. Leaving clears the target and resets the UI counters.
 */
using UnityEngine;

public class TriggerScript : MonoBehaviour {

	GameObject TriggerObj;
	string objString;
	float keyDown;
	DoorScript doorScript;
	UIBoxScript uiBox;
	/// <summary>
	/// The y key is used only when the parent DoorScript is a keyhole.
	/// </summary>
	bool haveY;
	Color[] texPix;
	public bool setInactiveAfterEnter;
	public bool setNextTimeInactive;

	// Use this for initialization
	void Start () {
		if(GameObject.FindGameObjectWithTag ("canvas") != null){
			uiBox = GameObject.FindGameObjectWithTag ("canvas").GetComponent<UIBoxScript>();
		}

		if(transform.parent != null && transform.parent.GetComponentInParent<DoorScript>() != null){
			doorScript = transform.parent.GetComponentInParent<DoorScript>();			
			if(transform.parent.GetComponentInParent<DoorScript>().iskeyhole == true){
				haveY = true;
			}else{
				haveY = false;
			}
		}

		keyDown = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(TriggerObj != null){
			// GetKeyDown is checked before GetKey, so the frame y is pressed only calls keyDownY,
			// and the hold branch runs on the frames after.
			if(Input.GetKeyDown("y") && haveY){
				uiBox.keyDownY();
				uiBox.setKeyActive('y');
			}else if(Input.GetKeyDown("x")){
				TriggerObj.GetComponentInParent<ActionScript>().action(objString, TriggerObj, "x");
				uiBox.setKeyActive('x');
			}else if(Input.GetKey("y") && haveY){
				uiBox.setKeyActive('y');
				// keyDown grows by about 60 per second, so reaching 90 takes about 1.5 s, and only
				// while the room is hidden. After that, or if the room is already shown, "y" fires
				// every held frame, as does "yCameraMoveIn".
				if(keyDown < 90f && transform.parent.GetComponentInParent<RoomScript>() && !transform.parent.GetComponentInParent<RoomScript>().isShow){
					uiBox.guiFadeOut = false;
					uiBox.guiShow = true;
					keyDown += Time.deltaTime*60;
					uiBox.keyDown = keyDown;
					uiBox.fadeKeyDown = keyDown;
				}else{
					uiBox.guiFadeOut = true;
					TriggerObj.GetComponentInParent<ActionScript>().action(objString, TriggerObj, "y");
				}
				TriggerObj.GetComponentInParent<ActionScript>().action(objString, TriggerObj, "yCameraMoveIn");
			}

			if(Input.GetKeyUp("x")){
				uiBox.setKeyInactive('x');
			}

			// Releasing y sends "yCameraMoveOut" and zeroes the hold progress here and in the UI.
			if(Input.GetKeyUp("y") && haveY){
				uiBox.setKeyInactive('y');
				TriggerObj.GetComponentInParent<ActionScript>().action(objString, TriggerObj, "yCameraMoveOut");
				keyDown = 0f;
				uiBox.keyDown = 0f;
				uiBox.guiFadeOut = true;
			}		
		}
	}

	public void hideText(){
		TriggerObj = null;
		uiBox.guiShow = false;
	}

	public void setKeyDown(float keyD){
		keyDown = keyD;
	}

	public float getKeyDown(){
		return keyDown;
	}

	public void onTriggerEnter(GameObject colGameObj){
		// setNextTimeInactive swallows exactly one enter and then clears itself.
		if(!setNextTimeInactive){
			if(colGameObj.tag == "Text"){
				// The ActionScript is taken from the object itself, or else from its nearest
				// parent.
				if(colGameObj.GetComponent<ActionScript>() != null){
					colGameObj.GetComponent<ActionScript>().action(colGameObj.tag, colGameObj, colGameObj.tag);
				}else{
					colGameObj.GetComponentInParent<ActionScript>().action(colGameObj.tag, colGameObj, colGameObj.tag);
				}
				if(setInactiveAfterEnter){
					gameObject.SetActive(false);
				}
			}else if(colGameObj.tag == "key" || colGameObj.tag == "case" || colGameObj.tag == "changeScene" || colGameObj.tag == "endBar"){
				colGameObj.GetComponent<ActionScript>().action(colGameObj.tag, colGameObj, colGameObj.tag);
				if(setInactiveAfterEnter){
					gameObject.SetActive(false);
				}
			}else if(colGameObj.tag == "startNPC"){
				colGameObj.GetComponent<StartNPCScript>().StartNPC();
			}else if(colGameObj.transform.parent != null && colGameObj.transform.parent.tag == "door"){
				uiBox.showUI(colGameObj);
				objString = colGameObj.transform.parent.tag;
				TriggerObj = colGameObj;
				uiBox.onTriggerList.Add(colGameObj.gameObject);
			}else{
				TriggerObj = colGameObj;
				objString = colGameObj.tag;
			}
		}else{
			setNextTimeInactive = false;
		}
	}

	/// <summary>
	/// Sets the door target and UI again every frame the player stays inside.
	/// </summary>
	public void onTriggerStay(GameObject colGameObj){
		if(colGameObj.transform.parent != null && colGameObj.transform.parent.tag == "door"){
			uiBox.showUI(colGameObj);
			objString = colGameObj.transform.parent.tag;
			TriggerObj = colGameObj;
		}
	}

	/// <summary>
	/// Only door children are handled: hold progress is reset, the text hidden and the entry
	/// removed from onTriggerList.
	/// </summary>
	public void exitTrigger(Collider col){
		if(col.transform.parent != null && col.transform.parent.tag == "door"){
			col.gameObject.GetComponent<TriggerScript>().setKeyDown(0f);
			col.gameObject.GetComponent<TriggerScript>().hideText();
			uiBox.onTriggerList.Remove(col.gameObject);
			uiBox.guiFadeOut = false;
			uiBox.keyDown = 0f;
		}
	}
}
