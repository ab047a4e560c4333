/*
 * Waits 35 seconds after the object starts, then loads scene index 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FinalLoad : MonoBehaviour
{
    public virtual IEnumerator Start()
    {
        yield return new WaitForSeconds(35);
        Application.LoadLevel(1);
    }
}
