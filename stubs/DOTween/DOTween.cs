// Stand-in for DOTween (DG.Tweening): no registry serves it; tweens advance with the stand-in engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum LoopType { Restart, Yoyo }

	/// <summary>The running tweens, advanced once a frame after the Updates.</summary>
	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();

		static DOTween()
		{
			Player.OnFrame += Update;
		}

		public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration)
		{
			int start = 0;
			return Make(null, duration, () => start = getter(),
				t => setter((int)Math.Round(start + (endValue - start) * t)));
		}

		public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			float start = 0;
			return Make(null, duration, () => start = getter(), t => setter(start + (endValue - start) * t));
		}

		public static Sequence Sequence()
		{
			var s = new Sequence();
			tweens.Add(s);
			return s;
		}

		/// <summary>A playing tween on target: startup reads the start value, apply sets the eased fraction.</summary>
		internal static Tweener Make(object target, float duration, Action startup, Action<float> apply)
		{
			var t = new Tweener(target, duration, startup, apply);
			tweens.Add(t);
			return t;
		}

		internal static void Remove(Tween t)
		{
			tweens.Remove(t);
		}

		internal static int KillByTarget(object target)
		{
			int n = 0;
			foreach (var t in tweens.ToArray())
			{
				if (t.active && ReferenceEquals(t.target, target))
				{
					t.DoKill();
					n++;
				}
			}
			return n;
		}

		static void Update()
		{
			foreach (var t in tweens.ToArray())
			{
				if (!t.active) continue;
				if (t.TargetDestroyed())
				{
					t.DoKill();
					continue;
				}
				if (t.isPlaying) t.Advance(Time.deltaTime);
			}
		}
	}
}
