// The main level (level 2) as its Unity scene would hold it: the game's scripts on objects, with the values a designer would set.
// Art is a blank placeholder: objects carry no meshes beyond what the scripts touch.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Its constructor builds the whole level at once, setting each script's fields by hand; the public
/// fields keep the parts that Status and the host read between frames.
/// </summary>
public class Stage
{
	/// <summary>
	/// The floor's physics layer; the bell boy's mask is built from it as 1 &lt;&lt; 8 = 256.
	/// </summary>
	public const int floorLayer = 8;
	public CowController cow;
	public ExplodeCow explodeCow;
	public CameraManager cameraManager;
	public OptionsManager menu;
	public BellBoyManager bellBoyManager;
	public EndTrigger end;
	public Vase vase;
	public OnCollisionAudio trolley;

	/// <summary>
	/// The parent is set before the position, so the given point is a world position, stored as the
	/// matching offset from the parent.
	/// </summary>
	static GameObject Object(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	/// <summary>
	/// Clips are numbered from 1: Clips("Moo", 3) gives Moo1, Moo2 and Moo3.
	/// </summary>
	static AudioClip[] Clips(string name, int count) => Enumerable.Range(1, count).Select(i => new AudioClip { name = name + i }).ToArray();

	/// <summary>
	/// Values are spread evenly over times 0 to 1: Line(0, 1, 0) puts 0, 1 and 0 at times 0, 0.5
	/// and 1.
	/// </summary>
	static AnimationCurve Line(params float[] values) => new AnimationCurve(values.Select((v, i) => new Keyframe(i / (values.Length - 1f), v)).ToArray());

	public Stage()
	{
		// The box is 1 high around y -0.5, so its top is y 0, and it runs from z -5 to 55, past
		// the end trigger at z 50.
		var floor = Object("Floor", new Vector3(0, -0.5f, 25));
		floor.layer = floorLayer;
		floor.AddComponent<Collider>().size = new Vector3(20, 1, 60);

		var gameManager = Object("GameManager", Vector3.zero);
		gameManager.AddComponent<ResetPreferences>();
		gameManager.AddComponent<ScreenshotTaker>();
		var music = gameManager.AddComponent<StartAudio>();
		music.audioSource = gameManager.AddComponent<AudioSource>();
		music.audioClip = Clips("Music", 2);
		var lamp = Object("Lamp", new Vector3(0, 3, 15));
		lamp.AddComponent<Light>();
		lamp.AddComponent<LightFlicker>().randomisationTime = 0.1f;

		var camera = Object("Main Camera", new Vector3(0, 6, -8), tag: "MainCamera");
		camera.AddComponent<Camera>();
		camera.transform.LookAt(Vector3.zero);
		cameraManager = camera.AddComponent<CameraManager>();
		cameraManager.zoomCurve = Line(0, 1);

		var canvas = Object("Canvas", Vector3.zero);
		menu = canvas.AddComponent<OptionsManager>();
		menu.eventSystem = canvas.AddComponent<EventSystem>();
		menu.xboxStartWin = KeyCode.JoystickButton7;
		menu.xboxStartMac = KeyCode.JoystickButton9;
		menu.backdrop = Object("Backdrop", Vector3.zero, canvas.transform);
		// Each button sits under the backdrop, answers Return through the menu's shared event
		// system, and runs the given action on click.
		GameObject Button(string name, Action click)
		{
			var go = Object(name, Vector3.zero, menu.backdrop.transform);
			var shortcut = go.AddComponent<KeyboardShortcut>();
			shortcut.shortcutKey = KeyCode.Return;
			shortcut.eventSystem = menu.eventSystem;
			shortcut.buttonToInvoke = go.AddComponent<Button>();
			shortcut.buttonToInvoke.onClick.AddListener(click);
			return go;
		}
		var loader = canvas.AddComponent<LoadScene>();
		menu.back = Button("Back", menu.CloseMenu);
		menu.replay = Button("Replay", menu.Replay);
		menu.exit = Button("Exit", () => loader.LoadLevel(1));
		// Hidden after the buttons became its children, so the whole menu starts out of the active
		// hierarchy.
		menu.backdrop.SetActive(false);

		// The bell boy is a template: Engine.Prefab below takes it and its children out of the
		// scene, and Instantiate points a copy's references between these parts at the copy's own
		// parts, since all of them lie inside this hierarchy.
		var boy = new GameObject("BellBoy");
		var bellBoy = boy.AddComponent<BellBoy>();
		bellBoy.navMesh = boy.AddComponent<NavMeshAgent>();
		bellBoy.navMesh.speed = 1.5f;
		bellBoy.animator = boy.AddComponent<Animator>();
		bellBoy.layerMask = 1 << floorLayer;
		var ik = boy.AddComponent<EnemyIK>();
		ik.animator = bellBoy.animator;
		boy.AddComponent<AnimatorStartOffset>().animator = bellBoy.animator;
		// The sight box reaches 3 units each way from the boy, and from its origin up to 2.
		var sight = Object("Detection", Vector3.zero, boy.transform);
		var trigger = sight.AddComponent<Collider>();
		trigger.isTrigger = true;
		trigger.center = new Vector3(0, 1, 0);
		trigger.size = new Vector3(6, 2, 6);
		var detection = bellBoy.detection = sight.AddComponent<EnemyDetection>();
		Image Mark(string name)
		{
			// The boy is still at the origin, so this world point is also the mark's offset, 2.2
			// above the boy.
			var go = Object(name, new Vector3(0, 2.2f, 0), boy.transform);
			go.AddComponent<LookAtCamera>();
			return go.AddComponent<Image>();
		}
		detection.questionMark = Mark("QuestionMark");
		detection.questionMark.enabled = false;
		detection.questionMarkFill = Mark("QuestionMarkFill");
		detection.bellBoy = bellBoy;
		detection.enemyIK = ik;
		detection.speedCheck = 0.05f;
		detection.thisCowIsTooLong = 4.5f;
		detection.audioSource = sight.AddComponent<AudioSource>();
		detection.alertAudio = Clips("Alert", 2);
		detection.startSuspicion = Clips("Suspicion", 2);
		detection.endSuspicion = Clips("Relief", 2);
		Engine.Prefab(boy);

		var cowObject = Object("Cow", Vector3.zero);
		bellBoyManager = Object("BellBoyManager", Vector3.zero).AddComponent<BellBoyManager>();
		bellBoyManager.enemy = boy;
		bellBoyManager.numberOfEnemies = 3;
		// Keys (0, 1) and (1, 2): the value climbs from 1 to 2 over times 0 to 1.
		bellBoyManager.creationCurve = Line(1, 2);
		bellBoyManager.player = cowObject.transform;
		// Four points on alternate sides at x = ±6, 10 units apart from z 10 to 40.
		foreach (var (x, z) in new[] { (-6f, 10f), (6f, 20f), (-6f, 30f), (6f, 40f) })
			Object("EnemySpawn", new Vector3(x, 0, z), tag: "EnemySpawn").AddComponent<GizmoDraw>();

		var footsteps = Clips("Footstep", 3);
		Rigidbody Player(string name, float z)
		{
			// Centred at y 0.5 with a collider 1 high, each player starts resting on the floor's
			// top at y 0.
			var go = Object(name, new Vector3(0, 0.5f, z), tag: "Player");
			go.AddComponent<Collider>().size = new Vector3(0.8f, 1, 0.8f);
			var steps = go.AddComponent<FootstepAudio>();
			steps.footstepSource = go.AddComponent<AudioSource>();
			steps.footstepClip = footsteps;
			go.AddComponent<Animator>();
			return go.AddComponent<Rigidbody>();
		}
		cow = cowObject.AddComponent<CowController>();
		cow.speed = 3;
		cow.maxDistance = 1.5f;
		cow.buttX = 0.05f;
		// The players start 0.75 - (-0.75) = 1.5 apart, exactly maxDistance.
		cow.player1 = Player("Player1", 0.75f);
		cow.player2 = Player("Player2", -0.75f);
		cow.player1Animator = cow.player1.GetComponent<Animator>();
		cow.player2Animator = cow.player2.GetComponent<Animator>();
		cow.springJoint = cow.player1.gameObject.AddComponent<SpringJoint>();
		cow.springJoint.connectedBody = cow.player2;
		cow.springJoint.breakForce = 20;
		cow.cowDirection = Object("CowDirection", Vector3.zero).transform;
		cow.cowDirection.LookAt(new Vector3(0, 0, -1));
		// Each half is a kinematic body under the cow, 1 above its player's start, with a bone
		// object at the same point and three moo keys of its own.
		CowLook Half(string name, float z, Rigidbody player, KeyCode mooKey, KeyCode mooKeyAlt, KeyCode mooKeyKeyboard)
		{
			var go = Object(name, new Vector3(0, 1, z), cowObject.transform);
			go.AddComponent<Rigidbody>().isKinematic = true;
			var look = go.AddComponent<CowLook>();
			look.cowBone = Object(name + "Bone", go.transform.position, go.transform).transform;
			look.player = player.transform;
			look.audioSource = go.AddComponent<AudioSource>();
			look.audioClip = Clips("Moo", 3);
			look.mooKey = mooKey;
			look.mooKeyAlt = mooKeyAlt;
			look.mooKeyKeyboard = mooKeyKeyboard;
			look.bellBoyManager = bellBoyManager;
			return look;
		}
		var front = Half("CowFront", 0.75f, cow.player1, KeyCode.Joystick1Button0, KeyCode.Joystick1Button1, KeyCode.E);
		var back = Half("CowBack", -0.75f, cow.player2, KeyCode.Joystick2Button0, KeyCode.Joystick2Button1, KeyCode.RightShift);
		// Each half aims at the other; only the front gets opposite and playerDirection set.
		front.target = back.transform;
		back.target = front.transform;
		front.opposite = front.playerDirection = true;
		cow.cowLook = new[] { front, back };
		cow.front = Object("FrontButt", front.transform.position, front.transform).transform;
		cow.back = Object("BackButt", back.transform.position, back.transform).transform;
		// The curves mirror each other and sum to 1 at every time: at 0.25 both give 0.5, and at
		// 0.5 the front gives 1 and the back 0.
		cow.frontCurve = Line(0, 1, 0);
		cow.backCurve = Line(1, 0, 1);
		cameraManager.target = cowObject.transform;

		var vaseObject = Object("Vase", new Vector3(3, 0.5f, 5));
		vaseObject.AddComponent<MeshRenderer>();
		vaseObject.AddComponent<MeshCollider>().size = new Vector3(0.6f, 1, 0.6f);
		vase = vaseObject.AddComponent<Vase>();
		vase.audioSource = vaseObject.AddComponent<AudioSource>();
		// The three gibs wait inactive at the vase's centre as its children, out of the active
		// hierarchy.
		vase.newGibs = new GameObject[3];
		for (int i = 0; i < vase.newGibs.Length; i++)
		{
			vase.newGibs[i] = Object("Gib", vaseObject.transform.position, vaseObject.transform);
			vase.newGibs[i].AddComponent<Rigidbody>();
			vase.newGibs[i].SetActive(false);
		}
		var trolleyObject = Object("LuggageTrolley", new Vector3(-3, 0.5f, 5));
		trolleyObject.AddComponent<Collider>();
		trolley = trolleyObject.AddComponent<OnCollisionAudio>();
		trolley.audioSource = trolleyObject.AddComponent<AudioSource>();
		trolley.audioClip = Clips("Clatter", 2);

		var ragdoll = new GameObject("MagnumRagdoll");
		ragdoll.AddComponent<Rigidbody>();
		Engine.Prefab(ragdoll);
		explodeCow = cowObject.AddComponent<ExplodeCow>();
		explodeCow.magnumRagdoll = ragdoll;
		explodeCow.cowFront = front.gameObject;
		explodeCow.cowBack = back.gameObject;
		explodeCow.player1 = cow.player1.transform;
		explodeCow.player2 = cow.player2.transform;
		// The hinge sits 1 above the cow's origin, level with both halves, and links to the front
		// half's kinematic body.
		explodeCow.rosetta = Object("Rosetta", new Vector3(0, 1, 0), cowObject.transform).AddComponent<HingeJoint>();
		explodeCow.rosetta.connectedBody = front.GetComponent<Rigidbody>();
		explodeCow.onCollisionAudio = new[] { trolley };
		explodeCow.audioSource = cowObject.AddComponent<AudioSource>();
		explodeCow.audioClip = Clips("Explosion", 2);
		// tare and horn are further sources on the cow, apart from audioSource, so each keeps its
		// own clip and playing state.
		explodeCow.tare = cowObject.AddComponent<AudioSource>();
		explodeCow.horn = cowObject.AddComponent<AudioSource>();
		explodeCow.optionsManager = menu;
		explodeCow.cameraManager = cameraManager;
		explodeCow.animator = cowObject.AddComponent<Animator>();
		cow.explodeCow = explodeCow;
		foreach (var player in new[] { cow.player1, cow.player2 })
		{
			var holder = player.gameObject.AddComponent<PlayerCowHolder>();
			holder.cowController = cow;
			holder.explodeCow = explodeCow;
		}

		// The trigger spans x -10 to 10, y -1 to 3 and z 49 to 51, across the far end of the
		// floor.
		var endObject = Object("End", new Vector3(0, 1, 50));
		var endTrigger = endObject.AddComponent<Collider>();
		endTrigger.isTrigger = true;
		endTrigger.size = new Vector3(20, 4, 2);
		end = endObject.AddComponent<EndTrigger>();
		end.white = Object("White", Vector3.zero, canvas.transform).AddComponent<Image>();
		// White at alpha 0, so the overlay starts invisible.
		end.white.color = new Color(1, 1, 1, 0);
		end.smoothCurve = Line(0, 1);
	}

	/// <summary>
	/// Vectors print with two decimals through Vector3.ToString; an empty enemies list adds nothing
	/// between the distance and the menu state.
	/// </summary>
	public string Status() => $"level {Application.loadedLevel} timeScale {Time.timeScale} player1 {cow.player1.transform.position} player2 {cow.player2.transform.position} distance {cow.currentDistance:F2} "
		+ string.Concat(bellBoyManager.enemies.Select(b => $"bellboy {b.transform.position} level {b.detection.currentDetectionLevel:F2} "))
		+ (menu.isMenuOpen ? "menu open" : "menu closed");
}
