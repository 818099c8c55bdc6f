// Stand-in for Unity's UnityEngine.UI.Image: Unity is a host this machine lacks.
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public Sprite sprite;

		[SerializeField]
		private float m_FillAmount = 1;
		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		// Unity sizes the rect to the sprite's pixels; the host's sprites are blank placeholders
		// without a size of their own, so the rect keeps its size.
		public void SetNativeSize()
		{
		}
	}
}
