// Stand-in for Unity's UnityEngine.UI.Toggle: Unity is a host this machine lacks.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler
	{
		public bool isOn;

		public void OnPointerClick(PointerEventData eventData)
		{
			if (!isActiveAndEnabled || !IsInteractable())
				return;
			isOn = !isOn;
		}
	}
}
