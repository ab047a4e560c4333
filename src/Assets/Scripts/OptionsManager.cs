using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class OptionsManager : MonoBehaviour
{
	public EventSystem eventSystem;
	public GameObject backdrop;
	public GameObject back;
	public GameObject replay;
	public GameObject exit;
	public bool isMenuOpen;
    public KeyCode xboxStartWin;			//For Update() xboxStart purposes
    public KeyCode xboxStartMac;		//For Update() xboxStart purposes

    // Opens or closes the menu
    public virtual void Update()
	{
        // Escape or either Start key toggles the menu.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(xboxStartWin) || Input.GetKeyDown(xboxStartMac))
        {
            if (isMenuOpen)
            {
                CloseMenu();
            }
            else
            {
                StartCoroutine(OpenMenu(true));
            }
        }
	}

	// Opens the menu
	public virtual IEnumerator OpenMenu(bool pauseMenu)
	{
		backdrop.SetActive(true);
		eventSystem.SetSelectedGameObject(null);
		// isMenuOpen and the new selection are set only after this one-frame wait.
		yield return null;
		isMenuOpen = true;
		// false is the end-of-round menu: Back is hidden and Replay selected.
		if (pauseMenu)
		{
			back.SetActive(true);
			eventSystem.SetSelectedGameObject(back);
		}
		else
		{
			back.SetActive(false);
			eventSystem.SetSelectedGameObject(replay);
		}
		Control(false);
		// Pauses scaled time; WaitForSeconds and deltaTime timers stall until CloseMenu restores
		// 1.
		Time.timeScale = 0;
	}

	// Closes the menu
	public virtual void CloseMenu()
	{
		eventSystem.SetSelectedGameObject(null);
		backdrop.SetActive(false);
		Control(true);
		// Restores normal speed for scaled waits and timers.
		Time.timeScale = 1;
		isMenuOpen = false;
	}

	
	// Gives player control of camera and character
	public virtual void Control(bool giveControl)
    {
    }


	// Load the main stage
	public virtual void Replay()
	{
		// Starts the stage again from build index 2.
		Application.LoadLevel(2);
	}
}
