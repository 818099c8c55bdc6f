// The stand-in engine's player loop (not Unity API: the host's side). Unity would run this loop itself:
// Awake/OnEnable on activation, Start before the first Update, FixedUpdate, Update, coroutines, LateUpdate,
// Destroy at the end of the frame. Time is simulated: 1/60 s a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		const float Step60 = 1f / 60f;
		static int suspended;
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>Raised once a frame after the MonoBehaviours' FixedUpdate (physics).</summary>
		public static event Action OnFixedStep;
		/// <summary>Raised once a frame after the MonoBehaviours' Update and coroutines (tweens, animations).</summary>
		public static event Action OnFrame;

		/// <summary>Registers a prefab or other asset under a Resources path; a GameObject becomes an asset that runs nothing.</summary>
		public static void AddAsset(string path, Object asset)
		{
			if (asset is GameObject go) go.isAsset = true;
			assets[path] = asset;
		}

		/// <summary>Builds the scene: objects made between BeginScene and EndScene wake together at EndScene.</summary>
		public static void BeginScene() { suspended++; }
		public static void EndScene()
		{
			suspended--;
			foreach (var go in GameObject.live.ToList())
				if (go.transform.parent == null && !go.IsAsset) Activate(go);
			// In this stub these methods run again on every EndScene call; Unity runs
			// RuntimeInitializeOnLoadMethod methods once, at startup.
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm.IsDynamic) continue;
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (var t in types)
					foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
							Call(null, m, null);
			}
		}

		internal static IDisposable Suspend() { suspended++; return new Resume(); }
		class Resume : IDisposable { public void Dispose() { suspended--; } }

		public static void Run(float seconds)
		{
			int frames = Mathf.Max(1, (int)Math.Round(seconds / Step60));
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Frame()
		{
			Time.deltaTime = Step60 * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			Input.BeginFrame();
			RunStarts();
			// Each behaviour's FixedUpdate runs exactly once a frame in this stub, whereas Unity
			// runs it zero or more times a frame, as many times as fixed steps of fixedDeltaTime
			// fit into the elapsed time.
			ForEachBehaviour("FixedUpdate");
			OnFixedStep?.Invoke();
			RunStarts();
			ForEachBehaviour("Update");
			foreach (var mb in Behaviours())
				foreach (var co in mb.coroutines.ToList()) if (!co.done) Step(mb, co);
			OnFrame?.Invoke();
			ForEachBehaviour("LateUpdate");
			foreach (var mb in Behaviours()) mb.coroutines.RemoveAll(c => c.done);
			var due = destroyQueue.Where(d => d.at <= Time.time).ToList();
			foreach (var d in due) { destroyQueue.Remove(d); Object.DestroyNow(d.obj); }
			Input.EndFrame();
		}

		internal static void ScheduleDestroy(Object obj, float delay) { destroyQueue.Add((obj, Time.time + delay)); }

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return GameObject.live.ToList().Where(g => !g.destroyed && g.activeInHierarchy && !g.IsAsset)
				.SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());
		}

		static void RunStarts()
		{
			foreach (var mb in Behaviours().ToList())
				if (!mb.started && mb.onEnabled && !mb.destroyed)
				{
					mb.started = true;
					var m = FindMethod(mb.GetType(), "Start");
					if (m == null) continue;
					if (Call(mb, m, null) is IEnumerator e) mb.StartCoroutine(e);
				}
		}

		static void ForEachBehaviour(string method)
		{
			foreach (var mb in Behaviours().ToList())
			{
				if (!mb.started || !mb.onEnabled || mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
				var m = FindMethod(mb.GetType(), method);
				if (m != null) Call(mb, m, null);
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			MethodInfo m = null;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		internal static object Call(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		internal static void Activate(GameObject go)
		{
			if (suspended > 0 || !go.activeInHierarchy || go.IsAsset) return;
			foreach (var t in go.transform.AllTransforms())
			{
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (var c in t.gameObject.components.ToList()) ActivateComponent(c);
			}
		}

		internal static void ActivateComponent(Component c)
		{
			if (suspended > 0 || !(c is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				var m = FindMethod(mb.GetType(), "Awake");
				if (m != null) Call(mb, m, null);
			}
			if (mb.enabled && !mb.onEnabled && mb.gameObject.activeInHierarchy)
			{
				mb.onEnabled = true;
				var m = FindMethod(mb.GetType(), "OnEnable");
				if (m != null) Call(mb, m, null);
			}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (var t in go.transform.AllTransforms())
			{
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (var c in t.gameObject.components.ToList())
				{
					DisableComponent(c, false);
					if (c is MonoBehaviour mb) mb.StopAllCoroutines();
				}
			}
		}

		internal static void DisableComponent(Component c, bool destroying)
		{
			if (!(c is MonoBehaviour mb) || mb.destroyed) return;
			if (mb.onEnabled)
			{
				mb.onEnabled = false;
				var m = FindMethod(mb.GetType(), "OnDisable");
				if (m != null) Call(mb, m, null);
			}
			if (destroying && mb.awoken)
			{
				mb.StopAllCoroutines();
				var m = FindMethod(mb.GetType(), "OnDestroy");
				if (m != null) Call(mb, m, null);
			}
		}

		// Runs a coroutine until its next yield, and keeps it waiting while what it yielded is not done.
		internal static void Step(MonoBehaviour owner, Coroutine co)
		{
			while (!co.done)
			{
				if (!IsWaitOver(co)) return;
				co.waitFor = null;
				var top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is WaitForSeconds w) w.until = Time.time + w.seconds;
				co.waitFor = y ?? new object();
				co.frame = Time.frameCount;
				return;
			}
		}

		static bool IsWaitOver(Coroutine co)
		{
			switch (co.waitFor)
			{
				case null: return true;
				case WaitForSeconds s: return Time.time >= s.until - 1e-5f;
				case Coroutine c: return c.done;
				case CustomYieldInstruction c: return !c.keepWaiting;
				case AsyncOperation a: return a.isDone;
				default: return Time.frameCount > co.frame;
			}
		}
	}
}
