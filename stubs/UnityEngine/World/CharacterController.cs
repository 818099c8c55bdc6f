// Stand-in for Unity's UnityEngine.CharacterController (moves its object by the motion given, no collisions; Unity is a host this machine lacks).
namespace UnityEngine
{
	public class CharacterController : Collider
	{
		public void Move(Vector3 motion)
		{
			transform.position += motion;
		}
	}
}
