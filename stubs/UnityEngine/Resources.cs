// Stand-in for UnityEngine.Resources: prefabs from Resources/PATH.prefab.json, text assets from
// Resources/PATH.{txt,csv,json,bytes}, sprites and audio clips as blank placeholders with their names.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static readonly string[] s_TextExtensions = { ".txt", ".csv", ".json", ".bytes", ".xml" };

		internal static void ClearCache() { s_Cache.Clear(); }

		static string Folder { get { return Path.Combine(Engine.DataFolder, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			string shortName = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = LoadPrefab(path);
				if (prefab != null) return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : prefab;
				if (type != typeof(Object)) return null;
			}
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				foreach (string ext in s_TextExtensions)
				{
					string file = Path.Combine(Folder, path + ext);
					if (!File.Exists(file)) continue;
					if (!s_Cache.TryGetValue("text:" + path, out Object text))
					{
						text = new TextAsset(File.ReadAllText(file));
						text.name = shortName;
						s_Cache["text:" + path] = text;
					}
					return text;
				}
				return null;
			}
			// This gives a new blank sprite for any path, even one with no asset behind it, and
			// the audio clip below does the same, where Unity returns null.
			if (type == typeof(Sprite)) return new Sprite(shortName);
			if (type == typeof(AudioClip)) return new AudioClip(shortName, 44100);
			return null;
		}

		static GameObject LoadPrefab(string path)
		{
			if (s_Cache.TryGetValue("prefab:" + path, out Object cached)) return (GameObject)cached;
			string file = Path.Combine(Folder, path + ".prefab.json");
			if (!File.Exists(file)) return null;
			GameObject go = Layout.Build(File.ReadAllText(file), true)[0];
			s_Cache["prefab:" + path] = go;
			return go;
		}

		/// <summary>
		/// Nothing is unloaded and the operation comes back already done, where Unity frees
		/// unreferenced assets over time.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_Done = true }; }
	}
}
