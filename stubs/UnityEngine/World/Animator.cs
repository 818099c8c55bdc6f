// Stand-in for Unity's UnityEngine.Animator (no state machine here: a trigger changes nothing; Unity is a host this machine lacks).
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public void SetTrigger(string name)
		{
		}
	}
}
