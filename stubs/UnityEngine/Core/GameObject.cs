// Stand-in for Unity's GameObject: components, activation (which drives the player loop's Awake,
// OnEnable and OnDisable), tags, layers, Find among active scene objects, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Scene
	{
		public string name;
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		public bool activeSelf { get; internal set; } = true;
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws for a tag that is not defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			Attach(new Transform());
			live.Add(this);
			foreach (var t in types) AddComponent(t);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		internal bool IsAsset { get { for (var t = transform; t != null; t = t.parent) if (t.gameObject.isAsset) return true; return false; } }
		/// <summary>
		/// Every scene object reports the fixed name Main, and an asset reports null, while Unity
		/// gives the name of the scene the object is in.
		/// </summary>
		public Scene scene => new Scene { name = IsAsset ? null : "Main" };

		public bool activeInHierarchy
		{
			get
			{
				for (var t = transform; t != null; t = t.parent) if (!t.gameObject.activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			if (!value)
			{
				bool was = activeInHierarchy;
				if (was && !IsAsset) Player.Deactivate(this);
				activeSelf = false;
			}
			else
			{
				activeSelf = true;
				Player.Activate(this);
			}
		}

		public bool CompareTag(string t) { return tag == t; }

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		internal Transform ReplaceTransform()
		{
			var rt = new RectTransform();
			rt.gameObject = this;
			components[0] = rt;
			return rt;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				var old = transform;
				var rt = ReplaceTransform();
				rt.localPosition = old.localPosition; rt.localRotation = old.localRotation; rt.localScale = old.localScale;
				if (old.parent != null) { int i = old.GetSiblingIndex(); old.parent.children[i] = rt; rt.parent_ = old.parent; }
				foreach (var ch in old.children) { rt.children.Add(ch); ch.parent_ = rt; }
				return rt;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (activeInHierarchy && !IsAsset) Player.ActivateComponent(c);
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			if (!components.Contains(c)) return;
			Player.DisableComponent(c, true);
			components.Remove(c);
			c.destroyed = true;
		}

		internal void DestroyTree()
		{
			if (activeInHierarchy && !IsAsset) Player.Deactivate(this);
			foreach (var t in transform.AllTransforms().Reverse())
			{
				foreach (var c in t.gameObject.components) { Player.DisableComponent(c, true); c.destroyed = true; }
				t.gameObject.destroyed = true;
				live.Remove(t.gameObject);
			}
			transform.parent?.children.Remove(transform);
			transform.parent = null;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return transform.AllTransforms().Where(t => includeInactive || t.gameObject.activeInHierarchy)
				.SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}

		public static GameObject Find(string name)
		{
			// The name is compared whole, so a name containing '/' matches only an object named
			// exactly that, while Unity reads it as a path through the hierarchy.
			return live.FirstOrDefault(g => !g.destroyed && g.name == name && !g.IsAsset && g.activeInHierarchy);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool found = false;
			foreach (var c in components.OfType<MonoBehaviour>().ToList())
			{
				var m = Player.FindMethod(c.GetType(), methodName);
				if (m == null) continue;
				found = true;
				var ps = m.GetParameters();
				Player.Call(c, m, ps.Length == 0 ? null : new[] { value });
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
	}
}
