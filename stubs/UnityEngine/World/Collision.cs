// Stand-in for Unity's UnityEngine.Collision (what OnCollisionEnter receives; Unity is a host this machine lacks).
namespace UnityEngine
{
	public class Collision
	{
		public Collider collider { get; private set; }

		internal Collision(Collider collider)
		{
			this.collider = collider;
		}
	}
}
