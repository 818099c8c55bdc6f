// Stand-in for DOTween's Tween, Tweener and Sequence (DG.Tweening): no registry serves it; tweens advance with the stand-in engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal object target;
		internal float duration;
		internal float delay, delayLeft;
		internal int loops = 1, completedLoops;
		internal LoopType loopType;
		internal float elapsed;                 // time inside the current loop
		internal Ease ease = Ease.OutQuad;      // DOTween's default ease
		internal AnimationCurve curve;
		internal bool autoKill = true;
		internal bool active = true, isPlaying = true;
		internal bool startupDone, started, done;
		internal Sequence parent;
		internal float startInParent;
		internal TweenCallback onStart, onUpdate, onComplete, onRewind;

		/// <summary>Reads the start values, once, when the tween is first reached.</summary>
		internal virtual void Startup() { }

		/// <summary>Moves from one place to another on the loop's forward timeline [0, duration].</summary>
		internal abstract void Goto(float from, float to);

		internal virtual void LoopRestarted() { }

		internal virtual bool TargetDestroyed()
		{
			return target is UnityEngine.Object o && o == null;
		}

		internal float Eased(float t)
		{
			return curve != null ? curve.Evaluate(t) : EaseCurves.Evaluate(ease, t);
		}

		internal void Begin()
		{
			if (!startupDone)
			{
				startupDone = true;
				Startup();
			}
			started = true;
			onStart?.Invoke();
		}

		/// <summary>One frame of a tween that is not nested in a sequence.</summary>
		internal void Advance(float dt)
		{
			if (delayLeft > 0)
			{
				delayLeft -= dt;
				if (delayLeft > 0) return;
				dt = -delayLeft;
				delayLeft = 0;
			}
			if (!started)
			{
				Begin();
				if (!active) return;
			}
			bool complete = false;
			while (true)
			{
				bool backward = loopType == LoopType.Yoyo && (completedLoops & 1) == 1;
				float old = elapsed;
				elapsed += dt;
				bool loopEnd = elapsed >= duration;
				if (loopEnd)
				{
					dt = elapsed - duration;
					elapsed = duration;
				}
				Goto(backward ? duration - old : old, backward ? duration - elapsed : elapsed);
				if (!active) return;
				if (!loopEnd) break;
				completedLoops++;
				if (loops >= 0 && completedLoops >= loops)
				{
					complete = true;
					break;
				}
				elapsed = 0;
				if (loopType == LoopType.Restart) LoopRestarted();
				if (duration <= 0) break;
			}
			onUpdate?.Invoke();
			if (!active || !complete) return;
			isPlaying = false;
			onComplete?.Invoke();
			if (autoKill) DoKill();
		}

		internal void Rewind()
		{
			elapsed = 0;
			completedLoops = 0;
			delayLeft = delay;
			if (startupDone) Goto(duration, 0);
			LoopRestarted();
		}

		internal virtual void DoKill()
		{
			if (!active) return;
			active = false;
			isPlaying = false;
			DOTween.Remove(this);
		}
	}

	/// <summary>Tweens one value from its start (read when the tween starts) to its end.</summary>
	public class Tweener : Tween
	{
		readonly Action startup;
		readonly Action<float> apply;

		internal Tweener(object target, float duration, Action startup, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			this.startup = startup;
			this.apply = apply;
		}

		internal override void Startup()
		{
			startup();
		}

		internal override void Goto(float from, float to)
		{
			apply(Eased(duration > 0 ? to / duration : 1));
		}
	}

	/// <summary>Appended tweens played one after another on the sequence's own timeline.</summary>
	public class Sequence : Tween
	{
		readonly List<Tween> children = new List<Tween>();

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		internal void Add(Tween t)
		{
			DOTween.Remove(t);
			t.parent = this;
			t.startInParent = duration + t.delay;
			duration = t.startInParent + t.duration;
			children.Add(t);
		}

		internal override bool TargetDestroyed()
		{
			foreach (var c in children)
				if (c.TargetDestroyed()) return true;
			return false;
		}

		internal override void Goto(float from, float to)
		{
			if (to >= from)
			{
				foreach (var c in children)
				{
					if (c.done) continue;
					if (to < c.startInParent) break;
					if (!c.started) c.Begin();
					float lt = Math.Min(to - c.startInParent, c.duration);
					c.Goto(0, lt);
					c.onUpdate?.Invoke();
					if (lt >= c.duration)
					{
						c.done = true;
						c.onComplete?.Invoke();
					}
					if (!active) return;
				}
			}
			else
			{
				// Playing backwards (a yoyo loop): a child whose start is reached is rewound.
				for (int i = children.Count - 1; i >= 0; i--)
				{
					var c = children[i];
					if (!c.started || to > c.startInParent + c.duration) continue;
					c.Goto(0, Math.Max(to - c.startInParent, 0));
					c.onUpdate?.Invoke();
					if (to <= c.startInParent)
					{
						c.started = false;
						c.done = false;
						c.onRewind?.Invoke();
					}
					if (!active) return;
				}
			}
		}

		internal override void LoopRestarted()
		{
			foreach (var c in children)
			{
				c.started = false;
				c.done = false;
			}
		}

		internal override void DoKill()
		{
			base.DoKill();
			foreach (var c in children)
			{
				c.active = false;
				c.isPlaying = false;
			}
		}
	}
}
