// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData and PointerEventData: Unity is a host this machine lacks.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public Vector2 delta;
		public GameObject pointerPress;
		public GameObject pointerDrag;
		public bool dragging;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}
}
