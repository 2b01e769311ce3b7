/*
 * Draws an immediate-mode GUI prompt box beside a door trigger and places it on screen from the
 * world positions of the trigger, its opposite trigger and their shared parent. showUI stores the
 * trigger and its parent and turns drawing on. OnGUI then calls printBox once, or once per listed
 * trigger when several triggers are listed and the first is not a double door. printBox sizes the
 * box by whether keyhole text exists and shows the door state text and X and Y icons. While
 * fadeKeyDown is above 5 it shows a progress bar whose fill fades out instead.
 */
using UnityEngine;

public class UIBoxScript : MonoBehaviour
{
    
	public float keyDown;
	/// <summary>
	/// Above 5 this switches the lower row to the progress bar; the fill width is fadeKeyDown *
	/// 1.44, so 90 gives 129.6 px, close to the 130 px border.
	/// </summary>
	public float fadeKeyDown;
	public bool guiShow;
	Transform TriggerTransParent;
	Texture2D guiTex;
	Texture2D oldTex;
	public bool guiFadeOut;
	GUIStyle gStyleFill, gStyleBorder;
	
	public Texture2D uiBoxBorder;
	public Texture2D uiBoxTexture;
	public Texture2D uiBoxTextureHalf;
	GUIStyle guiBoxStyle;

	public Texture2D uiXActive;
	public Texture2D uiX;
	public Texture2D uiYActive;
	public Texture2D uiY;

	GUIStyle uiXStyle;
	GUIStyle uiYStyle;
	GUIStyle uiWhiteText;

	float uiBoxPosX;
	float uiBoxPosY;

	GameObject objTrigger;

	public System.Collections.Generic.List<GameObject> onTriggerList;
	bool doubleDoors;

	/// <summary>
	/// Index 0 is white at alpha 0.2, used for dimmed text; index 1 is white at alpha 0.8, used for
	/// normal text and the bar fill, and its alpha drops during the fade.
	/// </summary>
	Color[] texPix;

	int textureWidth;
	int textureHeight;

