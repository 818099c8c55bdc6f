// Stand-in for Unity's UnityEngine.UI.Graphic (base of Text and Image): Unity is a host this machine lacks.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}
}
