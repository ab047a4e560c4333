/*
 * Follows target at the offset it had in the scene at Awake, easing toward it in LateUpdate, until
 * ActionZoom takes over and pushes the camera zoomSpeed units along its forward axis over zoomTime
 * seconds, shaped by zoomCurve.
 */
using System;

[Serializable]
public class CameraManager : UnityEngine.MonoBehaviour
{
	public float followSpeed;

	public UnityEngine.Vector3 offset;

	public UnityEngine.Transform target;

	public float zoomTime;

	public float zoomSpeed;

	public bool actionZoom;

	public UnityEngine.AnimationCurve zoomCurve;

	public CameraManager()
	{
		followSpeed = 2f;
		zoomTime = 2f;
		zoomSpeed = 2f;
	}

	public virtual void Awake()
	{
		offset = transform.position - target.position;
	}

	public virtual void LateUpdate()
	{
		if (!actionZoom)
		{
			transform.position = UnityEngine.Vector3.Lerp(transform.position, target.position + offset, UnityEngine.Time.deltaTime / followSpeed);
		}
	}

	public virtual System.Collections.IEnumerator ActionZoom()
	{
		actionZoom = true;
		UnityEngine.Vector3 startPoint = transform.position;
		UnityEngine.Vector3 endPoint = transform.position + transform.forward * zoomSpeed;
		float progress = 0;
		while (progress < 1f)
		{
			progress += UnityEngine.Time.deltaTime / zoomTime;
			transform.position = UnityEngine.Vector3.Lerp(startPoint, endPoint, zoomCurve.Evaluate(progress));
			yield return null;
		}
	}
}
