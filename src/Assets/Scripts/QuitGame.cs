/*
 * Quit asks the application to close; in the editor it has no effect.
 */
using UnityEngine;

[System.Serializable]
public class QuitGame : MonoBehaviour
{
	public virtual void Quit ()
	{
		Application.Quit ();
	}
}
