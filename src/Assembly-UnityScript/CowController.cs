/*
 * Drives a two-player cow made of two rigidbodies joined by a SpringJoint. FixedUpdate turns each
 * player's input into velocity relative to cowDirection, and Update keeps this object at their
 * midpoint. Update also runs each walk animation only while its rigidbody moves, and on a broken
 * joint it splits the cow and starts ExplodeCow.Detonate. MoveButts loops the front and back bones
 * at a pace set by smoothSpeed, which eases toward player1's animator speed. Keyboard mode, read
 * from PlayerPrefs, switches input from named axes to fixed keys.
 */
using System;

[Serializable]
public class CowController : UnityEngine.MonoBehaviour
{
	public float speed;

	public UnityEngine.Rigidbody player1;

	public UnityEngine.Rigidbody player2;

	public UnityEngine.Vector3 player1Direction;

	public UnityEngine.Vector3 player2Direction;

	public float minDistance;

	public float maxDistance;

	public float currentDistance;

	public UnityEngine.SpringJoint springJoint;

	public bool release;

	public CowLook[] cowLook;

	public UnityEngine.Animator player1Animator;

	public UnityEngine.Animator player2Animator;

	public ExplodeCow explodeCow;

	public UnityEngine.Transform cowDirection;

	public float footstepRate;

	public float player1FootStep;

	public float player2FootStep;

	public UnityEngine.AudioSource footstepSource;

	public UnityEngine.AudioClip[] footstepClip;

	public UnityEngine.Transform front;

	public UnityEngine.AnimationCurve frontCurve;

	public float buttX;

	public UnityEngine.Transform back;

	public UnityEngine.AnimationCurve backCurve;

	public float smoothSpeed;

	public float wobbleSpeed;

	public bool keyboardMode;

	public CowController()
	{
		speed = 1f;
		minDistance = 0.5f;
		maxDistance = 1f;
		footstepRate = 1f;
		buttX = 5;
		wobbleSpeed = 0.25f;
	}

	public virtual void Awake()
	{
		// Any stored value above 0 selects keyboard mode; a missing key reads as 0.
		if (UnityEngine.PlayerPrefs.GetInt("KeyboardMode") > 0)
		{
			keyboardMode = true;
		}
	}

	public virtual void Start()
	{
		springJoint.minDistance = minDistance;
		springJoint.maxDistance = maxDistance;
		StartCoroutine_Auto(MoveButts());
	}

	public virtual void Update()
	{
		transform.position = (player1.transform.position + player2.transform.position) / 2f;
		// The distance has 2 added before it is stored, and EnemyDetection reads this value
		// through PlayerCowHolder to judge the cow's length.
		currentDistance = UnityEngine.Vector3.Distance(player1.transform.position, player2.transform.position) + 2;
		if (player1.velocity.magnitude >= 0.1f)
		{
			player1Animator.speed = 1f;
		}
		else
		{
			player1Animator.speed = 0f;
		}
		if (player2.velocity.magnitude >= 0.1f)
		{
			player2Animator.speed = 1f;
		}
		else
		{
			player2Animator.speed = 0f;
		}
		// A destroyed SpringJoint, such as one broken by force, tests false, and release makes the
		// split happen only once.
		if (!release && !springJoint)
		{
			release = true;
			cowLook[0].Break();
			cowLook[1].Break();
			StartCoroutine_Auto(explodeCow.Detonate());
		}
		// smoothSpeed eases toward 0 or 1 with a per-frame factor of deltaTime, so the bone wobble
		// slows gradually rather than stopping at once when player1 stops.
		smoothSpeed = UnityEngine.Mathf.Lerp(smoothSpeed, player1Animator.speed, UnityEngine.Time.deltaTime);
	}

	public virtual System.Collections.IEnumerator MoveButts()
	{
		while (true)
		{
			float progress = 0;
			while (progress < 1f)
			{
				// With smoothSpeed 1 a full cycle takes one second; at 0 progress stops and the
				// bones hold still.
				progress += smoothSpeed * UnityEngine.Time.deltaTime;
				UnityEngine.Vector3 frontPosition = front.localPosition;
				// Curve outputs map 0 to -buttX and 1 to buttX, e.g. 0.5 with buttX 5 places the
				// bone at z 0.
				frontPosition.z = UnityEngine.Mathf.Lerp(-buttX, buttX, frontCurve.Evaluate(progress));
				front.localPosition = frontPosition;
				UnityEngine.Vector3 backPosition = back.localPosition;
				backPosition.z = UnityEngine.Mathf.Lerp(-buttX, buttX, backCurve.Evaluate(progress));
				back.localPosition = backPosition;
				yield return null;
			}
			yield return null;
		}
	}

	public virtual void FixedUpdate()
	{
		float horizontal1;
		float vertical1;
		if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.W))
		{
			vertical1 = 1f;
		}
		else if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.S))
		{
			vertical1 = -1f;
		}
		else
		{
			vertical1 = 0f;
		}
		if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.D))
		{
			horizontal1 = 1f;
		}
		else if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.A))
		{
			horizontal1 = -1f;
		}
		else
		{
			horizontal1 = 0f;
		}
		float horizontal2;
		float vertical2;
		if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.UpArrow))
		{
			vertical2 = 1f;
		}
		else if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.DownArrow))
		{
			vertical2 = -1f;
		}
		else
		{
			vertical2 = 0f;
		}
		if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.RightArrow))
		{
			horizontal2 = 1f;
		}
		else if (UnityEngine.Input.GetKey(UnityEngine.KeyCode.LeftArrow))
		{
			horizontal2 = -1f;
		}
		else
		{
			horizontal2 = 0f;
		}
		if (keyboardMode)
		{
			// Input is negated, so W or up sets velocity along -cowDirection.forward at speed
			// units per second.
			player1.velocity = cowDirection.forward * (-vertical1 * speed) + cowDirection.right * (-horizontal1 * speed);
			player2.velocity = cowDirection.forward * (-vertical2 * speed) + cowDirection.right * (-horizontal2 * speed);
		}
		else
		{
			player1.velocity = cowDirection.forward * (-UnityEngine.Input.GetAxis("Vertical") * speed) + cowDirection.right * (-UnityEngine.Input.GetAxis("Horizontal") * speed);
			player2.velocity = cowDirection.forward * (-UnityEngine.Input.GetAxis("Vertical3") * speed) + cowDirection.right * (-UnityEngine.Input.GetAxis("Horizontal3") * speed);
		}
	}

	public virtual void OnDrawGizmos()
	{
		if (springJoint)
		{
			// Line colour tracks currentDistance, which includes the added 2: above 5 black, above
			// 3.75 red, otherwise green.
			if (currentDistance > 5)
			{
				UnityEngine.Gizmos.color = UnityEngine.Color.black;
			}
			else if (currentDistance > 3.75f)
			{
				UnityEngine.Gizmos.color = UnityEngine.Color.red;
			}
			else
			{
				UnityEngine.Gizmos.color = UnityEngine.Color.green;
			}
			UnityEngine.Gizmos.DrawLine(player1.transform.position, player2.transform.position);
		}
	}
}
