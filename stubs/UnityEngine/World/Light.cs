// Stand-in for Unity's UnityEngine.Light (nothing is lit: it holds its intensity; Unity is a host this machine lacks).
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float intensity = 1f;
	}
}
