/*
 * Holds the Animator disabled from Awake, then Start waits a random delay between minDelay and
 * maxDelay before enabling it, so copies of one object start animating out of step.
 */
using System;

[Serializable]
public class AnimatorStartOffset : UnityEngine.MonoBehaviour
{
	public UnityEngine.Animator animator;

	public float minDelay;

	public float maxDelay;

	public bool unscaledTime;

	public AnimatorStartOffset()
	{
		maxDelay = 1f;
	}

	public virtual void Awake()
	{
		animator.enabled = false;
	}

	public virtual System.Collections.IEnumerator Start()
	{
		yield return StartCoroutine_Auto(Wait(UnityEngine.Random.Range(minDelay, maxDelay)));
		animator.enabled = true;
	}

	public virtual System.Collections.IEnumerator Wait(float time)
	{
		float progress = 0;
		while (progress < 1f)
		{
			// Unscaled time keeps the wait counting down while timeScale is zero.
			if (unscaledTime)
			{
				progress += UnityEngine.Time.unscaledDeltaTime / time;
			}
			else
			{
				progress += UnityEngine.Time.deltaTime / time;
			}
			yield return null;
		}
	}
}
