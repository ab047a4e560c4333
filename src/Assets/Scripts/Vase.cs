/*
 * A hit with relative speed above 2 hides the vase's mesh and collider, then detaches, activates
 * and flings each gib, and destroys the vase two seconds later.
 */
using UnityEngine;

[System.Serializable]
public class Vase : MonoBehaviour
{
	public float gibForce = 200;
	public float breakForce = 20;
	public bool broken;
	public AudioSource audioSource;
	public GameObject[] newGibs;

	public virtual void OnCollisionEnter (Collision collision)
	{
		//If collision force is too low, ignore resistance
		if (!broken)
		if (collision.relativeVelocity.magnitude > 2)
        {
			//Destroy pot
			Break ();
		}
	}

	//Break the pot
	public virtual void Break ()
	{
        audioSource.Play();
        GetComponent<MeshRenderer>().enabled = false;
        GetComponent<MeshCollider>().enabled = false;
		
		for (var i = 0; i < newGibs.Length; i++)
		{
			// Unparenting first keeps the gibs alive when the vase is destroyed.
			newGibs[i].transform.parent = null;
			newGibs[i].SetActive(true);
            // With gibForce 200, x and z fall in -200 to 200 and y in 0 to 400, so gibs always fly
            // upward.
            newGibs[i].GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-gibForce, gibForce), Random.Range(0, gibForce * 2), Random.Range(-gibForce, gibForce)));
        }

		//Destroy vase after destruction
		Destroy(gameObject, 2);
	}
}
