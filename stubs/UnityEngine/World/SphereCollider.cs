// Stand-in for Unity's UnityEngine.SphereCollider (the only shape the plain physics here knows; Unity is a host this machine lacks).
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal Vector3 WorldCenter
		{
			get { return transform.TransformPoint(center); }
		}

		/// <summary>The radius scaled by the largest axis of the object's world scale, as in Unity.</summary>
		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}
}
