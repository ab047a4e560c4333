/*
 * Once per instance, Detonate swaps both players for ragdolls, frees the cow halves to physics and
 * silences the collision sounds. It then plays a random clip and the tear sound, starts the camera
 * zoom and the "Split" animation, and three seconds later opens the end menu without the back
 * option. The used flag makes later calls do nothing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ExplodeCow : MonoBehaviour
{
    public GameObject magnumRagdoll;
    public GameObject cowFront;
    public GameObject cowBack;
    public Transform player1;
    public Transform player2;
    public HingeJoint rosetta;
    public OnCollisionAudio[] onCollisionAudio;
    public bool used;
    public AudioSource audioSource;
    public AudioClip[] audioClip;
    public AudioSource tare;
    public OptionsManager optionsManager;
    public CameraManager cameraManager;
    public Animator animator;
    public AudioSource horn;

    public virtual IEnumerator Detonate()
    {
        if (!used)
        {
            used = true;
            player1.gameObject.SetActive(false);
            player2.gameObject.SetActive(false);
            Instantiate(magnumRagdoll, player1.position, player1.rotation);
            Instantiate(magnumRagdoll, player2.position, player2.rotation);
            // Clearing isKinematic hands both halves to the physics engine so they fall apart.
            cowFront.GetComponent<Rigidbody>().isKinematic = false;
            cowBack.GetComponent<Rigidbody>().isKinematic = false;
            tare.Play();
            // Unparenting before the destroy keeps the rosetta's object in the scene, because
            // Destroy here removes only its HingeJoint component.
            if (rosetta) rosetta.transform.parent = null;
            for (int i = 0; i < onCollisionAudio.Length; i++)
            {
                onCollisionAudio[i].canPlaySound = false;
            }
            if (rosetta) Destroy(rosetta);
            audioSource.clip = audioClip[Random.Range(0, audioClip.Length)];
            audioSource.Play();
            StartCoroutine(cameraManager.ActionZoom());
            animator.SetTrigger("Split");
            yield return new WaitForSeconds(2);
            horn.Play();
            yield return new WaitForSeconds(1);
            StartCoroutine(optionsManager.OpenMenu(false));
        }
    }
}
