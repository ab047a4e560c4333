/*
 * Each frame turns this object so its forward axis points at the main camera.
 */
using UnityEngine;

[System.Serializable]
public class LookAtCamera : MonoBehaviour
{
	public virtual void Update()
	{
		transform.LookAt(Camera.main.transform.position);
	}
}
