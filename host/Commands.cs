using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The typed commands: a player's taps, drags, typing, touch and keys, the passing of time, and a look
/// at the screen. Paths are the names that look prints, joined with '/'.
/// </summary>
public static class Commands
{
	static readonly Vector3 centre = new Vector3(540, 960, 0);
	static Vector3 pointer = centre;

	public const string Help = "commands: click PATH | drag PATH PATH | type PATH TEXT | press | move DX DY | release | key W|A|S|D|Space down|up | wait SECONDS | look [PATH] | quit";

	/// <summary>Runs one command line (at least one frame) and returns what it prints.</summary>
	public static string Run(string line)
	{
		int frame = Time.frameCount;
		string output = Execute(line.Trim());
		if (Time.frameCount == frame)
			Player.Frame();
		return output;
	}

	static string Execute(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string command = words.Length > 0 ? words[0] : "";
		string rest = words.Length > 1 ? words[1].Trim() : "";
		string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (command)
		{
			case "":
				return "";
			case "click":
				GameObject target = Find(rest);
				if (target == null)
					return "no object " + rest + "\n";
				return EventSystem.Click(target) ? "" : "cannot click " + rest + " (hidden or blocked)\n";
			case "drag":
				if (args.Length != 2)
					return "usage: drag PATH PATH\n";
				GameObject from = Find(args[0]), to = Find(args[1]);
				if (from == null || to == null)
					return "no object " + (from == null ? args[0] : args[1]) + "\n";
				return EventSystem.Drag(from, to) ? "" : "cannot drag " + args[0] + " (hidden or blocked)\n";
			case "type":
				string[] p = rest.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
				InputField field = p.Length > 0 && Find(p[0]) is GameObject go ? go.GetComponent<InputField>() : null;
				if (field == null)
					return "no input field " + (p.Length > 0 ? p[0] : "") + "\n";
				field.text = p.Length > 1 ? p[1] : "";
				return "";
			case "press":
				pointer = centre;
				Input.SetPointer(true, pointer);
				return "";
			case "move":
				if (args.Length != 2 || !Number(args[0], out float dx) || !Number(args[1], out float dy))
					return "usage: move DX DY\n";
				pointer += new Vector3(dx, dy, 0);
				Input.SetPointer(Input.GetMouseButton(0), pointer);
				return "";
			case "release":
				Input.SetPointer(false, pointer);
				return "";
			case "key":
				if (args.Length != 2 || !Enum.TryParse(args[0], true, out KeyCode key) || (args[1] != "down" && args[1] != "up"))
					return "usage: key W|A|S|D|Space down|up\n";
				// Held over exactly the frames between its down and its up: this command's frame runs
				// before the key goes down, and after it goes up.
				bool down = args[1] == "down";
				if (down)
					Player.Frame();
				Input.SetKey(key, down);
				if (!down)
					Player.Frame();
				return "";
			case "wait":
				if (!Number(rest, out float seconds) || seconds < 0)
					return "usage: wait SECONDS\n";
				Player.Run(seconds);
				return "";
			case "look":
				Player.Frame();
				return Look(rest);
			case "quit":
				Scene.Quit();
				return "";
			default:
				return Help + "\n";
		}
	}

