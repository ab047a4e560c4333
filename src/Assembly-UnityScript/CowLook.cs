/*
 * Turns one end of the cow and its player toward target each frame and places cowBone
 * splitDistance of the way between this object and target. A key press plays a moo that calls
 * BellBoyManager.Retreat. Break, called when the cow splits, restores the bone to its starting
 * local position and stops all of this.
 */
using System;

[Serializable]
public class CowLook : UnityEngine.MonoBehaviour
{
	public UnityEngine.Transform target;

	public bool opposite;

	public UnityEngine.Transform cowBone;

	private UnityEngine.Vector3 boneOrigin;

	public bool playersHaveSplit;

	public float splitDistance;

	public UnityEngine.Transform player;

	public bool playerDirection;

	public UnityEngine.AudioSource audioSource;

	public UnityEngine.AudioClip[] audioClip;

	public bool isMooing;

	public float mooReuseTime;

	public UnityEngine.KeyCode mooKey;

	public UnityEngine.KeyCode mooKeyAlt;

	public UnityEngine.KeyCode mooKeyKeyboard;

	public BellBoyManager bellBoyManager;

	public bool keyboardMode;

	public CowLook()
	{
		splitDistance = 0.4f;
		mooReuseTime = 5f;
	}

	public virtual void Awake()
	{
		if (UnityEngine.PlayerPrefs.GetInt("KeyboardMode") > 0)
		{
			keyboardMode = true;
		}
		// Saved so Break can put the bone back.
		boneOrigin = cowBone.localPosition;
	}

	public virtual void Update()
	{
		if (!playersHaveSplit)
		{
			UnityEngine.Vector3 lookDirection;
			if (opposite)
			{
				lookDirection = transform.position - target.position;
			}
			else
			{
				lookDirection = target.position - transform.position;
			}
			// opposite aims this object away from target instead of toward it; playerDirection
			// does the same for player.
			UnityEngine.Quaternion rotation = UnityEngine.Quaternion.LookRotation(lookDirection, UnityEngine.Vector3.up);
			transform.rotation = rotation;
			if (playerDirection)
			{
				rotation = UnityEngine.Quaternion.LookRotation(transform.position - target.position, UnityEngine.Vector3.up);
			}
			else
			{
				rotation = UnityEngine.Quaternion.LookRotation(target.position - transform.position, UnityEngine.Vector3.up);
			}
			player.rotation = rotation;
			// With splitDistance 0.4 the bone sits 40 percent of the way from this object to
			// target.
			cowBone.position = UnityEngine.Vector3.Lerp(transform.position, target.position, splitDistance);
			if (UnityEngine.Input.GetKeyDown(mooKey) || UnityEngine.Input.GetKeyDown(mooKeyAlt) || (keyboardMode && UnityEngine.Input.GetKeyDown(mooKeyKeyboard)))
			{
				StartCoroutine_Auto(Moo());
			}
		}
	}

	public virtual System.Collections.IEnumerator Moo()
	{
		// A second press during the cooldown is ignored; the flag clears after mooReuseTime
		// seconds.
		if (isMooing)
		{
			yield break;
		}
		isMooing = true;
		audioSource.clip = audioClip[UnityEngine.Random.Range(0, audioClip.Length)];
		audioSource.Play();
		bellBoyManager.Retreat();
		yield return new UnityEngine.WaitForSeconds(mooReuseTime);
		isMooing = false;
	}

	public virtual void Break()
	{
		playersHaveSplit = true;
		cowBone.localPosition = boneOrigin;
	}
}
