/*
 * Draws a wire sphere of gizmoRadius in gizmoColor at this object's position in the editor Scene
 * view.
 */
using UnityEngine;

[System.Serializable]
public class GizmoDraw : MonoBehaviour
{
	public float gizmoRadius = 0.2f;
	public Color gizmoColor = Color.white;
	
	// sets a gizmo colour
	public virtual void OnDrawGizmos()
	{
		Gizmos.color = gizmoColor;
		Gizmos.DrawWireSphere(transform.position, gizmoRadius);
	}
}
