// Stand-in for Unity's UnityEngine.UI.ScrollRect (Unity is a host this machine lacks): dragging on it
// moves its content sideways with the pointer (SelectCarPanel's carousel).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour, IDragHandler
	{
		public RectTransform content;

		public void OnDrag(PointerEventData eventData)
		{
			content.anchoredPosition += new Vector2(eventData.delta.x, 0);
		}
	}
}
