using System;
using UnityEngine;

[System.Serializable]
public class StartSkip : MonoBehaviour
{
    public KeyCode xboxStartWin; //For Update() xboxStart purposes
    public KeyCode xboxStartMac; //For Update() xboxStart purposes


    public virtual void Update()
    {
        // anyKeyDown also counts pad and mouse buttons, so any press skips to build index 1.
        if (Input.GetKeyDown(xboxStartWin) || Input.GetKeyDown(xboxStartMac) || Input.anyKeyDown)
            Application.LoadLevel(1);
    }
}
