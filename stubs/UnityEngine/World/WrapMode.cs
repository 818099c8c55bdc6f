// Stand-in for Unity's UnityEngine.WrapMode (how a clip ends; Unity is a host this machine lacks).
namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2
	}
}
