// Stand-in for Unity's UnityEngine.RaycastHit (Unity is a host this machine lacks).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Transform transform
		{
			get { return collider != null ? collider.transform : null; }
		}
	}
}
