// Stand-in for Unity's UnityEngine.UI.InputField: Unity is a host this machine lacks.
namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public string text = "";
	}
}
