// Stand-in for DOTween's DO* shortcuts (DG.Tweening): no registry serves it; each tweens one property of its target from the value it has when the tween starts.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = Vector3.zero;
			return DOTween.Make(target, duration, () => start = target.position,
				t => target.position = start + (endValue - start) * t);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = Vector3.zero;
			return DOTween.Make(target, duration, () => start = target.localPosition,
				t => target.localPosition = start + (endValue - start) * t);
		}

		/// <summary>Euler angles, each axis the short way round.</summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
		{
			// DOTween's DORotate also takes a RotateMode; this stub has none, so every call turns
			// each axis the short way, e.g. 350 to 10 degrees gives 10 - 350 = -340, folded to
			// +20.
			Vector3 start = Vector3.zero, change = Vector3.zero;
			return DOTween.Make(target, duration, () =>
			{
				start = target.eulerAngles;
				change = new Vector3(ShortAngle(endValue.x - start.x), ShortAngle(endValue.y - start.y), ShortAngle(endValue.z - start.z));
			}, t => target.eulerAngles = start + change * t);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = Vector3.zero;
			return DOTween.Make(target, duration, () => start = target.localScale,
				t => target.localScale = start + (endValue - start) * t);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			float start = 0;
			return DOTween.Make(target, duration, () => start = target.localScale.x, t =>
			{
				Vector3 s = target.localScale;
				s.x = start + (endValue - start) * t;
				target.localScale = s;
			});
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
		{
			Vector2 start = Vector2.zero;
			return DOTween.Make(target, duration, () => start = target.anchoredPosition,
				t => target.anchoredPosition = start + (endValue - start) * t);
		}

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
		{
			float start = 0;
			return DOTween.Make(target, duration, () => start = target.anchoredPosition.x, t =>
			{
				Vector2 p = target.anchoredPosition;
				p.x = start + (endValue - start) * t;
				target.anchoredPosition = p;
			});
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
		{
			float start = 0;
			return DOTween.Make(target, duration, () => start = target.anchoredPosition.y, t =>
			{
				Vector2 p = target.anchoredPosition;
				p.y = start + (endValue - start) * t;
				target.anchoredPosition = p;
			});
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			float start = 0;
			return DOTween.Make(target, duration, () => start = target.alpha,
				t => target.alpha = start + (endValue - start) * t);
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			float start = 0;
			return DOTween.Make(target, duration, () => start = target.color.a, t =>
			{
				Color c = target.color;
				c.a = start + (endValue - start) * t;
				target.color = c;
			});
		}

		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			float start = 0;
			return DOTween.Make(target, duration, () => start = target.fillAmount,
				t => target.fillAmount = start + (endValue - start) * t);
		}

		public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
		{
			float start = 0;
			return DOTween.Make(target, duration, () => start = target.fieldOfView,
				t => target.fieldOfView = start + (endValue - start) * t);
		}

		/// <summary>Kills the tweens started on target; returns how many.</summary>
		public static int DOKill(this Component target)
		{
			// DOTween's DOKill also takes a complete flag that first sends the tweens to their end
			// values; this stub has none and only kills them.
			return DOTween.KillByTarget(target);
		}

		static float ShortAngle(float a)
		{
			a %= 360f;
			if (a > 180f) a -= 360f;
			else if (a < -180f) a += 360f;
			return a;
		}
	}
}
