/*
 * Creates, for a scene name, the GameObjects and components the game's scripts look up, and fills
 * in their public fields with fixed values. Build picks the scene. Both playable levels first call
 * Player, which makes the player, its camera and the canvas. Player returns the player's
 * CharacterController, which is handed on to each guard's vision script. The helpers near the end
 * build on one another: Obj creates each object, Trigger adds a trigger box and TriggerScript to
 * it, and Say, Bubble, Sprite, Door, Point, NPC, Guard and Enemy add what a given role needs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each level by name: the objects that its scene holds for the scripts' own look-ups (names,
/// tags, children, components). Positions are local to the parent, world ones for objects without.
/// There is no art: a blank Sprite or Material stands for it.
/// </summary>
public static class Levels
{
	/// <summary>
	/// An unrecognised name only logs a line and creates nothing, so a mistyped name gives an empty
	/// scene rather than an error.
	/// </summary>
	public static void Build(string name)
	{
		switch (name)
		{
		case "Intro":
			MainCamera(null);
			GameObject movie = Obj("Movie", null, 0, 0, 0);
			movie.AddComponent<RawImage>();
			movie.AddComponent<AudioSource>();
			// The film lasts 2 seconds; with the engine stub's fixed 0.02-second frames, its
			// isPlaying stays true for 100 frames after Play is called.
			MovieTexture film = new MovieTexture();
			film.duration = 2;
			film.audioClip = new AudioClip();
			movie.AddComponent<MovieScript>().movie = film;
			break;
		case "StartScreen":
		// These three screens hold only a parentless camera, at world height 10.
		case "GameOver":
		case "EndScreen":
			MainCamera(null);
			break;
		case "Lv01":
			Lv01(Player());
			break;
		case "Lvl02":
			Lvl02(Player());
			break;
		default:
			Debug.Log("There is no level " + name);
			break;
		}
	}

	/* ###### Shared by Lv01 and Lvl02 ###### */
	static CharacterController Player()
	{
		// The player starts at the world origin with tag Player; the sprites, bubble and camera
		// added below are its children, so they move with it.
		GameObject player = Obj("Player", null, 0, 0, 0, "Player");
		CharacterController controller = player.AddComponent<CharacterController>();
		PlayerMovementScript movement = player.AddComponent<PlayerMovementScript>();
		movement.moveSpeed = 3;
		movement.sneakSpeed = 1.5f;
		movement.runningSpeed = 6;
		movement.enableRun = true;
		movement.spriteWalkingSpeed = 1;
		movement.spriteRunningSpeed = 2;
		movement.spriteSneakingSpeed = 0.5f;
		player.AddComponent<AudioSource>();
		player.AddComponent<AudioSource>();
		// The visible sprite is stored on the movement script; the second sprite starts inactive,
		// and nothing here turns it on.
		movement.PlayerSprite = Sprite("agent042", player);
		Sprite("agent042Case", player).SetActive(false);
		// The bubble gets empty line and wait arrays, not null ones, so their Length reads zero.
		Bubble(Obj("Text", player, 0.5f, 1.2f, 0), new string[0], new float[0]);
		// Parented to the player, the camera sits 10 units above it and follows it.
		MainCamera(player);
		Obj("Canvas", null, 0, 0, 0, "canvas").AddComponent<UIBoxScript>();
		return controller;
	}

	/* ###### Lv01: the office ###### */
	static void Lv01(CharacterController player)
	{
		LightScript lamp = Obj("Lamp", null, 0, 3, 0).AddComponent<LightScript>();
		lamp.gameObject.AddComponent<Light>();
		lamp.intensityFrom = 0.5f;
		lamp.intensityTo = 1;
		lamp.speedChangeLight = 2;

		// The office stands at world x 8; RoomScript was added by Room, so GetComponent finds it.
		GameObject office = Room("Office", 8, 0, false);
		office.GetComponent<RoomScript>().cameraZoomHeight = -4;
		DoorScript officeDoor = Door("OfficeDoor", office, true);
		// position is the world position, unlike the local one Obj set, so the door ends at x 5,
		// three units left of the office's origin.
		officeDoor.transform.position = new Vector3(5, 0, 0);
		officeDoor.isLocked = true;
		officeDoor.getKey = true;

		// The key's ActionScript holds the office door in doorToOpen_OnKey; that door was made
		// locked, with getKey set, just above.
		Say(Trigger("Key", null, 0, 0, -2, "key", 0.6f, 2, 0.6f), "The office key.", 1).doorToOpen_OnKey = officeDoor.gameObject;
		GameObject note = Trigger("Note", null, -2, 0, 0, "Text", 0.6f, 2, 0.6f);
		Say(note, "Locked offices.NEWLINEI need a key.", 2);
		note.AddComponent<KeyCaseScript>().deactivateWithKey = true;
		// Say with null adds an ActionScript whose line and wait arrays keep their defaults.
		Say(Trigger("Exit", null, -6, 0, 0, "changeScene", 0.6f, 2, 2), null, 0);

		GameObject desk = Obj("Desk", null, 0, 0, 3);
		GameObject phone = Obj("phoneRinging", desk, 0.5f, 0, 0);
		phone.AddComponent<AudioSource>();
		GameObject safe = Obj("Safe", null, -4, 0, 5);
		// The boss trigger is a child of the desk at its origin, so it stands at world (0, 0, 3)
		// and carries both a TextScript and an ActionScript.
		GameObject boss = Trigger("Boss", desk, 0, 0, 0, "Text", 1, 2, 1);
		TextScript bossText = Bubble(boss, new[] { "Agent 042, listen.", "The case is in the bar.NEWLINEBring it back." }, new[] { 1f, 2f });
		bossText.moveCameraTo = safe;
		bossText.LockPlayer = true;
		Say(boss, "On my way.", 1).isLockPlayer = true;
		CameraToObjectScript pan = safe.AddComponent<CameraToObjectScript>();
		pan.cameraSpeed = 10;
		pan.cameraOnObjectInSec = 1;
		// SafeText floats 1 unit above the safe and becomes the pan's textMesh; it then gets its
		// own bubble, which locks the player.
		pan.textMesh = Obj("SafeText", safe, 0, 1, 0);
		Bubble(pan.textMesh, new[] { "The case was here." }, new[] { 1f }).LockPlayer = true;

		StartNPCScript startNPC = Trigger("PhoneTrigger", null, 2, 0, 3, "startNPC", 1, 2, 1).AddComponent<StartNPCScript>();
		startNPC.phoneRinging = phone;
		startNPC.npcToStart = Obj("NPC", null, -2, 0, 7);
		// NP1 waits 1 and then turns 90; NP2 only waits. NP2's next is left unset, so this path
		// ends, unlike the rings the guards and the barkeeper walk.
		NavPointNative np1 = Point("NP1", -2, 0, 9, Act("Wait", 1), Act("Turn", 90));
		np1.next = Point("NP2", 2, 0, 9, Act("Wait", 1));
		// The NPC's script starts disabled; the StartNPCScript holds the NPC in npcToStart.
		NPC(startNPC.npcToStart, np1, 2).enabled = false;
		Sprite("TestAsset_NPC", startNPC.npcToStart);

		// Guard1 starts at its first point (6, 0, -5) and walks between it and (10, 0, -5).
		Guard("Guard1", "GP", 6, -5, 10, -5, player);
		// Boxes are centred on their object, so a wall at y 1 with height 2 spans 0 to 2; the
		// plant likewise spans 0 to 1.2.
		Box(Obj("Wall", null, 4, 1, -5), 0.4f, 2, 3);
		Box(Obj("Plant", null, 4, 0.6f, -3, "halfsized"), 1, 1.2f, 1);

		// Each enemy starts at its first patrol point; the static one has two points, the dynamic
		// one three.
		Enemy<AIStaticPatrolling>("Enemy", new Vector3(-8, 0, -4), new Vector3(-8, 0, -8)).gameObject.AddComponent<EnemyAIStaticPatrolling>();
		Enemy<AIDynamicPatrolling>("Enemy2", new Vector3(-12, 0, -4), new Vector3(-12, 0, -8), new Vector3(-14, 0, -6)).gameObject.AddComponent<EnemyAIDynamicPatrolling>();
	}

	/* ###### Lvl02: the bar ###### */
	static void Lvl02(CharacterController player)
	{
		Obj("EG", null, 0, 0, 0, "EG");
		Obj("Top1", null, 0, 2.1f, 0, "Top1");
		// The step tops climb by 0.3 to the upper floor's 2.1.
		for (int i = 1; i <= 7; i++)
			Box(Obj("Step" + i, null, 1.75f + 0.5f * i, 0.15f * i, 0), 0.5f, 0.3f * i, 2);
		// Step i is centred at x 1.75 + 0.5i with height 0.3i centred at 0.15i, so its base rests
		// on the floor. Step 7 spans x 5.0 to 5.5 with its top at 2.1, meeting this floor's left
		// edge at 9 - 7/2 = 5.5 and its top at 1.05 + 1.05 = 2.1.
		Box(Obj("UpperFloor", null, 9, 1.05f, 0), 7, 2.1f, 8);

		// The barkeeper stands on the upper floor, so it and its points use y 2.1.
		GameObject barkeeper = Obj("Barkeeper", null, 10, 2.1f, 2, "barkeeper");
		NavPointNative bp1 = Point("BP1", 10, 2.1f, 3, Act("Wait", 1));
		bp1.next = Point("BP2", 11, 2.1f, 3, Act("Wait", 1));
		// BP2 leads back to BP1, so the barkeeper walks a loop between the two points.
		bp1.next.next = bp1;
		NPC(barkeeper, bp1, 3).enabled = false;
		// NPC added the NavMeshAgent, so this finds it; the agent's speed of 1 is set apart from
		// the NPCScript speed of 3.
		barkeeper.GetComponent<NavMeshAgent>().speed = 1;
		barkeeper.AddComponent<BarkeeperScript>().enabled = false;
		Sprite("Sprite", barkeeper);
		GameObject barkeeperText = Trigger("Text", barkeeper, 0, 1, 0, "Text", 2, 2, 2);
		Bubble(barkeeperText, new string[0], new float[0]);
		Say(barkeeperText, "Cheers.", 1);
		// The text object, with its trigger, bubble and action, starts inactive; haveCase keeps a
		// reference to it below.
		barkeeperText.SetActive(false);

		Say(Trigger("Case", null, 10, 2.1f, -2, "case", 0.6f, 2, 0.6f), "Got the case.", 1);
		// The hall room sits at (-3, 0, -4) with isShow true; its door stands at the room's
		// origin, has no keyhole and starts open.
		DoorScript barDoor = Door("BarDoor", Room("Hall", -3, -4, true), false);
		barDoor.isOpen = true;

		GameObject bar = Trigger("BarWithCase", null, -1, 0, -2, "endBar", 1, 2, 1);
		// This trigger starts with its box turned off.
		bar.GetComponent<BoxCollider>().enabled = false;
		Say(bar, "Time for a drink.", 1);
		HaveCaseScript haveCase = bar.AddComponent<HaveCaseScript>();
		// Lines and waits are paired by index: two lines, each followed by 1 second.
		haveCase.textBaarkeeperin = new[] { "You made it, 042.", "Drinks are on the house." };
		haveCase.waitBetweenTextInSec = new[] { 1f, 1f };
		haveCase.barkeeperText = barkeeperText;
		haveCase.visibleMaterial = new Material();
		haveCase.invisibleMaterial = new Material();
		haveCase.doorToClose = barDoor.gameObject;

		Guard("Guard2", "G2P", -6, 6, -6, 9, player);
		Say(Trigger("Exit", null, 0, 0, 5, "changeScene", 2, 2, 0.6f), null, 0);
	}

	/* ###### Parts ###### */
	static GameObject Obj(string name, GameObject parent, float x, float y, float z, string tag = "Untagged")
	{
		GameObject obj = new GameObject(name);
		obj.tag = tag;
		if (parent != null)
			obj.transform.parent = parent.transform;
		// Position is set after parenting, so it is taken relative to the parent.
		obj.transform.localPosition = new Vector3(x, y, z);
		return obj;
	}

	static BoxCollider Box(GameObject obj, float x, float y, float z)
	{
		BoxCollider box = obj.AddComponent<BoxCollider>();
		// Only the size is set; the box stays centred on the object's origin.
		box.size = new Vector3(x, y, z);
		return box;
	}

	// A trigger: a BoxCollider with isTrigger, and a TriggerScript.
	static GameObject Trigger(string name, GameObject parent, float x, float y, float z, string tag, float sizeX, float sizeY, float sizeZ)
	{
		GameObject obj = Obj(name, parent, x, y, z, tag);
		Box(obj, sizeX, sizeY, sizeZ).isTrigger = true;
		obj.AddComponent<TriggerScript>();
		return obj;
	}

	// An ActionScript with one line for the player's bubble, or none.
	static ActionScript Say(GameObject obj, string line, float seconds)
	{
		ActionScript action = obj.AddComponent<ActionScript>();
		// With a null line the arrays are left as ActionScript sets them; a given line gets
		// one-element arrays, one wait for its one line.
		if (line != null)
		{
			action.textZeilen = new[] { line };
			action.waitBetweenTextInSec = new[] { seconds };
		}
		return action;
	}

	// A speech bubble: TextMesh and TextScript, with a BackgroundTexture child.
	static TextScript Bubble(GameObject obj, string[] lines, float[] waits)
	{
		obj.AddComponent<TextMesh>();
		TextScript text = obj.AddComponent<TextScript>();
		text.textZeilen = lines;
		text.waitBetweenTextInSec = waits;
		// The background child sits at the bubble's own origin.
		Obj("BackgroundTexture", obj, 0, 0, 0);
		return text;
	}

	static GameObject Sprite(string name, GameObject parent)
	{
		GameObject obj = Obj(name, parent, 0, 0, 0);
		// The renderer gets a blank Sprite, and an Animator is added next to it.
		obj.AddComponent<SpriteRenderer>().sprite = new Sprite();
		obj.AddComponent<Animator>();
		return obj;
	}

	static void MainCamera(GameObject parent)
	{
		GameObject camera = Obj("Main Camera", parent, 0, 10, 0, "MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<GameObjectScript>();
	}

	static GameObject Room(string name, float x, float z, bool isShow)
	{
		GameObject room = Obj(name, null, x, 0, z);
		// Each room gets a child named ceilings at its origin.
		room.AddComponent<RoomScript>().isShow = isShow;
		Obj("ceilings", room, 0, 0, 0);
		return room;
	}

	// A door where its room stands, with two sounds (open, close) and a trigger on either side.
	static DoorScript Door(string name, GameObject room, bool keyhole)
	{
		GameObject door = Obj(name, room, 0, 0, 0, "door");
		DoorScript script = door.AddComponent<DoorScript>();
		script.iskeyhole = keyhole;
		script.TxtIsOpen = "Close door";
		script.TxtIsClose = "Open door";
		script.TxtIsLocked = "Locked";
		script.TxtKeyhole = "Look through the keyhole";
		door.AddComponent<ActionScript>();
		door.AddComponent<AudioSource>();
		door.AddComponent<AudioSource>();
		Obj("doorSprite", door, 0, 0, 0);
		// The two triggers sit 0.8 to the left and right of the door along x, each 0.6 by 2 by
		// 1.2, and untagged.
		Trigger("doorTriggerLeft", door, -0.8f, 0, 0, "Untagged", 0.6f, 2, 1.2f);
		Trigger("doorTriggerRight", door, 0.8f, 0, 0, "Untagged", 0.6f, 2, 1.2f);
		return script;
	}

	static Action Act(string type, float amount)
	{
		Action action = new Action();
		action.type = type;
		action.amount = amount;
		return action;
	}

	static NavPointNative Point(string name, float x, float y, float z, params Action[] actions)
	{
		NavPointNative point = Obj(name, null, x, y, z).AddComponent<NavPointNative>();
		// Actions are added in the order given.
		foreach (Action action in actions)
			point.addAction(action);
		return point;
	}

	static NPCScript NPC(GameObject obj, NavPointNative first, float speed)
	{
		// The agent is added before NPCScript, so the agent is already on the object when the
		// script is added.
		obj.AddComponent<NavMeshAgent>();
		NPCScript npc = obj.AddComponent<NPCScript>();
		npc.navPointNative = first;
		npc.speed = speed;
		npc.turnSpeed = 90;
		return npc;
	}

	// A guard walking a ring of two points, with the vision cone on its child "GameObject".
	static void Guard(string name, string points, float x1, float z1, float x2, float z2, CharacterController player)
	{
		NavPointNative first = Point(points + "1", x1, 0, z1, Act("Wait", 2), Act("Turn", 180));
		first.next = Point(points + "2", x2, 0, z2, Act("Wait", 2), Act("Turn", 180));
		// The second point leads back to the first, so the guard walks the ring with no end; each
		// point waits 2 and turns 180.
		first.next.next = first;
		GameObject guard = Obj(name, null, x1, 0, z1, "guard");
		NPC(guard, first, 1.5f);
		Sprite("TestAsset_NPC", guard);
		// The vision child sits 1 unit above the guard.
		GuardScript vision = Obj("GameObject", guard, 0, 1, 0).AddComponent<GuardScript>();
		vision.GetComponent<MeshRenderer>().sharedMaterial = new Material();
		vision.v_fallofEnd = 4;
		vision.v_angle = 90;
		vision.h_hearDistance = 3;
		vision.h_waitTime = 1;
		vision.resolution = 4;
		vision.playerCollider = player;
	}

	static T Enemy<T>(string name, params Vector3[] points) where T : AIStaticPatrolling
	{
		// The enemy starts at the first point; called with no points, points[0] throws
		// IndexOutOfRangeException.
		GameObject enemy = Obj(name, null, points[0].x, points[0].y, points[0].z);
		enemy.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		enemy.AddComponent<NavMeshAgent>();
		T patrol = enemy.AddComponent<T>();
		patrol.PatrolPoints = points;
		patrol.WaitTime = 1;
		return patrol;
	}
}
