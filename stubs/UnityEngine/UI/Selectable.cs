// Stand-in for Unity's UnityEngine.UI.Selectable (base of Button, Toggle, Slider, InputField): Unity is a host this machine lacks.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	// Like Unity's, it takes the pointer's down and up, so a press on a control inside a
	// larger handler (a button on a slot) stays with the control.
	public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public bool interactable = true;

		// Unity's rule: the control and every CanvasGroup above it must be interactable.
		public bool IsInteractable()
		{
			if (!interactable)
				return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && !group.interactable)
					return false;
			}
			return true;
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
		}

		public virtual void OnPointerUp(PointerEventData eventData)
		{
		}
	}
}
