using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers that stand in for Unity's editor: make child objects, fill a component's UI
/// fields with children named after them, wire buttons as the Inspector would.
/// </summary>
public static class Ui
{
	static readonly Type[] uiTypes =
	{
		typeof(GameObject), typeof(Transform), typeof(RectTransform), typeof(Text), typeof(Image),
		typeof(Button), typeof(Slider), typeof(Toggle), typeof(InputField), typeof(CanvasGroup),
	};

	/// <summary>How many children an array or list field of a UI type gets.</summary>
	const int ArrayCount = 4;

	/// <summary>A new child under parent; a UI object (RectTransform) when the parent is one.</summary>
	public static GameObject Child(Transform parent, string name, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		if (parent is RectTransform)
			go.AddComponent<RectTransform>();
		if (!active)
			go.SetActive(false);
		return go;
	}

	/// <summary>A new child with component T.</summary>
	public static T Child<T>(Transform parent, string name, bool active = true) where T : Component
	{
		return (T)Make(parent, name, typeof(T), active);
	}

	/// <summary>A child of a UI type: a Button gets an Image and a Text child, as Unity's does; a
	/// GameObject under a UI object is a picture (an Image).</summary>
	public static object Make(Transform parent, string name, Type type, bool active = true)
	{
		GameObject go = Child(parent, name, active);
		if (type == typeof(GameObject))
		{
			if (go.transform is RectTransform)
				go.AddComponent<Image>();
			return go;
		}
		if (type == typeof(Transform) || type == typeof(RectTransform))
			return go.transform;
		if (type == typeof(Button))
		{
			go.AddComponent<Image>();
			Child<Text>(go.transform, "Text");
		}
		return go.AddComponent(type);
	}

	/// <summary>
	/// Fills each public field of c that is still null and of a UI type with a child named after
	/// the field (under `under`, else c's object); arrays and lists of them get a few children
	/// named field[i]. A CanvasGroup field is c's own object's group. Other arrays and lists that
	/// are null become empty, as Unity's serializer leaves them.
	/// </summary>
	public static void Fill(Component c, Transform under = null)
	{
		under = under ?? c.transform;
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (f.DeclaringType.Assembly == typeof(GameObject).Assembly || f.IsDefined(typeof(HideInInspector), false))
				continue;
			Type t = f.FieldType;
			object value = f.GetValue(c);
			if (Array.IndexOf(uiTypes, t) >= 0)
			{
				if (value == null || (value is UnityEngine.Object o && !o))
					f.SetValue(c, t == typeof(CanvasGroup) ? c.gameObject.GetOrAddComponent<CanvasGroup>() : Make(under, f.Name, t));
				continue;
			}
			Type element = t.IsArray ? t.GetElementType()
				: t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (element == null || (value != null && ((IList)value).Count > 0))
				continue;
			int n = Array.IndexOf(uiTypes, element) >= 0 ? ArrayCount : 0;
			IList list = t.IsArray ? Array.CreateInstance(element, n) : (IList)Activator.CreateInstance(t);
			for (int i = 0; i < n; i++)
			{
				object item = Make(under, f.Name + "[" + i + "]", element);
				if (t.IsArray)
					list[i] = item;
				else
					list.Add(item);
			}
			f.SetValue(c, list);
		}
	}

	/// <summary>A button child whose click calls method of target, wired as in the Inspector.</summary>
	public static Button Button(Transform parent, string name, UnityEngine.Events.UnityAction method)
	{
		Button b = Child<Button>(parent, name);
		b.onClick.AddPersistentListener(method);
		return b;
	}
}
