/*
 * Loads the scene with the given build index when LoadLevel is called.
 */
using UnityEngine;

[System.Serializable]
public class LoadScene : MonoBehaviour
{
	public virtual void LoadLevel(int thisLevel)
	{
		Application.LoadLevel(thisLevel);
	}
}
