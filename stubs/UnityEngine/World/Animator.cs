// Stand-in for Unity's UnityEngine.Animator (no state machine here: it keeps the last trigger; Unity is a host this machine lacks).
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		/// <summary>Host side: the name given to the last SetTrigger, null before any.</summary>
		public string LastTrigger { get; private set; }

		public void SetTrigger(string name)
		{
			LastTrigger = name;
		}
	}
}
