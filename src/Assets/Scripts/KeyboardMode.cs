/*
 * Keeps a UI toggle and the "KeyboardMode" preference in sync: Awake copies the stored value into
 * the toggle, and SetKeyboardMode writes it back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class KeyboardMode : MonoBehaviour
{
    public Toggle keyboardToggle;

    public virtual void Awake()
    {
        LoadKeyboardMode();
    }

    public virtual void LoadKeyboardMode()
    {
        // A missing key reads as 0, so the toggle starts off.
        if (PlayerPrefs.GetInt("KeyboardMode") == 1)
            keyboardToggle.isOn = true;
        else
            keyboardToggle.isOn = false;
    }

    public virtual void SetKeyboardMode()
    {
        int tempMode = 0;
        if (keyboardToggle.isOn)
            tempMode = 1;
        PlayerPrefs.SetInt("KeyboardMode", tempMode);
        PlayerPrefs.Save();
    }
}
