/*
 * Checks single scripts in isolation: enemy IK, screenshots, music rotation, light flicker,
 * footsteps, a delayed animator start, a billboard and a gizmo. Each test creates one object,
 * assigns what the scene would, runs frames and reads back the state the stub components record.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ScriptTests : SceneTest
{
	[Fact]
	public void EnemyIKLooksAtItsTargetWhileActiveAndLetsGoAfter()
	{
		var ik = Add<EnemyIK>();
		ik.animator = ik.gameObject.AddComponent<Animator>();
		ik.leftHandObj = new GameObject("Hand").transform;
		ik.leftHandObj.position = new Vector3(1, 1, 0);
		var target = new GameObject("Player").transform;
		target.position = new Vector3(0, 0, 5);
		ik.ActivateIK(target);
		Engine.Frame();
		Assert.Equal(1, ik.animator.lookAtWeight);
		Assert.Equal(target.position, ik.animator.lookAtPosition);
		Assert.Equal(1, ik.animator.ikPositionWeight[AvatarIKGoal.LeftHand]);
		Assert.Equal(ik.leftHandObj.position, ik.animator.ikPosition[AvatarIKGoal.LeftHand]);
		ik.DisableIK();
		Engine.Frame();
		Assert.Equal(0, ik.animator.lookAtWeight);
		Assert.Equal(0, ik.animator.ikRotationWeight[AvatarIKGoal.LeftHand]);
	}

	[Fact]
	public void ScreenshotKeyWritesOnePictureAtItsScale()
	{
		// Clearing the folder first makes the single-file check count only this run's picture.
		if (Directory.Exists("Screenshots"))
			Directory.Delete("Screenshots", true);
		Add<ScreenshotTaker>();
		Engine.Frame();
		Press(KeyCode.Alpha2);
		Assert.False(Cursor.visible);
		Press(KeyCode.Alpha4);
		// The cursor must be hidden right after the first key and visible again 30 frames after
		// the second.
		Engine.Run(30);
		Assert.True(Cursor.visible);
		Assert.Equal(1, PlayerPrefs.GetInt("ScreenshotNumber"));
		Assert.Single(Directory.GetFiles("Screenshots"));
		var png = File.ReadAllBytes("Screenshots/Screenshot0.png");
		// A PNG stores its width as a big-endian integer in bytes 16 to 19, inside the IHDR chunk
		// after the 8-byte signature, so this reads the picture's width.
		Assert.Equal(320, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
	}

	StartAudio Music(int start)
	{
		PlayerPrefs.SetInt("AudioStart", start);
		var music = Add<StartAudio>();
		music.audioSource = music.gameObject.AddComponent<AudioSource>();
		// Three clips make the rotation visible: a stored start of 1 plays clip 1 and stores 2,
		// while 2 plays the last clip and wraps the stored value to 0.
		music.audioClip = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
		Engine.Frame();
		Assert.True(music.audioSource.isPlaying);
		return music;
	}

	[Fact]
	public void MusicPlaysTheStoredClipAndStoresTheNext()
	{
		var music = Music(1);
		Assert.Same(music.audioClip[1], music.audioSource.clip);
		Assert.Equal(2, PlayerPrefs.GetInt("AudioStart"));
	}

	[Fact]
	public void MusicAfterTheLastClipStartsAgainAtTheFirst()
	{
		var music = Music(2);
		Assert.Same(music.audioClip[2], music.audioSource.clip);
		Assert.Equal(0, PlayerPrefs.GetInt("AudioStart"));
	}

	[Fact]
	public void LightFlickersBetweenItsIntensities()
	{
		var flicker = Add<LightFlicker>();
		var light = flicker.gameObject.AddComponent<Light>();
		// A short randomisation time lets 10 frames reach a new pick, and the seed fixed in
		// SceneTest keeps the NotEqual check repeatable.
		flicker.randomisationTime = 0.1f;
		Engine.Frame();
		float first = light.intensity;
		Assert.InRange(first, flicker.minIntensity, flicker.maxIntensity);
		Engine.Run(10);
		Assert.InRange(light.intensity, flicker.minIntensity, flicker.maxIntensity);
		Assert.NotEqual(first, light.intensity);
	}

	[Fact]
	public void FootstepPlaysOneOfItsClips()
	{
		var steps = Add<FootstepAudio>();
		steps.footstepSource = steps.gameObject.AddComponent<AudioSource>();
		steps.footstepClip = new[] { new AudioClip(), new AudioClip() };
		steps.Footstep();
		Assert.True(steps.footstepSource.isPlaying);
		Assert.Contains(steps.footstepSource.clip, steps.footstepClip);
	}

	[Fact]
	public void AnimatorStartsAfterItsDelayInScaledOrUnscaledTime()
	{
		AnimatorStartOffset Offset(bool unscaled)
		{
			var offset = Add<AnimatorStartOffset>();
			offset.animator = offset.gameObject.AddComponent<Animator>();
			offset.minDelay = offset.maxDelay = 0.2f;
			offset.unscaledTime = unscaled;
			return offset;
		}
		var scaled = Offset(false);
		var unscaled = Offset(true);
		Engine.Run(5);
		Assert.False(scaled.animator.enabled || unscaled.animator.enabled);
		Time.timeScale = 0;
		// With time scale 0 only unscaled time advances, so the equal 0.2 delays start only the
		// unscaled animator until the scale returns to 1.
		Engine.Run(10);
		Assert.True(unscaled.animator.enabled);
		Assert.False(scaled.animator.enabled);
		Time.timeScale = 1;
		Engine.Run(10);
		Assert.True(scaled.animator.enabled);
	}

	[Fact]
	public void BillboardFacesTheMainCamera()
	{
		var camera = Add<Camera>("Camera");
		camera.gameObject.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		var billboard = Add<LookAtCamera>();
		Engine.Frame();
		// The billboard is at the origin and the camera ten units down negative z, so facing the
		// camera means a forward z of -1.
		Assert.Equal(-1, billboard.transform.forward.z, 3);
	}

	[Fact]
	public void GizmoDrawsAWireSphere()
	{
		var gizmo = Add<GizmoDraw>();
		gizmo.transform.position = new Vector3(1, 2, 3);
		gizmo.gizmoColor = Color.red;
		Engine.Frame();
		// Each drawn entry is a colour, two points and a radius; the wire sphere is expected as
		// the position twice with radius 0.2.
		Assert.Contains((Color.red, gizmo.transform.position, gizmo.transform.position, 0.2f), Gizmos.drawn);
	}
}
