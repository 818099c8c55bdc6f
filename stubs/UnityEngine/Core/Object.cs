// Stand-in for Unity's UnityEngine.Object: names, instance ids, Unity's null for destroyed objects,
// Instantiate (copies a hierarchy and re-points inner references) and Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		internal bool destroyed;
		string _name;
		public virtual string name { get { return _name ?? ""; } set { _name = value; } }

		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return o == null ? destroyed : ReferenceEquals(this, o); }
		public override int GetHashCode() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		// ---- Instantiate ----
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, false, position, rotation); }

		static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root;
			using (Player.Suspend())
			{
				root = CopyHierarchy(srcGo.transform, map);
				root.name = srcGo.name + "(Clone)";
				foreach (var pair in map.ToList())
					if (pair.Key is Component c && !(c is Transform))
						CopyFields(c, pair.Value, map);
				Transform t = root.transform;
				if (parent != null) t.SetParent(parent, worldStays);
				if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
			}
			Player.Activate(root);
			return map[original];
		}

		static GameObject CopyHierarchy(Transform src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.gameObject.name);
			go.activeSelf = src.gameObject.activeSelf;
			go.tag = src.gameObject.tag;
			go.layer = src.gameObject.layer;
			map[src.gameObject] = go;
			Transform t = go.transform;
			if (src is RectTransform rs)
			{
				t = go.ReplaceTransform();
				((RectTransform)t).sizeDelta = rs.sizeDelta;
			}
			map[src] = t;
			t.localPosition = src.localPosition; t.localRotation = src.localRotation; t.localScale = src.localScale;
			foreach (Component c in src.gameObject.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.children)
				CopyHierarchy(child, map).transform.SetParent(t, false);
			return go;
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsNotSerialized || f.IsInitOnly) return false;
			if (f.DeclaringType.Assembly == typeof(Object).Assembly) return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) break;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			Type t = v.GetType();
			// Delegate values are kept by reference in this stub, so a clone shares the original's
			// handlers; Unity does not serialize delegate fields and leaves them as the clone's
			// own construction set them.
			if (t.IsPrimitive || v is string || t.IsEnum || v is Delegate) return v;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) nl.Add(CopyValue(e, map));
				return nl;
			}
			if (t.IsValueType) return v;
			if (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly)
			{
				var c = Activator.CreateInstance(t, true);
				CopyFields(v, c, map);
				return c;
			}
			// Any other reference type, such as a Dictionary, is shared between original and clone
			// in this stub, whereas Unity does not serialize such types and leaves the clone's
			// field as its constructor set it.
			return v;
		}

		// ---- Destroy ----
		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Player.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) DestroyNow(obj); }
		/// <summary>
		/// Does nothing in this stub; Unity keeps the target's root object alive when a new scene
		/// loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		internal static void DestroyNow(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Component c) c.gameObject.RemoveComponent(c);
			else obj.destroyed = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return GameObject.live.Where(g => g.activeInHierarchy && !g.IsAsset).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}
}