	static bool Number(string s, out float value)
	{
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	// ---- Paths ----

	/// <summary>The name look prints: the object's name, with #n for the n-th of siblings that share it.</summary>
	public static string PathName(Transform t)
	{
		IList<Transform> siblings = Siblings(t);
		int n = 1;
		foreach (Transform s in siblings)
		{
			if (s == t)
				break;
			if (s.name == t.name)
				n++;
		}
		return n == 1 ? t.name : t.name + "#" + n;
	}

	/// <summary>The full path of an object, as click and drag take it.</summary>
	public static string PathOf(Transform t)
	{
		return t.parent == null ? PathName(t) : PathOf(t.parent) + "/" + PathName(t);
	}

	static IList<Transform> Siblings(Transform t)
	{
		if (t.parent != null)
			return Children(t.parent);
		return Roots();
	}

	static List<Transform> Children(Transform t)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < t.childCount; i++)
			list.Add(t.GetChild(i));
		return list;
	}

	/// <summary>The active scene objects without a parent.</summary>
	static List<Transform> Roots()
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).ToList();
	}

	/// <summary>The object at a path (inactive ones too), or null.</summary>
	public static GameObject Find(string path)
	{
		if (string.IsNullOrEmpty(path))
			return null;
		IList<Transform> level = Roots();
		Transform found = null;
		foreach (string part in path.Split('/'))
		{
			found = level.FirstOrDefault(t => PathName(t) == part);
			if (found == null)
				return null;
			level = Children(found);
		}
		return found.gameObject;
	}

	// ---- Look ----

	/// <summary>The screen: the active objects under path (default: Scene.Screens) as an indented tree.</summary>
	public static string Look(string path)
	{
		StringBuilder sb = new StringBuilder();
		if (path != "")
		{
			GameObject go = Find(path);
			if (go == null || !go.activeInHierarchy)
				return "no active object " + path + "\n";
			Tree(sb, go.transform, PathOf(go.transform), 0);
			return sb.Length > 0 ? sb.ToString() : PathOf(go.transform) + "\n";
		}
		foreach (string root in Scene.Screens)
		{
			GameObject go = Find(root);
			if (go != null && go.activeInHierarchy)
				Tree(sb, go.transform, root, 0);
		}
		return sb.ToString();
	}

	/// <summary>Appends the object and its active children; an object that shows nothing and has
	/// nothing under it that does (an empty text, an invisible image, a bare point) is left out.</summary>
	static void Tree(StringBuilder sb, Transform t, string name, int depth)
	{
		StringBuilder line = new StringBuilder();
		bool invisible = Describe(line, t, out bool shows);
		StringBuilder below = new StringBuilder();
		if (!invisible)
			foreach (Transform c in Children(t))
				if (c.gameObject.activeSelf)
					Tree(below, c, PathName(c), depth + 1);
		if (!shows && below.Length == 0)
			return;
		sb.Append(' ', depth * 2).Append(name).Append(line).Append('\n').Append(below);
	}

	/// <summary>Appends what the object shows; true when it is invisible (a CanvasGroup at alpha 0).</summary>
	static bool Describe(StringBuilder sb, Transform t, out bool shows)
	{
		int start = sb.Length;
		GameObject go = t.gameObject;
		Text text = go.GetComponent<Text>();
		if (text != null && text.enabled && text.text != "")
			sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
		Image image = go.GetComponent<Image>();
		bool visibleImage = image != null && image.enabled && image.color.a > 0f;
		if (visibleImage)
		{
			if (image.sprite != null)
				sb.Append(" sprite=").Append(image.sprite.name);
			Color c = image.color;
			if (c.r < 1f || c.g < 1f || c.b < 1f)
				sb.Append(" color=#").Append(((int)(c.r * 255)).ToString("X2")).Append(((int)(c.g * 255)).ToString("X2")).Append(((int)(c.b * 255)).ToString("X2"));
			if (image.fillAmount < 1f)
				sb.Append(" fill=").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
			if (image is PolygonImage poly && poly.edge != null && poly.edge.Weights != null)
				sb.Append(" radar=").Append(string.Join(",", poly.edge.Weights.Select(w => w.ToString("0.00", CultureInfo.InvariantCulture))));
		}
		Button button = go.GetComponent<Button>();
		if (button != null)
			sb.Append(button.IsInteractable() ? " [button]" : " [button off]");
		Toggle toggle = go.GetComponent<Toggle>();
		if (toggle != null)
			sb.Append(toggle.isOn ? " [x]" : " [ ]");
		Slider slider = go.GetComponent<Slider>();
		if (slider != null)
			sb.Append(" [slider ").Append(F(slider.value)).Append(" of ").Append(F(slider.minValue)).Append("..").Append(F(slider.maxValue)).Append(']');
		if (go.GetComponent<IDropHandler>() != null)
			sb.Append(" [drop]");
		InputField input = go.GetComponent<InputField>();
		if (input != null)
			sb.Append(" [input \"").Append(input.text).Append("\"]");
		if (!(t is RectTransform))
		{
			sb.Append(" at (").Append(F(t.position.x)).Append(", ").Append(F(t.position.y)).Append(", ").Append(F(t.position.z)).Append(')');
			Vector3 r = t.eulerAngles;
			sb.Append(" rotation (").Append(F(r.x)).Append(", ").Append(F(r.y)).Append(", ").Append(F(r.z)).Append(')');
		}
		shows = visibleImage || sb.Length > start;
		CanvasGroup group = go.GetComponent<CanvasGroup>();
		if (group != null && group.enabled && group.alpha <= 0f)
		{
			sb.Append(" (invisible)");
			shows = true;
			return true;
		}
		return false;
	}

	static string F(float v)
	{
		// Adding 0 turns a rounded -0 into 0.
		return (Math.Round(v, 2) + 0.0).ToString("0.##", CultureInfo.InvariantCulture);
	}
}
