// Stand-in for Unity's Input: mouse button 0 mirrored by touch 0, keys. The host sets the pointer and keys
// (SetPointer, SetKey); edges (Down/Up) are seen during the first frame after a change, a key's even when
// it went up again before that frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { A, D, S, W, Space, Mouse0 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		static bool down, wasDown, downEdge, upEdge;
		static Vector3 pos, lastPos, delta;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), keyEdges = new HashSet<KeyCode>();

		/// <summary>Host side: the pointer (mouse button 0 / touch 0) is down or up at a screen position.</summary>
		public static void SetPointer(bool isDown, Vector3 position) { down = isDown; pos = position; }
		/// <summary>Host side: a key is held or released.</summary>
		public static void SetKey(KeyCode key, bool isDown) { if (!isDown) keys.Remove(key); else if (keys.Add(key)) pressed.Add(key); }

		internal static void BeginFrame()
		{
			downEdge = down && !wasDown;
			upEdge = !down && wasDown;
			delta = wasDown && down ? pos - lastPos : Vector3.zero;
			keyEdges.Clear();
			keyEdges.UnionWith(pressed);
			pressed.Clear();
		}
		internal static void EndFrame()
		{
			wasDown = down; lastPos = pos;
		}

		public static Vector3 mousePosition => pos;
		public static bool GetMouseButton(int button) { return button == 0 && down; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && downEdge; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && upEdge; }
		public static bool GetKey(KeyCode key) { return key == KeyCode.Mouse0 ? down : keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Mouse0 ? downEdge : keyEdges.Contains(key); }
		public static int touchCount => down || upEdge ? 1 : 0;
		public static Touch GetTouch(int index)
		{
			return new Touch { deltaPosition = delta };
		}
	}
}
