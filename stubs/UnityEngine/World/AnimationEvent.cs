// Stand-in for Unity's UnityEngine.AnimationEvent (a named method called at a time of a clip; Unity is a host this machine lacks).
namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}
}
