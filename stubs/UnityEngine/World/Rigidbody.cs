// Stand-in for Unity's UnityEngine.Rigidbody (moves by its velocity each physics step and reports touches; Unity is a host this machine lacks).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Each physics step (Player.OnFixedStep) the object moves by velocity * fixedDeltaTime. Its own
	/// SphereCollider (or, without one, its position as a point) is swept along that move; a collider of
	/// another hierarchy that it starts to touch gets OnCollisionEnter(Collision) sent to this object,
	/// once until they part. No gravity, no bounce.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;

		// Kept outside the instance so that copies made by Instantiate start with no touches.
		private static readonly ConditionalWeakTable<Rigidbody, HashSet<Collider>> touching =
			new ConditionalWeakTable<Rigidbody, HashSet<Collider>>();

		static Rigidbody()
		{
			Player.OnFixedStep += Step;
		}

		private static void Step()
		{
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
			{
				if (rb != null && rb.gameObject.activeInHierarchy && rb.gameObject.scene.name != null)
				{
					rb.Move();
				}
			}
		}

		private void Move()
		{
			SphereCollider own = GetComponent<SphereCollider>();
			if (own != null && !own.enabled)
			{
				own = null;
			}
			Vector3 from = own != null ? own.WorldCenter : transform.position;
			transform.position += velocity * Time.fixedDeltaTime;
			Vector3 to = own != null ? own.WorldCenter : transform.position;
			float r = own != null ? own.WorldRadius : 0f;

			HashSet<Collider> now = new HashSet<Collider>(ReferenceEqualityComparer.Instance);
			List<Collider> entered = new List<Collider>();
			touching.TryGetValue(this, out HashSet<Collider> before);
			foreach (SphereCollider c in Physics.Live())
			{
				if (InOwnHierarchy(c.transform))
				{
					continue;
				}
				if (DistanceToSegment(c.WorldCenter, from, to) <= c.WorldRadius + r)
				{
					now.Add(c);
					if (before == null || !before.Contains(c))
					{
						entered.Add(c);
					}
				}
			}
			touching.AddOrUpdate(this, now);
			foreach (Collider c in entered)
			{
				if (this == null)
				{
					break;
				}
				SendMessage("OnCollisionEnter", new Collision(c), SendMessageOptions.DontRequireReceiver);
			}
		}

		private bool InOwnHierarchy(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				if (t == transform)
				{
					return true;
				}
			}
			return false;
		}

		private static float DistanceToSegment(Vector3 p, Vector3 a, Vector3 b)
		{
			Vector3 ab = b - a;
			float len2 = Vector3.Dot(ab, ab);
			float k = len2 > 0f ? Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2) : 0f;
			return (p - (a + ab * k)).magnitude;
		}
	}
}
