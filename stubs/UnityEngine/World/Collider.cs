// Stand-in for Unity's UnityEngine.Collider (the base of the colliders; Unity is a host this machine lacks).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}
}
