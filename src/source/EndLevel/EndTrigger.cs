using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class EndTrigger : MonoBehaviour
{
	/// <summary>
	/// Set on the first player contact so that later trigger entries cannot start a second fade.
	/// </summary>
	public bool		isTriggered;
	public float	timeToWait		= 2f;
	public float	timeToSmooth	= 1.5f;
	public Image	white;
	public AnimationCurve	smoothCurve;
	
	public virtual void OnTriggerEnter ( Collider other )
	{
		if ( isTriggered ) return;
		if ( other.tag == "Player" )
		{
			isTriggered = true;
			StartCoroutine( EndGame() );
		}
	}
	
	
	
	public virtual IEnumerator EndGame ()
	{
		Debug.Log("WELL DONE YOU WIN");
		float i = 0;
		while ( i < 1f )
		{
			// Progress grows by frame time divided by timeToSmooth, so with 1.5 the fade lasts
			// about 1.5 seconds.
			i += ( Time.deltaTime / timeToSmooth );
			Color c = white.color;
			c.a = Mathf.Lerp(0, 1f, smoothCurve.Evaluate(i));
			white.color = c;
			yield return null;
		}
		// Scene index 3 loads only after the fade loop has finished.
		Application.LoadLevel(3);
	}
}
