/*
 * Reads the keyboard axes each frame and moves the player through a CharacterController at sneak,
 * run or walk speed. It keeps the sprite's animation speed, transparency, heading and two audio
 * sources in step with that mode. While isLockPosition is set, which RoomScript and TextScript do,
 * movement is skipped: the sprite rests on its start frame and both sources are muted. Height
 * decides whether the ground floor or the "Top1" floor object is active. Coming down while holding
 * the case switches the guards' shared material to alpha blending and hides their child
 * "GameObject". Trigger callbacks are passed on to the TriggerScript of the other collider.
 */
using UnityEngine;

public class PlayerMovementScript : MonoBehaviour {

	public	float moveSpeed;
	public	float sneakSpeed;
	public	float runningSpeed;
	public	bool isSneaking;
	public	bool isRunning;
	public	bool isMoving;
	public	bool isLockPosition;
	public  GameObject PlayerSprite;
	
	/// <summary>
	/// Euler angles for the sprite: x stays at 90 and z holds the heading in degrees.
	/// </summary>
	Vector3 StdDirection;
	CharacterController controller;
	Sprite startSprite;
	Sprite startSpriteCase;

	public	float spriteWalkingSpeed;
	public	float spriteRunningSpeed;
	public 	float spriteSneakingSpeed;

	/// <summary>
	/// Alpha given to the sprite colour while sneaking; it goes back to 1 when sneaking ends.
	/// </summary>
	public	float sneakAlpha = 0.7f;

	UIBoxScript uiBox;
	float gravity = -9.81f;
	GameObject groundFloor;
	GameObject top1;
	Transform playerSpriteTrans;
	public	bool haveKey;
	public	bool haveCase;
	GameObject barkeeper;
	Material material;
	public	bool enableRun;
	/// <summary>
	/// Tracks whether sneakAlpha is applied, so the colour is written only when sneaking starts or
	/// stops.
	/// </summary>
	bool alphaChanged;
	GameObject[] guards;

	// Use this for initialization
	void Start () {
		StdDirection = new Vector3(90, 0, 0);
		controller = GetComponent<CharacterController>();
		// uiBox stays null in scenes without a "canvas"-tagged object.
		if(GameObject.FindGameObjectWithTag ("canvas") != null){
			uiBox = GameObject.FindGameObjectWithTag ("canvas").GetComponent<UIBoxScript>();
		}
		// The upper floor starts hidden, and groundFloor is looked up only when "Top1" exists;
		// Update uses both whenever top1 is not null.
		if(GameObject.FindGameObjectWithTag ("Top1") != null){
			groundFloor = GameObject.FindGameObjectWithTag("EG");
			top1 = GameObject.FindGameObjectWithTag ("Top1");
			top1.SetActive(false);
		}
		// startSprite is the idle frame shown again whenever the player stops or is locked.
		startSprite = transform.FindChild("agent042").GetComponent<SpriteRenderer>().sprite;
		playerSpriteTrans = transform.FindChild("agent042");
		// In Lvl02 the barkeeper starts hidden and appears when the player goes upstairs.
		if(Application.loadedLevelName == "Lvl02"){
			barkeeper = GameObject.FindGameObjectWithTag("barkeeper");
			barkeeper.SetActive(false);
		}

		guards = GameObject.FindGameObjectsWithTag("guard");
		if(guards.Length > 0){
			// sharedMaterial is used, so these premultiplied-transparency settings
			// (One/OneMinusSrcAlpha, no depth write, queue 3000) reach every renderer sharing the
			// material, not just the first guard.
			material = guards[0].transform.FindChild("GameObject").GetComponent<MeshRenderer>().sharedMaterial;
			material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
			material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
			material.SetInt("_ZWrite", 0);
			material.DisableKeyword("_ALPHATEST_ON");
			material.DisableKeyword("_ALPHABLEND_ON");
			material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
			material.renderQueue = 3000;
		}
	}

	// Update is called once per frame
	void Update () {

		if (!isLockPosition) {
			SpriteRenderer sr = GetComponentInChildren<SpriteRenderer> ();
			float x = Input.GetAxis ("Horizontal");
			float y = Input.GetAxis ("Vertical");
			isSneaking = Input.GetKey (KeyCode.LeftControl);
			isRunning  = Input.GetKey (KeyCode.LeftShift);

			if(alphaChanged && !isSneaking){
				sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, 1.0f);
				alphaChanged = false;
			}

			// Sneaking takes priority over running, and running also needs enableRun; only the
			// walk branch sets isMoving to false on zero input.
			if (isSneaking){
				x *= sneakSpeed;
				y *= sneakSpeed;
				isMoving = true;
				if(!alphaChanged){
					sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, sneakAlpha);
					alphaChanged = true;
				}
			}else if (isRunning && enableRun){
				x *= runningSpeed;
				y *= runningSpeed;
				isMoving = true;
			}else {
				x *= moveSpeed;
				y *= moveSpeed;
				if(x == 0 && y == 0){
					isMoving = false;	
				}else{
					isMoving = true;
				}
			}

			// Turns speed into distance for this frame, e.g. moveSpeed 3, full axis 1 and
			// deltaTime 0.02 give 0.06 units.
			x *= Time.deltaTime;
			y *= Time.deltaTime;
			
