// Stand-in for Unity's UnityEngine.EventSystems.EventSystem and its pointer input (the phone's touch on the UI): Unity is a host this machine lacks.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		private static EventSystem s_Current;
		// True while the host's Click or Drag runs: the pointer is then over a UI object.
		private static bool s_PointerOverUI;

		// The scene's event system; one is made on first use when the scene has none.
		public static EventSystem current
		{
			get
			{
				if (s_Current == null)
					s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
				return s_Current;
			}
		}

		void OnEnable()
		{
			s_Current = this;
		}

		public bool IsPointerOverGameObject()
		{
			return s_PointerOverUI;
		}

		public bool IsPointerOverGameObject(int pointerId)
		{
			return s_PointerOverUI;
		}

		// ---- Host side (not Unity API) ----

		private const int DragSteps = 5;

		/// <summary>Host: a tap on target, as Unity's input module runs it: OnPointerDown,
		/// OnPointerUp, OnPointerClick (a Button then invokes onClick). False when the target
		/// cannot be hit (inactive, or a CanvasGroup above it does not block raycasts).</summary>
		public static bool Click(GameObject target)
		{
			if (!CanBeHit(target))
				return false;
			s_PointerOverUI = true;
			try
			{
				PointerEventData data = new PointerEventData(current);
				data.position = ScreenPosition(target);
				GameObject press = ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(data));
				if (press == null)
					press = GetEventHandler<IPointerClickHandler>(target);
				data.pointerPress = press;
				Execute<IPointerUpHandler>(press, h => h.OnPointerUp(data));
				if (press != null && press == GetEventHandler<IPointerClickHandler>(target))
					Execute<IPointerClickHandler>(press, h => h.OnPointerClick(data));
			}
			finally
			{
				s_PointerOverUI = false;
			}
			return true;
		}

		/// <summary>Host: the pointer goes down on from, moves to to over a few frames and is
		/// released there, in Unity's order: OnPointerDown, OnBeginDrag, OnDrag (a frame after
		/// each), OnPointerUp, OnDrop on to, OnEndDrag, then the release frame. Input's pointer
		/// follows along. False when from cannot be hit.</summary>
		public static bool Drag(GameObject from, GameObject to)
		{
			if (!CanBeHit(from))
				return false;
			s_PointerOverUI = true;
			try
			{
				Vector2 start = ScreenPosition(from);
				Vector2 end = to != null ? ScreenPosition(to) : start;
				PointerEventData data = new PointerEventData(current);
				data.position = start;
				Input.SetPointer(true, start);

				GameObject press = ExecuteHierarchy<IPointerDownHandler>(from, h => h.OnPointerDown(data));
				if (press == null)
					press = GetEventHandler<IPointerClickHandler>(from);
				data.pointerPress = press;
				data.pointerDrag = GetEventHandler<IDragHandler>(from);
				Player.Frame();

				if (data.pointerDrag != null)
				{
					Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
					data.dragging = true;
					// Unity: a press on another object than the dragged one is released when the drag starts.
					if (data.pointerPress != data.pointerDrag)
					{
						Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
						data.pointerPress = null;
					}
				}
				for (int i = 1; i <= DragSteps; i++)
				{
					Vector2 next = Vector2.Lerp(start, end, (float)i / DragSteps);
					data.delta = next - data.position;
					data.position = next;
					Input.SetPointer(true, next);
					if (data.dragging)
						Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
					Player.Frame();
				}

				Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
				if (data.dragging)
				{
					if (CanBeHit(to))
						ExecuteHierarchy<IDropHandler>(to, h => h.OnDrop(data));
					Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
				}
				// The release frame: the game sees the pointer go up over the UI.
				Input.SetPointer(false, end);
				Player.Frame();
			}
			finally
			{
				s_PointerOverUI = false;
			}
			return true;
		}

		// UI is laid out in screen pixels in the host: an object's position is its screen position.
		private static Vector2 ScreenPosition(GameObject go)
		{
			Vector3 p = go.transform.position;
			return new Vector2(p.x, p.y);
		}

		// Unity's raycast: only an active object, under no CanvasGroup that lets rays through.
		private static bool CanBeHit(GameObject go)
		{
			if (go == null || go.IsAsset || !go.activeInHierarchy)
				return false;
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled && !group.blocksRaycasts)
					return false;
			}
			return true;
		}

		// The handlers of type T on go: its active and enabled components that implement T.
		private static List<T> Handlers<T>(GameObject go) where T : class
		{
			List<T> list = new List<T>();
			if (go == null)
				return list;
			foreach (Component c in go.GetComponents<Component>())
			{
				T handler = c as T;
				if (handler == null)
					continue;
				Behaviour b = c as Behaviour;
				if (b != null && !b.isActiveAndEnabled)
					continue;
				list.Add(handler);
			}
			return list;
		}

		// Unity's ExecuteEvents.GetEventHandler: go or the nearest parent with a handler of type T.
		private static GameObject GetEventHandler<T>(GameObject go) where T : class
		{
			for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
			{
				if (Handlers<T>(t.gameObject).Count > 0)
					return t.gameObject;
			}
			return null;
		}

		private static void Execute<T>(GameObject go, Action<T> run) where T : class
		{
			// As Unity's ExecuteEvents: a handler's exception is logged and the others still run.
			foreach (T handler in Handlers<T>(go))
			{
				try { run(handler); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		private static GameObject ExecuteHierarchy<T>(GameObject go, Action<T> run) where T : class
		{
			GameObject handlerObject = GetEventHandler<T>(go);
			Execute(handlerObject, run);
			return handlerObject;
		}
	}
}
