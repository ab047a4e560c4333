/*
 * Plays a random impact clip on collisions, with a chance percentage, once a six-second startup
 * delay has passed. A cooldown flag stops overlapping hits from stacking sounds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class OnCollisionAudio : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip[] audioClip;
    public float chance = 10f;
    public float audioPlayback = 0.25f;
    public bool playingSound;
    public bool canPlaySound;

    public virtual IEnumerator Start()
    {
        yield return new WaitForSeconds(6);
        canPlaySound = true;
    }


    //Plays sound upon collision
    public virtual void OnCollisionEnter(Collision other)
    {
        if (canPlaySound)
            StartCoroutine(PlayAudio());
    }


    //Plays audio
    public virtual IEnumerator PlayAudio()
    {
        if (playingSound)
            yield break;
        playingSound = true;
        // Range(0, 100) on ints gives 0 to 99, so a chance of 10 plays about one hit in ten, and
        // 100 or more plays every time.
        if (UnityEngine.Random.Range(0, 100) < chance)
        {
            //Play random sound clip off audio source
            audioSource.clip = audioClip[UnityEngine.Random.Range(0, audioClip.Length)];
            audioSource.Play();
        }

        // The cooldown runs whether or not a clip played, so hits during it are ignored.
        yield return new WaitForSeconds(audioPlayback);
        playingSound = false;
    }
}
