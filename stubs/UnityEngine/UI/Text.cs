// Stand-in for Unity's UnityEngine.UI.Text: Unity is a host this machine lacks.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public string text = "";
	}
}
