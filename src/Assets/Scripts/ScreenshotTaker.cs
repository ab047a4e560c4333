/*
 * Pressing 1, 2, 4, 6 or 8 captures the screen with that digit as the resolution multiplier. Files
 * are numbered from a counter kept in PlayerPrefs. The takingScreenshot flag blocks new captures
 * until the coroutine has finished.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class ScreenshotTaker : MonoBehaviour
{
    public bool takingScreenshot;
    public bool running;

    public virtual void Update()
    {
        if(Input.GetKeyDown(KeyCode.Alpha1) && !takingScreenshot)
            TakeScreenshot(1);
        if(Input.GetKeyDown(KeyCode.Alpha2) && !takingScreenshot)
            TakeScreenshot(2);
        if(Input.GetKeyDown(KeyCode.Alpha4) && !takingScreenshot)
            TakeScreenshot(4);
        if(Input.GetKeyDown(KeyCode.Alpha6) && !takingScreenshot)
            TakeScreenshot(6);
        if(Input.GetKeyDown(KeyCode.Alpha8) && !takingScreenshot)
            TakeScreenshot(8);
    }


    public virtual void TakeScreenshot(float scale)
    {
        StartCoroutine(CreateScreenshot(scale));
    }


    public virtual IEnumerator CreateScreenshot(float scale)
    {
        if(takingScreenshot)
            yield break;

        takingScreenshot = true;
        Debug.Log("Taking Screenshot at scale " + scale);
        // The cursor is hidden and one frame passes before capture so it is not drawn; its
        // previous visibility is restored at the end.
        var cursorSetting = Cursor.visible;
        Cursor.visible = false;
        yield return null;
        // A missing key reads as 0, so the first file is Screenshot0.png, followed by
        // Screenshot1.png.
        int increment = PlayerPrefs.GetInt("ScreenshotNumber");

        //Windows/Mac
        Application.CaptureScreenshot("Screenshots/Screenshot" + increment.ToString() + ".png", (int) scale);
        increment++;
        PlayerPrefs.SetInt("ScreenshotNumber", increment);

        //Screenshot informer
        yield return new WaitForSeconds(0.5f);
        Debug.Log("Screenshot Saved");
        Cursor.visible = cursorSetting;
        takingScreenshot = false;
    }
}
