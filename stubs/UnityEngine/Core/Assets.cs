// Stand-in for Unity's Resources, PlayerPrefs and the plain assets (TextAsset, Sprite, Texture2D, AudioClip).
// Resources.Load looks in the Resources folder beside the program (a .json file fills a ScriptableObject or
// is a TextAsset; a .png is a blank Sprite, a .wav a blank AudioClip), then among the host's assets.
// PlayerPrefs are kept in a JSON file: $PLAYERPREFS_FILE, else playerprefs.json in the local data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		/// <summary>
		/// Rect and pivot are ignored in this stub, unlike Unity, which cuts the sprite from that
		/// area of the texture and places its pivot there.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Every clip is one second long in this stub, whatever its file holds, while Unity reports
		/// the clip's real duration.
		/// </summary>
		public float length = 1f;
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		static Object Load(string path, Type type)
		{
			if (loaded.TryGetValue(path + "|" + type.Name, out var o) && o) return o;
			o = LoadFile(path, type);
			if (o == null && Player.assets.TryGetValue(path, out var a) && a && type.IsInstanceOfType(a)) o = a;
			if (o != null) loaded[path + "|" + type.Name] = o;
			return o;
		}

		static Object LoadFile(string path, Type type)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
			if (file == null) return null;
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file))
			{
				case ".json":
					string text = File.ReadAllText(file);
					if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject))
					{
						var so = ScriptableObject.CreateInstance(type);
						JsonConvert.PopulateObject(text, so);
						so.name = name;
						return so;
					}
					return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset { text = text, name = name } : null;
				case ".png":
					if (type == typeof(Texture2D)) return new Texture2D(1, 1) { name = name };
					return type.IsAssignableFrom(typeof(Sprite)) ? new Sprite { name = name, texture = new Texture2D(1, 1) } : null;
				case ".wav":
					return type.IsAssignableFrom(typeof(AudioClip)) ? new AudioClip { name = name } : null;
			}
			return null;
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			// Only GameObjects in live and their components are returned, so loaded assets such as
			// ScriptableObjects, TextAssets or Sprites never appear, unlike Unity.
			return GameObject.live.Cast<Object>().Concat(GameObject.live.SelectMany(g => g.components)).OfType<T>().ToArray();
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;
		static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string f && f != ""
			? f : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "merge-guns", "playerprefs.json");

		static Dictionary<string, object> Data
		{
			get
			{
				if (data == null)
					data = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();
				return data;
			}
		}

		static void Set(string key, object value)
		{
			// Each set writes the whole file at once, while Unity writes its preferences on Save
			// or on quitting.
			Data[key] = value;
			Save();
		}
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data));
		}

		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out var v) && !(v is string) ? Convert.ToInt32(v) : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return Data.TryGetValue(key, out var v) && !(v is string) ? Convert.ToSingle(v) : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		/// <summary>Clears every key (and forgets the file's contents), as Unity's DeleteAll.</summary>
		public static void DeleteAll() { data = new Dictionary<string, object>(); Save(); }
	}
}
