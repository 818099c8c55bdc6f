// Stand-in for Unity's UnityEngine.Camera (a plain perspective camera over a fixed 1080x1920 screen; nothing is drawn; Unity is a host this machine lacks).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>Vertical field of view in degrees.</summary>
		public float fieldOfView = 60f;

		public int pixelWidth
		{
			get { return 1080; }
		}

		public int pixelHeight
		{
			get { return 1920; }
		}

		/// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
				{
					if (c != null && c.isActiveAndEnabled && c.CompareTag("MainCamera"))
					{
						return c;
					}
				}
				return null;
			}
		}

		/// <summary>Pixels from the bottom left of the screen; z is the distance in front of the camera along its forward.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
			float halfWidth = halfHeight * pixelWidth / pixelHeight;
			return new Vector3((p.x / halfWidth + 1f) * 0.5f * pixelWidth, (p.y / halfHeight + 1f) * 0.5f * pixelHeight, p.z);
		}
	}
}
