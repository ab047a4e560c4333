using UnityEngine;

[System.Serializable]
public class EnemyIK : MonoBehaviour
{
	public Animator animator;
	public bool ikActive = false;
	public Transform leftHandObj;
	public Transform lookObj;
	
	public virtual void ActivateIK(Transform target)
	{
		lookObj = target;
		ikActive = true;
	}

	public virtual void DisableIK()
	{
		lookObj = null;
		ikActive = false;
	}
	
	/// <summary>
	/// Unity calls this each frame for animator layers with an IK pass. While active, each goal is
	/// driven only when its target is assigned.
	/// </summary>
	public virtual void OnAnimatorIK()
	{
		if (ikActive)
		{
			// Set the look target position, if one has been assigned
			if (lookObj != null) 
			{
				animator.SetLookAtWeight(1);
				animator.SetLookAtPosition(lookObj.position);
			}    
			
			// Set the left hand position and rotation, if one has been assigned
			if (leftHandObj != null) 
			{
				animator.SetIKPositionWeight(AvatarIKGoal.LeftHand,1);
				animator.SetIKRotationWeight(AvatarIKGoal.LeftHand,1);
				animator.SetIKPosition(AvatarIKGoal.LeftHand,leftHandObj.position);
				animator.SetIKRotation(AvatarIKGoal.LeftHand,leftHandObj.rotation);
			} 
		}
		else 
		{
			// Zero weights hand the left hand and the head back to the animation.
			animator.SetIKPositionWeight(AvatarIKGoal.LeftHand,0); 
			animator.SetIKRotationWeight(AvatarIKGoal.LeftHand,0); 
			animator.SetLookAtWeight(0);
		}
	}    
}
