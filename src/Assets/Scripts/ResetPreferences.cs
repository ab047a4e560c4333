using UnityEngine;

[System.Serializable]
public class ResetPreferences : MonoBehaviour
{
    //Reset timescale upon opening the game.
    //This prevents being stuck on pause should the game close in this state.
    public virtual void Awake()
    {
        Time.timeScale = 1;
    }


    public virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.V))
        {
            // V wipes every saved key, including keyboard mode, screenshot counter and music
            // index.
            PlayerPrefs.DeleteAll();
        }
    }
}
