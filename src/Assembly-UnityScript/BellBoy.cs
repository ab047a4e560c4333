/*
 * Wanders a NavMeshAgent between random reachable points, pauses it while a detection runs, and
 * chases a target once overridden. Start launches SetDestination, which starts RandomLocation
 * every minWait to maxWait seconds unless Detected has set the shared detected flag. OverideTarget
 * sets overide, which ends that loop and makes Update steer toward player every frame.
 */
using System;

[Serializable]
public class BellBoy : UnityEngine.MonoBehaviour
{
	public UnityEngine.NavMeshAgent navMesh;

	public float minWait;

	public float maxWait;

	public float minDistance;

	public float testDistance;

	public UnityEngine.LayerMask layerMask;

	public UnityEngine.Vector3 previousPos;

	public UnityEngine.Animator animator;

	public EnemyDetection detection;

	private bool detected;

	private bool overide;

	private UnityEngine.Transform player;

	public BellBoy()
	{
		minWait = 3f;
		maxWait = 6f;
		minDistance = 2f;
		testDistance = 10f;
	}

	public virtual void AssignDetection(BellBoyManager thisManager)
	{
		detection.SetManager(thisManager);
	}

	public virtual System.Collections.IEnumerator Detected(float waitTime)
	{
		// Repeated triggers while paused are ignored, so the agent stays stopped for one waitTime,
		// not the sum.
		if (!detected)
		{
			float progress = 0;
			detected = true;
			navMesh.Stop();
			while (progress < 1f)
			{
				progress += UnityEngine.Time.deltaTime / waitTime;
				yield return null;
			}
			detected = false;
			navMesh.Resume();
		}
	}

	public virtual void Start()
	{
		StartCoroutine_Auto(SetDestination());
	}

	public virtual System.Collections.IEnumerator SetDestination()
	{
		while (!overide)
		{
			if (!detected)
			{
				StartCoroutine_Auto(RandomLocation());
			}
			yield return new UnityEngine.WaitForSeconds(UnityEngine.Random.Range(minWait, maxWait));
		}
	}

	public virtual System.Collections.IEnumerator RandomLocation()
	{
		bool successfulLocation = false;
		while (!successfulLocation)
		{
			// Samples a point within testDistance on the XZ plane around the agent and accepts it
			// only if a downward ray from 10 units above hits layerMask within 100 units; a miss
			// retries on the next frame.
			UnityEngine.Vector2 randomPoint = UnityEngine.Random.insideUnitCircle * testDistance;
			UnityEngine.Vector3 thisLocation = new UnityEngine.Vector3(randomPoint.x, 0f, randomPoint.y);
			thisLocation = transform.position + thisLocation;
			if (UnityEngine.Physics.Raycast(thisLocation + new UnityEngine.Vector3(0f, 10f, 0f), UnityEngine.Vector3.down, 100f, layerMask))
			{
				successfulLocation = true;
				navMesh.destination = thisLocation;
			}
			yield return null;
		}
	}

	public virtual void Update()
	{
		if (overide)
		{
			navMesh.destination = player.position;
		}
		// Speed is the distance moved since the last frame times 10, e.g. 0.05 units gives 0.5.
		animator.SetFloat("Speed", UnityEngine.Vector3.Distance(previousPos, transform.position) * 10);
		previousPos = transform.position;
	}

	public virtual void OverideTarget(UnityEngine.Transform thisTarget)
	{
		player = thisTarget;
		detection.SetAlertUI();
		overide = true;
	}
}
