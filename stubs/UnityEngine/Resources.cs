// Stands in for Unity's Resources: objects registered with Engine.RegisterResource, else files under Engine.ResourcesRoot.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] s_textExt = { ".txt", ".json", ".xml", ".bytes", ".csv", ".html", ".htm", ".yaml", ".fnt" };
		internal static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		internal static string Norm(string path) { return path.Replace('\\', '/').Trim('/'); }

		static Object Match(Object obj, Type type)
		{
			if (obj == null || type == null || type.IsInstanceOfType(obj))
				return obj;
			GameObject go = obj as GameObject;
			return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
		}

		static Object LoadFile(string path, string file)
		{
			if (s_loaded.TryGetValue(path, out Object cached))
				return cached;
			// Only these text extensions load, as a TextAsset; other files such as images give
			// null, though Unity loads them as their own asset types.
			if (!s_textExt.Contains(Path.GetExtension(file).ToLowerInvariant()))
				return null;
			TextAsset obj = new TextAsset(File.ReadAllBytes(file));
			obj.name = Path.GetFileNameWithoutExtension(file);
			s_loaded[path] = obj;
			return obj;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			path = Norm(path);
			if (s_registered.TryGetValue(path, out Object reg))
			{
				Object m = Match(reg, type);
				if (m != null)
					return m;
			}
			string root = Engine.ResourcesRoot, dir = root == null ? null : Path.GetDirectoryName(Path.Combine(root, path));
			if (dir == null || !Directory.Exists(dir))
				return null;
			string name = Path.GetFileName(path);
			foreach (string file in Directory.GetFiles(dir, name + ".*").OrderBy(f => f, StringComparer.Ordinal))
			{
				if (Path.GetFileNameWithoutExtension(file) != name)
					continue;
				Object m = Match(LoadFile(path, file), type);
				if (m != null)
					return m;
			}
			return null;
		}

		public static Object[] LoadAll(string path)
		{
			path = Norm(path);
			List<Object> found = new List<Object>();
			HashSet<string> seen = new HashSet<string>();
			foreach (KeyValuePair<string, Object> kv in s_registered.OrderBy(kv => kv.Key, StringComparer.Ordinal))
				if ((path == "" || kv.Key == path || kv.Key.StartsWith(path + "/")) && seen.Add(kv.Key))
					found.Add(kv.Value);
			string root = Engine.ResourcesRoot, dir = root == null ? null : Path.Combine(root, path);
			if (dir != null && Directory.Exists(dir))
				foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
				{
					string rel = Norm(Path.GetRelativePath(root, file));
					rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
					Object obj = seen.Add(rel) ? LoadFile(rel, file) : null;
					if (obj != null)
						found.Add(obj);
				}
			return found.ToArray();
		}

		/// <summary>Forgets a file asset so that the next Load reads it again.</summary>
		public static void UnloadAsset(Object asset)
		{
			foreach (string key in s_loaded.Where(kv => kv.Value == (object)asset).Select(kv => kv.Key).ToList())
				s_loaded.Remove(key);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Every cached file asset is forgotten at once, in use or not, so later Loads read the
			// files again, while Unity unloads only assets nothing references.
			s_loaded.Clear();
			return new AsyncOperation(true);
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public string text { get { return Engine.DecodeText(m_bytes); } }
		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
	}

	/// <summary>No pixels are kept: nothing here draws or reads them.</summary>
	public class Texture2D : Texture
	{
		/// <summary>
		/// Width and height are dropped here, while Unity creates a texture of that size.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
		/// <summary>
		/// The shader is ignored here, while Unity's material uses it.
		/// </summary>
		public Material(Shader shader) { }
	}
}
