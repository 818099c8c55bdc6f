// Stand-in for DOTween's tween settings and controls (DG.Tweening): no registry serves it; tweens advance with the stand-in engine's frames.
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null && t.active)
			{
				t.ease = ease;
				t.curve = null;
			}
			return t;
		}

		public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween
		{
			if (t != null && t.active) t.curve = curve;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && t.active && !t.started) t.delay = t.delayLeft = delay;
			return t;
		}

		/// <summary>loops -1 repeats forever.</summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			if (t != null && t.active)
			{
				t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
				t.loopType = loopType;
			}
			return t;
		}

		/// <summary>true would ignore Time.timeScale; the game never changes timeScale, so every tween runs on Time.deltaTime.</summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			return t;
		}

		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
		{
			if (t != null && t.active) t.autoKill = autoKillOnCompletion;
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active) t.onStart = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active) t.onUpdate = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active) t.onComplete = action;
			return t;
		}

		/// <summary>Called when the tween is rewound, or reaches its start while its sequence plays backwards.</summary>
		public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null && t.active) t.onRewind = action;
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			if (s != null && s.active && t != null && t.active && t.parent == null && !s.startupDone) s.Add(t);
			return s;
		}
	}

	public static class TweenExtensions
	{
		public static T Play<T>(this T t) where T : Tween
		{
			if (t != null && t.active && t.parent == null && !IsComplete(t)) t.isPlaying = true;
			return t;
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			if (t != null && t.active && t.parent == null) t.isPlaying = false;
			return t;
		}

		/// <summary>Back to the start (delay included) and playing.</summary>
		public static void Restart(this Tween t)
		{
			if (t == null || !t.active || t.parent != null) return;
			t.Rewind();
			t.isPlaying = true;
		}

		public static void Kill(this Tween t)
		{
			if (t == null || t.parent != null) return;
			t.DoKill();
		}

		public static bool IsPlaying(this Tween t)
		{
			return t != null && t.active && t.isPlaying;
		}

		static bool IsComplete(Tween t)
		{
			return t.loops >= 0 && t.completedLoops >= t.loops;
		}
	}
}
