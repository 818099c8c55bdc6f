// Stand-in for Unity's UnityEngine.RectTransformUtility: Unity is a host this machine lacks.
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		// UI is laid out in screen pixels in the host, so a point local to rect is the screen point
		// less the rect's position; the camera plays no part.
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 p = rect.position;
			localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
			return true;
		}
	}
}
