// A stand-in for Unity's physics, written from what the scripts call; it is not Unity.
// Bodies move by their velocity, colliders are boxes around their transform, and there is no gravity or collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;

		/// <summary>
		/// Unlike Unity's default force mode, which divides by the body's mass, this stub adds
		/// force times the frame time straight to velocity.
		/// </summary>
		public void AddForce(Vector3 force) => velocity += force * Engine.frameTime;
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public float breakForce = float.PositiveInfinity;
	}

	public class SpringJoint : Joint
	{
		public float spring = 10, minDistance, maxDistance;
	}

	public class HingeJoint : Joint
	{
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Vector3 center, size = new Vector3(1, 1, 1);
	}

	public class MeshCollider : Collider
	{
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		/// <summary>
		/// A ray whose origin lies inside a box counts as a hit here, while Unity does not report
		/// colliders that a ray starts inside.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
		{
			foreach (var c in Engine.Components<Collider>())
			{
				if (!c.enabled || (layerMask & 1 << c.gameObject.layer) == 0)
					continue;
				var low = c.transform.position + c.center - c.size / 2;
				var high = low + c.size;
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3; i++)
				{
					if (direction[i] == 0)
					{
						if (origin[i] < low[i] || origin[i] > high[i])
							far = -1;
						continue;
					}
					float t1 = (low[i] - origin[i]) / direction[i], t2 = (high[i] - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far)
					return true;
			}
			return false;
		}

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 pa = a.transform.position + a.center, pb = b.transform.position + b.center;
			for (int i = 0; i < 3; i++)
				if (Math.Abs(pa[i] - pb[i]) * 2 >= a.size[i] + b.size[i])
					return false;
			return true;
		}

		internal static void Step()
		{
			foreach (var body in Engine.Components<Rigidbody>())
				if (!body.isKinematic)
					body.transform.position += body.velocity * Time.deltaTime;
			foreach (var joint in Engine.Components<SpringJoint>())
				if (joint.connectedBody && joint.spring * (Vector3.Distance(joint.transform.position, joint.connectedBody.transform.position) - joint.maxDistance) > joint.breakForce)
					Object.DestroyNow(joint);
			var colliders = Engine.Components<Collider>().Where(c => c.enabled).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody bodyA = a.GetComponent<Rigidbody>(), bodyB = b.GetComponent<Rigidbody>();
					if (!bodyA && !bodyB || !Overlap(a, b))
						continue;
					now.Add((a, b));
					if (contacts.Contains((a, b)))
						continue;
					if (a.isTrigger || b.isTrigger)
					{
						Engine.Send(a.gameObject, "OnTriggerEnter", b);
						Engine.Send(b.gameObject, "OnTriggerEnter", a);
						continue;
					}
					var relative = new Collision { relativeVelocity = (bodyA ? bodyA.velocity : default) - (bodyB ? bodyB.velocity : default) };
					Engine.Send(a.gameObject, "OnCollisionEnter", relative);
					Engine.Send(b.gameObject, "OnCollisionEnter", relative);
				}
			foreach (var (a, b) in contacts)
				if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && colliders.Contains(a) && colliders.Contains(b))
				{
					Engine.Send(a.gameObject, "OnTriggerExit", b);
					Engine.Send(b.gameObject, "OnTriggerExit", a);
				}
			contacts = now;
		}
	}
}
