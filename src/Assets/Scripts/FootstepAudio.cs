/*
 * Each Footstep call plays one random clip from footstepClip; the int Range upper bound is
 * exclusive, so every index can be picked.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FootstepAudio : MonoBehaviour
{
    public AudioSource footstepSource;
    public AudioClip[] footstepClip;

    public virtual void Footstep()
    {
        footstepSource.clip = footstepClip[UnityEngine.Random.Range(0, footstepClip.Length)];
        footstepSource.Play();
    }
}
