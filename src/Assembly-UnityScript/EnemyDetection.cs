/*
 * Builds suspicion of the player while they stay inside this trigger, shows it as a question mark
 * fill, and raises an alert once it passes detectionTime. OnTriggerEnter pauses the BellBoy and
 * starts CheckSpeed and CheckLength, which raise currentDetectionLevel while detected is true.
 * Update lowers the level when nothing is detected. Alert plays a sound, shows the alert UI and
 * detonates the player's cow, and the alerted flag freezes the level and fill afterward.
 */
using System;

[Serializable]
public class EnemyDetection : UnityEngine.MonoBehaviour
{
	public UnityEngine.UI.Image questionMark;

	public UnityEngine.UI.Image questionMarkFill;

	public UnityEngine.Color detectedColor;

	public float currentDetectionLevel;

	public float detectionTime;

	public float detectionDecreaseTime;

	public BellBoy bellBoy;

	public bool detected;

	public float thisCowIsTooLong;

	public float speedCheck;

	public bool alerted;

	public EnemyIK enemyIK;

	public BellBoyManager bellBoyManager;

	public UnityEngine.AudioSource audioSource;

	public UnityEngine.AudioClip[] alertAudio;

	public UnityEngine.AudioClip[] startSuspicion;

	public UnityEngine.AudioClip[] endSuspicion;

	public UnityEngine.GameObject player;

	public EnemyDetection()
	{
		detectedColor = UnityEngine.Color.red;
		detectionTime = 2f;
		detectionDecreaseTime = 1f;
		thisCowIsTooLong = 10f;
		speedCheck = 1f;
	}

	public virtual void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (other.transform.tag == "Player")
		{
			player = other.transform.gameObject;
			questionMark.enabled = true;
			// The pause lasts twice detectionTime, 4 seconds with the defaults.
			StartCoroutine_Auto(bellBoy.Detected(detectionTime * 2));
			detected = true;
			StartCoroutine_Auto(CheckSpeed(other.transform));
			StartCoroutine_Auto(CheckLength(other.transform));
			// Plays a suspicion clip on about half of the entries.
			if (UnityEngine.Random.Range(0f, 100f) < 50)
			{
				audioSource.clip = startSuspicion[UnityEngine.Random.Range(0, startSuspicion.Length)];
				audioSource.Play();
			}
		}
	}

	public virtual void OnTriggerExit(UnityEngine.Collider other)
	{
		if (other.transform.tag == "Player")
		{
			player = null;
			detected = false;
			questionMark.enabled = false;
		}
	}

	public virtual void Update()
	{
		if (!detected && currentDetectionLevel > 0 && !alerted)
		{
			// Decays at 1/detectionDecreaseTime per second and is clamped to 0..detectionTime;
			// rises during detection are not clamped.
			currentDetectionLevel -= UnityEngine.Time.deltaTime / detectionDecreaseTime;
			currentDetectionLevel = UnityEngine.Mathf.Clamp(currentDetectionLevel, 0f, detectionTime);
		}
		if (!alerted)
		{
			questionMarkFill.fillAmount = currentDetectionLevel / detectionTime;
		}
	}

	public virtual System.Collections.IEnumerator CheckLength(UnityEngine.Transform player)
	{
		enemyIK.ActivateIK(player);
		while (detected)
		{
			// A stretched cow adds half a unit per second, so with detectionTime 2 about four
			// seconds of continuous stretching raise the alert.
			if (player.GetComponent<PlayerCowHolder>().cowController.currentDistance > thisCowIsTooLong)
			{
				currentDetectionLevel += UnityEngine.Time.deltaTime / 2;
				if (currentDetectionLevel > detectionTime)
				{
					Alert(player);
				}
			}
			yield return null;
		}
		enemyIK.DisableIK();
	}

	public virtual System.Collections.IEnumerator CheckSpeed(UnityEngine.Transform player)
	{
		UnityEngine.Vector3 previousPos = player.position;
		enemyIK.ActivateIK(player);
		while (detected)
		{
			// Only moves of more than speedCheck since the last recorded position count, and each
			// adds twice that frame's deltaTime.
			if (UnityEngine.Vector3.Distance(player.position, previousPos) > speedCheck)
			{
				currentDetectionLevel += UnityEngine.Time.deltaTime * 2;
				previousPos = player.position;
				if (currentDetectionLevel > detectionTime)
				{
					Alert(player);
				}
			}
			yield return null;
		}
		enemyIK.DisableIK();
	}

	public virtual void Alert(UnityEngine.Transform player)
	{
		// Both checks can call this every frame once over the limit; the flag makes it run once.
		if (alerted)
		{
			return;
		}
		alerted = true;
		audioSource.clip = alertAudio[UnityEngine.Random.Range(0, alertAudio.Length)];
		audioSource.Play();
		SetAlertUI();
		StartCoroutine_Auto(player.GetComponent<PlayerCowHolder>().explodeCow.Detonate());
	}

	public virtual void SetManager(BellBoyManager thisManager)
	{
		bellBoyManager = thisManager;
	}

	public virtual void SetAlertUI()
	{
		questionMarkFill.color = detectedColor;
		questionMarkFill.fillAmount = 1f;
		questionMarkFill.enabled = true;
	}

	public virtual void EverythingIsFineCarryOnNoProblemsAtAll()
	{
		// Clearing detected ends running checks, which then disable the IK, and lets Update lower
		// the level unless already alerted.
		detected = false;
		player = null;
	}
}