			// When airborne, gravity (-9.81) is passed straight to Move as this frame's vertical
			// displacement, without deltaTime scaling.
			if (controller.isGrounded)
				controller.Move (new Vector3 (x, 0, y));
			else
				controller.Move (new Vector3 (x, gravity, y));
			
			// Source 0 is unmuted only while walking and source 1 only while running, so the
			// object needs at least two AudioSource components.
			if(x == 0 && y == 0){
				playerSpriteTrans.GetComponent<Animator>().enabled = false;
				playerSpriteTrans.GetComponent<SpriteRenderer>().sprite = startSprite;
				GetComponents<AudioSource>()[0].mute = true;
				GetComponents<AudioSource>()[1].mute = true;
			}else if(isSneaking){
				playerSpriteTrans.GetComponent<Animator>().speed = spriteSneakingSpeed;
				playerSpriteTrans.GetComponent<Animator>().enabled = true;
				GetComponents<AudioSource>()[0].mute = true;
				GetComponents<AudioSource>()[1].mute = true;
			}else if(isRunning && enableRun){
				playerSpriteTrans.GetComponent<Animator>().speed = spriteRunningSpeed;
				playerSpriteTrans.GetComponent<Animator>().enabled = true;
				GetComponents<AudioSource>()[0].mute = true;
				GetComponents<AudioSource>()[1].mute = false;
			}else{
				playerSpriteTrans.GetComponent<Animator>().speed = spriteWalkingSpeed;
				playerSpriteTrans.GetComponent<Animator>().enabled = true;
				GetComponents<AudioSource>()[0].mute = false;
				GetComponents<AudioSource>()[1].mute = true;
			}
			
			if(x != 0 || y != 0){
				// Atan2 gives the angle from +x, and 90 is added: moving only right gives z = 90,
				// moving only up gives z = 180.
				float a = Mathf.Atan2(y,x)*Mathf.Rad2Deg+90;
				StdDirection = new Vector3(90, 0, a);
				PlayerSprite.transform.rotation = Quaternion.Euler(new Vector3(StdDirection.x, 0, StdDirection.z));
			}
			
			if(top1 != null){
				// The 1 to 1.8 gap keeps the floor from flickering, and the activeInHierarchy
				// checks make each switch happen once per crossing.
				if(transform.position.y > 1.8 && !top1.activeInHierarchy){
					top1.SetActive(true);
					if(barkeeper != null){
						barkeeper.SetActive(true);
					}
					groundFloor.SetActive(false);
				}else if(transform.position.y < 1 && top1.activeInHierarchy){
					// If the player is carrying the case, the barkeeper stays visible after going
					// down.
					if(!haveCase){
						if(barkeeper != null){
							barkeeper.SetActive(false);
						}
					}
					groundFloor.SetActive(true);
					top1.SetActive(false);
					if(haveCase){
						// The guards are fetched again (only active ones are found), the shared
						// material is set to standard SrcAlpha blending, and each guard's
						// "GameObject" child is hidden.
						guards = GameObject.FindGameObjectsWithTag("guard");
						material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
						material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
						material.SetInt("_ZWrite", 0);
						material.DisableKeyword("_ALPHATEST_ON");
						material.EnableKeyword("_ALPHABLEND_ON");
						material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
						material.renderQueue = 3000;
						foreach(GameObject g in guards){
							g.transform.FindChild("GameObject").gameObject.SetActive(false);
						}
					}
				}
			}
		}else{
			// While locked, the idle frame is forced and both sources are muted every frame.
			playerSpriteTrans.GetComponent<Animator>().enabled = false;
			playerSpriteTrans.GetComponent<SpriteRenderer>().sprite = startSprite;
			GetComponents<AudioSource>()[0].mute = true;
			GetComponents<AudioSource>()[1].mute = true;
		}
	}

	/// <summary>
	/// Later animator, sprite and rotation work targets the "agent042Case" child, and its sprite
	/// becomes the idle frame.
	/// </summary>
	public void SetPlayerSpriteCase(){
		transform.FindChild("agent042").gameObject.SetActive(false);
		transform.FindChild("agent042Case").gameObject.SetActive(true);
		playerSpriteTrans = transform.FindChild("agent042Case");
		PlayerSprite = playerSpriteTrans.gameObject;
		startSprite = playerSpriteTrans.GetComponent<SpriteRenderer>().sprite;
	}

	/// <summary>
	/// Each forwarder expects the other collider to carry a TriggerScript; leaving a 2D trigger
	/// only hides text, while a 3D exit goes through exitTrigger.
	/// </summary>
	void OnTriggerEnter2D(Collider2D col){
		col.gameObject.GetComponent<TriggerScript>().onTriggerEnter(col.gameObject);
	}
	
	void OnTriggerEnter(Collider col){
		col.gameObject.GetComponent<TriggerScript>().onTriggerEnter(col.gameObject);
	}
	
	void OnTriggerStay(Collider col){
		col.gameObject.GetComponent<TriggerScript>().onTriggerStay(col.gameObject);
	}

	void OnTriggerExit2D(Collider2D col){
		col.gameObject.GetComponent<TriggerScript>().hideText();
	}

	void OnTriggerExit(Collider col){
		col.gameObject.GetComponent<TriggerScript>().exitTrigger(col);
	}
}
