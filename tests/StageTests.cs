/*
 * Plays the main level end to end. Load stores the keyboard-mode pref, registers a builder for
 * level 2 that keeps the new Stage in the stage field, and loads it, so tests reach the cow, bell
 * boys, menu, camera and props through that field. Tests then hold keys or set axes for a number
 * of frames and check positions, detection levels, sounds, menus and gizmo colours. Replay
 * rebuilds level 2 through the same builder, so the field follows the latest Stage.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The main level as example/ builds it, played with keys and axes as the players would.
public class StageTests : SceneTest
{
	Stage stage;

	Stage Load(int keyboardMode = 0)
	{
		PlayerPrefs.SetInt("KeyboardMode", keyboardMode);
		Engine.levels[2] = () => stage = new Stage();
		Application.LoadLevel(2);
		Engine.Frame();
		return stage;
	}

	// Player 1 on the Vertical axis, player 2 on Vertical3, for some frames.
	static void Steer(float player1, float player2, int frames)
	{
		Input.axes["Vertical"] = player1;
		Input.axes["Vertical3"] = player2;
		Engine.Run(frames);
		// Clearing afterwards stops the axes carrying into later Engine.Run calls; it empties
		// every axis, not only these two.
		Input.axes.Clear();
	}

	BellBoy BellBoyAt(float z)
	{
		// Moves the bell boy present from load onto the z axis at height 0, so tests can place it
		// at z 2, 0 or 30.
		var bellBoy = stage.bellBoyManager.enemies[0];
		bellBoy.transform.position = new Vector3(0, 0, z);
		return bellBoy;
	}

	[Fact]
	public void KeysWalkTheCowInKeyboardMode()
	{
		var cow = Load(1).cow;
		Input.held.UnionWith(new[] { KeyCode.W, KeyCode.UpArrow, KeyCode.D });
		Engine.Run(25);
		Assert.Equal(2.25f, cow.player1.transform.position.z, 2);
		Assert.Equal(1.5f, cow.player1.transform.position.x, 2);
		Assert.Equal(0.75f, cow.player2.transform.position.z, 2);
		// The expected cow position is the midpoint of the halves when player 2 stays at x 0: x
		// (1.5 + 0) / 2 = 0.75 and z (2.25 + 0.75) / 2 = 1.5.
		Assert.Equal(new Vector3(0.75f, 0.5f, 1.5f).ToString(), cow.transform.position.ToString());
		Assert.Equal(4.12f, cow.currentDistance, 2);
		Assert.Equal(1, cow.player1Animator.speed);
		Assert.InRange(cow.front.localPosition.z, -0.049f, 0);
		Assert.Equal(-cow.front.localPosition.z, cow.back.localPosition.z, 4);
		Input.held.Clear();
		Press(KeyCode.E);
		Assert.Equal(0, cow.player2Animator.speed);
		Assert.True(cow.cowLook[0].isMooing);
	}

	[Fact]
	public void AxesWalkTheCowOutsideKeyboardMode()
	{
		var cow = Load().cow;
		// Outside keyboard mode W still moves player 1, by 0.75 in 10 frames, while full axes over
		// the next 10 frames add only 0.6.
		Input.held.Add(KeyCode.W);
		Engine.Run(10);
		Assert.Equal(0.75f, cow.player1.transform.position.z, 3);
		Steer(1, 1, 10);
		Assert.Equal(1.35f, cow.player1.transform.position.z, 2);
		Assert.Equal(-0.15f, cow.player2.transform.position.z, 2);
	}

	[Fact]
	public void PullingApartTearsTheCowAndReplayBuildsTheStageAgain()
	{
		var cow = Load().cow;
		// Opposite axes pull the halves apart until the stub physics destroys the spring joint,
		// which happens once spring times the stretch beyond maxDistance exceeds breakForce.
		Steer(1, -1, 20);
		Assert.True(cow.release && !cow.springJoint);
		Assert.All(cow.cowLook, look => Assert.True(look.playersHaveSplit));
		Assert.Equal(Vector3.zero, cow.cowLook[0].cowBone.localPosition);
		Assert.True(cow.explodeCow.used);
		Engine.Run(160);
		Assert.True(stage.menu.isMenuOpen);
		Press(KeyCode.Return);
		Assert.NotSame(cow, stage.cow);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void DetonateExplodesTheCowOnceThenOpensTheGameOverMenu()
	{
		var explode = Load().explodeCow;
		var rosetta = explode.rosetta;
		Engine.Run(310);
		Assert.True(explode.onCollisionAudio[0].canPlaySound);
		var zoomFrom = explode.cameraManager.transform.position;
		explode.StartCoroutine(explode.Detonate());
		// Starting Detonate twice in one frame checks that it acts once, leaving two ragdolls and
		// a single Split trigger.
		explode.StartCoroutine(explode.Detonate());
		Engine.Frame();
		Assert.False(explode.player1.gameObject.activeSelf || explode.player2.gameObject.activeSelf);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Untagged").Count(o => o.name == "MagnumRagdoll(Clone)"));
		Assert.False(explode.cowFront.GetComponent<Rigidbody>().isKinematic || explode.cowBack.GetComponent<Rigidbody>().isKinematic);
		Assert.True(explode.tare.isPlaying && explode.audioSource.isPlaying && !explode.horn.isPlaying);
		// Rosetta is expected to be unparented and then destroyed, so the reference remains but
		// tests false, as destroyed Unity objects do.
		Assert.True(rosetta.transform.parent == null && !rosetta && !explode.onCollisionAudio[0].canPlaySound);
		Assert.Contains(explode.audioSource.clip, explode.audioClip);
		Assert.Equal(new[] { "Split" }, explode.animator.triggers);
		Assert.True(explode.cameraManager.actionZoom);
		Engine.Run(100);
		Assert.True(explode.horn.isPlaying && !explode.optionsManager.isMenuOpen);
		Engine.Run(60);
		Assert.True(explode.optionsManager.isMenuOpen && !explode.optionsManager.back.activeSelf);
		Assert.Equal(2, Vector3.Distance(zoomFrom, explode.cameraManager.transform.position), 2);
	}

	[Fact]
	public void HalvesFaceEachOtherAndMooEveryMooReuseTime()
	{
		var front = Load().cow.cowLook[0];
		front.transform.rotation = front.player.rotation = Quaternion.LookRotation(Vector3.right, Vector3.up);
		Engine.Frame();
		Assert.Equal(1, front.transform.forward.z, 3);
		Assert.Equal(1, front.player.forward.z, 3);
		Assert.Equal(1, front.target.forward.z, 3);
		Assert.Equal(0.15f, front.cowBone.position.z, 3);
		Press(front.mooKeyKeyboard);
		Assert.False(front.audioSource.isPlaying);
		Press(front.mooKey);
		Assert.True(front.isMooing && front.audioSource.isPlaying);
		Assert.Contains(front.audioSource.clip, front.audioClip);
		// The stub lets the test end the clip by hand, so only the reuse time can block the next
		// moo; it must lie between about 200 and 265 frames.
		front.audioSource.isPlaying = false;
		Engine.Run(200);
		Press(front.mooKeyAlt);
		Assert.False(front.audioSource.isPlaying);
		Engine.Run(60);
		Press(front.mooKeyAlt);
		Assert.True(front.audioSource.isPlaying);
	}

	[Fact]
	public void CameraKeepsItsOffsetAndZoomStopsTheFollowing()
	{
		var camera = Load().cameraManager;
		Steer(1, 1, 25);
		Engine.Run(400);
		Assert.InRange(Vector3.Distance(camera.target.position + camera.offset, camera.transform.position), 0, 0.05f);
		var from = camera.transform.position;
		camera.StartCoroutine(camera.ActionZoom());
		Steer(1, 1, 110);
		// During the zoom the camera must move 2 units along its own forward and ignore the
		// players walking.
		Assert.InRange(Vector3.Distance(from + camera.transform.forward * 2, camera.transform.position), 0, 0.01f);
	}

	[Fact]
	public void BellBoysSpawnApartAwayFromTheClosestSpawn()
	{
		var manager = Load().bellBoyManager;
		Assert.Single(manager.enemies);
		Engine.Run(140);
		Assert.Equal(2, manager.enemies.Count);
		Engine.Run(20);
		Assert.Equal(3, manager.enemies.Count);
		Assert.All(manager.enemies, b => Assert.Same(manager, b.detection.bellBoyManager));
		// Under the fixed seed, 40 draws must never pick the spawn at z 10, which the test name
		// implies is the one closest to the players.
		for (int i = 0; i < 40; i++)
			Assert.NotEqual(10, manager.GetSpawn().position.z);
	}

	[Fact]
	public void BellBoysWanderToFloorWithinTestDistance()
	{
		Load();
		var bellBoy = stage.bellBoyManager.enemies[0];
		var start = bellBoy.transform.position;
		Engine.Run(20);
		Assert.InRange(Vector3.Distance(start, bellBoy.navMesh.destination), 0.01f, bellBoy.testDistance);
		Assert.Equal(0.3f, bellBoy.animator.floats["Speed"], 2);
		// Within 20 frames the bell boy must pick a destination inside testDistance, walk at
		// animator speed 0.3, and cover 0.3 to 0.61 units.
		Assert.InRange(Vector3.Distance(start, bellBoy.transform.position), 0.3f, 0.61f);
	}

	[Fact]
	public void MovingPastABellBoyIsNoticedAndExplodesTheCow()
	{
		Load();
		var detection = BellBoyAt(2).detection;
		Engine.Frame();
		// A bell boy just ahead of the players notices them within one frame: it shows the
		// question mark, stops and turns its IK on.
		Assert.True(detection.questionMark.enabled && detection.bellBoy.navMesh.isStopped && detection.enemyIK.ikActive);
		Steer(1, 1, 10);
		Assert.InRange(detection.currentDetectionLevel, 0.5f, 2);
		// The fill is the level over 2, so level 1 shows half full and the top level of 2 shows
		// full.
		Assert.Equal(detection.currentDetectionLevel / 2, detection.questionMarkFill.fillAmount, 1);
		Steer(1, 1, 20);
		Assert.True(detection.alerted && detection.audioSource.isPlaying && stage.explodeCow.used);
		Assert.Contains(detection.audioSource.clip, detection.alertAudio);
		Assert.Equal((Color.red, 1f), (detection.questionMarkFill.color, detection.questionMarkFill.fillAmount));
	}

	[Fact]
	public void DetectionRisesWithLengthAndDecaysWhenThePlayerLeaves()
	{
		Load();
		var bellBoy = BellBoyAt(0);
		// Standing still for 50 frames leaves detection at 0. After a stretch the level grows by
		// 0.5 over 25 frames with no input, then decays back near its earlier value within 26
		// frames once the bell boy is moved 30 units away.
		Engine.Run(50);
		Assert.Equal(0, bellBoy.detection.currentDetectionLevel);
		Steer(1, -1, 10);
		float level = bellBoy.detection.currentDetectionLevel;
		Engine.Run(25);
		Assert.Equal(level + 0.5f, bellBoy.detection.currentDetectionLevel, 2);
		BellBoyAt(30);
		Engine.Run(26);
		Assert.False(bellBoy.detection.questionMark.enabled);
		Assert.Equal(level, bellBoy.detection.currentDetectionLevel, 1);
		Engine.Run(100);
		Assert.False(bellBoy.navMesh.isStopped);
	}

	[Fact]
	public void ATooLongCowIsAlertedOnce()
	{
		Load();
		var detection = BellBoyAt(0).detection;
		Engine.Frame();
		Steer(1, -1, 10);
		Engine.Run(200);
		Assert.True(detection.alerted);
		detection.audioSource.isPlaying = false;
		Engine.Frame();
		Assert.False(detection.audioSource.isPlaying);
	}

	[Fact]
	public void MooCalmsTheBellBoysAndChaseSendsThemAfterThePlayer()
	{
		var cow = Load().cow;
		var detection = BellBoyAt(0).detection;
		Engine.Frame();
		// The back half's moo clears detection and IK at once, and the 160 frames after it let all
		// three bell boys spawn.
		Press(cow.cowLook[1].mooKey);
		Assert.False(detection.detected || detection.enemyIK.ikActive);
		Engine.Run(160);
		var last = stage.bellBoyManager.enemies[2].transform;
		float away = Vector3.Distance(last.position, cow.player1.transform.position);
		stage.bellBoyManager.TargetPlayer(cow.player1.transform);
		Engine.Run(400);
		Assert.All(stage.bellBoyManager.enemies, b => Assert.Equal(cow.player1.transform.position, b.navMesh.destination));
		Assert.All(stage.bellBoyManager.enemies, b => Assert.Equal(Color.red, b.detection.questionMarkFill.color));
		// Over 400 frames of chase the last bell boy must close 12 units on player 1.
		Assert.Equal(away - 12, Vector3.Distance(last.position, cow.player1.transform.position), 1);
	}

	[Fact]
	public void OnlyAPlayerReachingTheEndWinsOnce()
	{
		var log = new StringWriter();
		System.Console.SetOut(log);
		var end = Load().end;
		var box = new GameObject("Luggage");
		box.AddComponent<Rigidbody>();
		box.AddComponent<Collider>();
		box.transform.position = end.transform.position;
		// A box with a body at the end must not trigger it, since only a player should win.
		Engine.Run(2);
		Assert.False(end.isTriggered);
		stage.cow.player1.transform.position = new Vector3(0, 0.5f, 48);
		stage.cow.player2.transform.position = new Vector3(0, 0.5f, 46.5f);
		Steer(1, 1, 40);
		end.OnTriggerEnter(stage.cow.player2.GetComponent<Collider>());
		Engine.Frame();
		Assert.Contains("WELL DONE YOU WIN", log.ToString());
		Assert.InRange(end.white.color.a, 0.4f, 1);
		Engine.Run(50);
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void AFastHitBreaksTheVase()
	{
		var vase = Load().vase;
		vase.transform.position = new Vector3(0, 0.5f, 2.5f);
		// Full speed for 25 frames must hit the vase at z 2.5 hard enough to break it; the stub
		// physics gives the hit the difference of the two bodies' velocities.
		Steer(1, 1, 25);
		Assert.True(vase.audioSource.isPlaying);
		Assert.False(vase.GetComponent<MeshRenderer>().enabled || vase.GetComponent<MeshCollider>().enabled);
		Assert.All(vase.newGibs, gib => Assert.True(gib.activeSelf && gib.transform.parent == null && gib.GetComponent<Rigidbody>().velocity.magnitude > 0));
		Engine.Run(100);
		Assert.False(vase);
	}

	[Fact]
	public void ASlowHitLeavesTheVaseWhole()
	{
		var vase = Load().vase;
		vase.transform.position = new Vector3(0, 0.5f, 2.5f);
		Steer(0.6f, 0.6f, 40);
		Assert.True(vase.GetComponent<MeshRenderer>().enabled && !vase.audioSource.isPlaying);
	}

	[Fact]
	public void CollisionsSoundOnlyFromSixSeconds()
	{
		var trolley = Load().trolley;
		trolley.chance = 100;
		trolley.transform.position = new Vector3(0, 0.5f, 2.2f);
		Engine.Run(250);
		Steer(1, 1, 15);
		Assert.False(trolley.audioSource.isPlaying);
		// Backing off lets the stub physics drop the contact, because it sends OnCollisionEnter
		// only for a pair that was not touching the frame before; the next hit, more than 330
		// frames in, must sound.
		Steer(-1, -1, 15);
		Engine.Run(50);
		Steer(1, 1, 15);
		Assert.True(trolley.audioSource.isPlaying);
		Assert.Contains(trolley.audioSource.clip, trolley.audioClip);
	}

	[Fact]
	public void GizmoLineBetweenThePlayersTurnsRedThenBlack()
	{
		var cow = Load().cow;
		// The line between the players is the only gizmo drawn with radius 0. It is green at rest,
		// red after 3 frames of pulling apart and black after 14.
		Color Line() => Gizmos.drawn.Single(d => d.radius == 0).color;
		Assert.Equal(Color.green, Line());
		Steer(1, -1, 3);
		Assert.Equal(Color.red, Line());
		Steer(1, -1, 11);
		Assert.Equal(Color.black, Line());
	}
}
