// Stand-in for DOTween's Ease (DG.Tweening): no registry serves it; the eases the game names, as Penner's equations.
namespace DG.Tweening
{
	/// <summary>
	/// Eight eases only; DOTween's Ease also has others, such as the Sine and Elastic ones.
	/// </summary>
	public enum Ease { Linear, InQuad, OutQuad, InCubic, InQuint, InBack, OutBack, OutBounce }

	static class EaseCurves
	{
		const float Overshoot = 1.70158f;

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return -t * (t - 2);
				case Ease.InCubic: return t * t * t;
				case Ease.InQuint: return t * t * t * t * t;
				case Ease.InBack: return t * t * ((Overshoot + 1) * t - Overshoot);
				case Ease.OutBack:
					t -= 1;
					return t * t * ((Overshoot + 1) * t + Overshoot) + 1;
				case Ease.OutBounce:
					if (t < 1 / 2.75f) return 7.5625f * t * t;
					if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
				default: return t;
			}
		}
	}
}
