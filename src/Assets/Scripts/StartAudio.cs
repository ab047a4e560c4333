using UnityEngine;
using System;

[System.Serializable]
public class StartAudio : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip[] audioClip;


    public virtual void Start()
    {
        int startNum = PlayerPrefs.GetInt("AudioStart"); //retrieve the stored value
        // A missing key gives 0, so the first launch plays the first clip.
        audioSource.clip = audioClip[startNum]; //play the stored clip in the soundLoop list
        audioSource.Play(); //Audio plays
        // Advances and wraps, e.g. with 3 clips 0, 1, 2, 0, so each launch plays the next track.
        int nextNum; //Used to store and retrieve PlayerPref value
        //Plays next song in PlayerPref key if it is not the last in the list
        if (startNum == audioClip.Length - 1)
            nextNum = 0;
        else
            nextNum = startNum + 1;
        PlayerPrefs.SetInt("AudioStart", nextNum);
    }
}