	// Use this for initialization
	void Start () {
		keyDown = 0.0f;
		guiShow = false;
		guiFadeOut = false;

		texPix = new Color[2];
		texPix[0] = Color.white;
		texPix[0].a = 0.2f;

		texPix[1] = Color.white;
		texPix[1].a = 0.8f;

		guiTex = new Texture2D(1, 1);
		guiTex.SetPixel(1, 1, texPix[1]);
		guiTex.Apply();

		oldTex = new Texture2D(1, 1);
		oldTex.SetPixel(1, 1, texPix[0]);
		oldTex.wrapMode = TextureWrapMode.Repeat;
		oldTex.Apply();

		gStyleFill = new GUIStyle();
		gStyleFill.normal.background = guiTex;

		gStyleBorder = new GUIStyle();
		gStyleBorder.normal.background = uiBoxBorder;

		guiBoxStyle = new GUIStyle();
		guiBoxStyle.normal.background = uiBoxTexture;

		uiXStyle = new GUIStyle();
		uiXStyle.normal.background = uiX;

		uiYStyle = new GUIStyle();
		uiYStyle.normal.background = uiY;

		uiWhiteText = new GUIStyle();
		uiWhiteText.normal.textColor = texPix[1];
		uiWhiteText.fontSize = 15;

		uiBoxPosX = 0.0f;
		uiBoxPosY = 0.0f;

		onTriggerList = new System.Collections.Generic.List<GameObject>();
		objTrigger = null;

		doubleDoors = false;

		// The full box is 200 by 74; printBox shrinks the height to 42 when there is no keyhole
		// text.
		textureWidth = 200;
		textureHeight = 74;

	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnGUI()
	{
		if(guiShow){
			// If the first trigger is tagged doubleDoor, one box is drawn for the stored trigger.
			// Otherwise each trigger gets its own box, and the shared fields are left pointing at
			// the last trigger.
			if(onTriggerList.Count > 1){
				if(onTriggerList[0].CompareTag("doubleDoor"))
				{
					doubleDoors = true;
					printBox();
				}
				else{
					doubleDoors = false;
					onTriggerList.ForEach((trigger) => 
					{
						TriggerTransParent = trigger.transform.parent;
						objTrigger = trigger;
						printBox();
					});
				}
			}
			else {
				doubleDoors = false;
				printBox();
			} 
		}
	}

	public void printBox()
	{
		// The else-if restores the full texture only when the height is not already 74.
		if (getKeyholeTxt() == string.Empty) {
			guiBoxStyle.normal.background = uiBoxTextureHalf;
			textureHeight = 42;
		}
		else if(textureHeight != 74)
		{
			guiBoxStyle.normal.background = uiBoxTexture;
			textureHeight = 74;
		}

		// This runs after the height is chosen because the position depends on textureHeight.
		setUIBoxPos();


		GUI.BeginGroup(new Rect(uiBoxPosX, uiBoxPosY, textureWidth, textureHeight), GUIContent.none, guiBoxStyle);

		if(TriggerTransParent.GetComponent<DoorScript>().isOpen) uiWhiteText.normal.textColor = texPix[1]; 
		GUI.Box(new Rect(52,11,122,20), getDoorText(), uiWhiteText);
		GUI.Box(new Rect(10,10,22,22), GUIContent.none, uiXStyle);



		// The bar appears only when the parent has a RoomScript above it whose isShow is false.
		if(fadeKeyDown > 5.0f && TriggerTransParent.GetComponentInParent<RoomScript>() && !TriggerTransParent.GetComponentInParent<RoomScript>().isShow)
		{

			// Each call lowers alpha by 0.006, so fading from 0.8 to below 0.05 takes about 125
			// GUI calls.
			if(texPix[1].a < 0.05f) guiFadeOut = false;

			if(guiFadeOut)
			{
				texPix[1].a -= 0.006f;
				guiTex.SetPixel(1, 1, texPix[1]);
				guiTex.Apply();
			}

			// When no fade is running and keyDown is 0, the bar is reset to an empty width and
			// full alpha.
			if(!guiFadeOut && keyDown == 0.0f)
			{
				fadeKeyDown = 0.0f;
				if(texPix[1].a != 0.8f)
				{
					texPix[1].a = 0.8f;
					guiTex.SetPixel(1, 1, texPix[1]);
					guiTex.Apply();
				}
			}

			GUI.Box(new Rect (52,49,130,8), GUIContent.none, gStyleBorder);
			GUI.Box(new Rect (52,49,fadeKeyDown * 1.44f,8), GUIContent.none, gStyleFill);
		}
		else {

			if(TriggerTransParent.GetComponent<DoorScript>().isOpen) uiWhiteText.normal.textColor = texPix[0];
			else uiWhiteText.normal.textColor = texPix[1]; 

			GUI.Box(new Rect(52,42,102,20), getKeyholeTxt(), uiWhiteText);
		}
		
		GUI.Box(new Rect(10,42,22,22), GUIContent.none, uiYStyle);


		GUI.EndGroup();
	}

	public void setUIBoxPos()
	{
		// The opposite trigger is doorTriggerLeft unless the current trigger's name contains
		// doorTriggerLeft.
		Transform objTriggerOpposit = TriggerTransParent.FindChild("doorTriggerLeft");

		if(objTrigger.name.Contains("doorTriggerLeft")) objTriggerOpposit = TriggerTransParent.FindChild("doorTriggerRight");

		Vector3 tmpGuiPosOpposit = WorldToGuiPoint(objTriggerOpposit.position);
		Vector3 tmpGuiPosTop = WorldToGuiPoint(TriggerTransParent.position);

		float tmpX = tmpGuiPosOpposit.x;
		float tmpY = tmpGuiPosOpposit.y;

		// Opposite within 10 px horizontally: the box is centred over it (x 400 gives 300). For
		// double doors it sits 100 px left of the leftmost trigger.
		if(tmpX < WorldToGuiPoint(objTrigger.transform.position).x + 10 && tmpX > WorldToGuiPoint(objTrigger.transform.position).x - 10)
		{
			uiBoxPosX = tmpX - textureWidth / 2;
			if(doubleDoors){
				if(WorldToGuiPoint(onTriggerList[0].transform.position).x < WorldToGuiPoint(onTriggerList[1].transform.position).x){
					uiBoxPosX = WorldToGuiPoint(onTriggerList[0].transform.position).x - 100.0f;
				}
				else uiBoxPosX = WorldToGuiPoint(onTriggerList[1].transform.position).x - 100.0f;
			}
			// 74 / 1.25f gives 59.2. textureHeight / 6 is integer division, so 74 gives 12 and 42
			// gives 7.
			if(tmpGuiPosTop.y > tmpY) uiBoxPosY = tmpY - textureHeight / 1.25f;
			else uiBoxPosY = tmpY - (textureHeight / 6);
			return;
		}
		
		// Otherwise the box is centred vertically on the opposite trigger and placed on the side
		// away from the parent.
		uiBoxPosY = tmpY - textureHeight / 2;
		if(doubleDoors){
			if(WorldToGuiPoint(onTriggerList[0].transform.position).y < WorldToGuiPoint(onTriggerList[1].transform.position).y){
				uiBoxPosY = WorldToGuiPoint(onTriggerList[0].transform.position).y - 10.0f;
			}
			else uiBoxPosY = WorldToGuiPoint(onTriggerList[1].transform.position).y - 10.0f;
		}

		if(tmpGuiPosTop.x > tmpX) uiBoxPosX = tmpX - textureWidth;
		else uiBoxPosX = tmpX;

	}

	float getDoubleDoorX(){
		// Returns half the signed horizontal gap; for x values 500 and 300 it returns 100.
		float tmpX = WorldToGuiPoint(onTriggerList[0].transform.position).x - WorldToGuiPoint(onTriggerList[1].transform.position).x;
		tmpX = tmpX/2;
		return tmpX;
	}

	public void keyDownY()
	{
		// Restores the full fill alpha and dims the text.
		if(texPix[1].a != 0.8f)
		{
			texPix[1].a = 0.8f;
			guiTex.SetPixel(1, 1, texPix[1]);
			guiTex.Apply();
		}

		uiWhiteText.normal.textColor = texPix[0];
	}

	public void setKeyActive(char key)
	{
		// Any character other than 'y' or 'x' is ignored.
		if(key == 'y')
		{
			uiYStyle.normal.background = uiYActive;
			uiWhiteText.normal.textColor = texPix[0];
		}
		else if(key == 'x'){
			uiXStyle.normal.background = uiXActive;
		}
	}

	public void setKeyInactive(char key)
	{
		if(key == 'y')
		{
			uiYStyle.normal.background = uiY;
			uiWhiteText.normal.textColor = texPix[1];
		}
		else if(key == 'x'){
			uiXStyle.normal.background = uiX;
		}
	}

	public void keyDownX()
	{
		uiXStyle.normal.background = uiXActive;
	}

	public string getKeyholeTxt()
	{
		string tmpStr = string.Empty;

		// The text is empty unless a RoomScript is found and the door has a keyhole; empty text
		// gives the half-height box.
		if(TriggerTransParent.GetComponentInParent<RoomScript>() && TriggerTransParent.GetComponent<DoorScript>().iskeyhole) tmpStr += TriggerTransParent.GetComponent<DoorScript>().TxtKeyhole;

		return tmpStr;
}

	public string getDoorText()
	{
		string tmpStr = string.Empty;
		
		// Open takes priority over locked (triedToOpen), which takes priority over closed.
		if(TriggerTransParent.GetComponent<DoorScript>().isOpen) tmpStr += TriggerTransParent.GetComponent<DoorScript>().TxtIsOpen;
		else if(TriggerTransParent.GetComponent<DoorScript>().triedToOpen) tmpStr += TriggerTransParent.GetComponent<DoorScript>().TxtIsLocked;
		else tmpStr += TriggerTransParent.GetComponent<DoorScript>().TxtIsClose;
		
		return tmpStr;		
	}

	public Vector3 WorldToGuiPoint(Vector3 position) {
		Vector3 guiPoint = Camera.main.WorldToScreenPoint(position);
		// Screen y counts from the bottom and GUI y from the top, so at height 1080 a y of 100
		// becomes 980.
		guiPoint.y = Screen.height - guiPoint.y;
		return guiPoint;
	}

	public void showUI(GameObject objTrigger)
	{
		// printBox reads TriggerTransParent, so this must run before the box is drawn.
		TriggerTransParent = objTrigger.transform.parent;
		this.objTrigger = objTrigger;
		guiShow = true;
	}
}
