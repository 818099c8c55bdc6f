// Stand-in for Unity's UnityEngine.CanvasGroup: Unity is a host this machine lacks.
namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}
