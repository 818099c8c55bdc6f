// Stand-in for Unity's UnityEngine.Keyframe (a key of an AnimationCurve; Unity is a host this machine lacks).
namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}
}
