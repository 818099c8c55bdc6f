// Stand-in for Unity's UnityEngine.WrapMode (how a clip ends; Unity is a host this machine lacks).
namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2
	}
}
