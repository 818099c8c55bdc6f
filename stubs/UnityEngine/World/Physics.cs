// Stand-in for Unity's UnityEngine.Physics (plain sphere tests over the enabled SphereColliders of active objects; Unity is a host this machine lacks).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		/// <summary>The nearest sphere the ray enters within maxDistance; a sphere holding the origin is not hit, as in Unity.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (SphereCollider c in Live())
			{
				Vector3 center = c.WorldCenter;
				float r = c.WorldRadius;
				Vector3 m = ray.origin - center;
				float b = Vector3.Dot(m, ray.direction);
				float cc = Vector3.Dot(m, m) - r * r;
				if (cc <= 0f || b > 0f)
				{
					continue;
				}
				float disc = b * b - cc;
				if (disc < 0f)
				{
					continue;
				}
				float t = -b - Mathf.Sqrt(disc);
				if (t > maxDistance || (hit && t >= hitInfo.distance))
				{
					continue;
				}
				hit = true;
				hitInfo.distance = t;
				hitInfo.point = ray.origin + ray.direction * t;
				hitInfo.collider = c;
			}
			return hit;
		}

		/// <summary>Every collider whose sphere touches the given one.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (SphereCollider c in Live())
			{
				if ((c.WorldCenter - position).magnitude <= c.WorldRadius + radius)
				{
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		/// <summary>The enabled sphere colliders on active scene objects (a prefab asset, whose scene name is null, has none).</summary>
		internal static List<SphereCollider> Live()
		{
			List<SphereCollider> live = new List<SphereCollider>();
			foreach (SphereCollider c in Object.FindObjectsOfType<SphereCollider>())
			{
				if (c != null && c.enabled && c.gameObject.scene.name != null)
				{
					live.Add(c);
				}
			}
			return live;
		}
	}
}
