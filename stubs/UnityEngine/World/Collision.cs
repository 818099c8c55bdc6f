// Stand-in for Unity's UnityEngine.Collision (what OnCollisionEnter receives; Unity is a host this machine lacks).
namespace UnityEngine
{
	public class Collision
	{
		public Collider collider { get; private set; }

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}

		public Transform transform
		{
			get { return collider.transform; }
		}

		internal Collision(Collider collider)
		{
			this.collider = collider;
		}
	}
}
