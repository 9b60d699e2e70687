// Stand-in of the engine's assets and Resources.Load. Assets are files under a Resources folder
// beside the build output: NAME.png (a Texture2D, its size read from the header), NAME.wav (an
// AudioClip), NAME.xml or NAME.txt (a TextAsset), NAME.asset (one line "Type field=value ..."),
// NAME.prefab (a template game object: a first line "GameObject name=... tag=... layer=...",
// then one line a component, "Type field=value ..."). A value is a number, true or false, a text
// (quoted when it holds a space), a comma-separated list, or the Resources path of an asset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Builds assets from plain files instead of the engine's imported data, so a texture has only
	/// its size, a clip only its length, and Instantiate copies scripts by their public fields.
	/// </summary>
	public class Texture : Object
	{
		internal int iWidth, iHeight;
		public int width { get { return iWidth; } }
		public int height { get { return iHeight; } }
		internal override void CopyFrom(Object src, Dictionary<Object, Object> map) { iWidth = ((Texture)src).iWidth; iHeight = ((Texture)src).iHeight; }
	}
	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int _width, int _height) { iWidth = _width; iHeight = _height; }
	}
	public class Font : Object { }
	public class TextAsset : Object
	{
		internal string sText;
		public string text { get { return sText; } }
	}
	public sealed class AudioClip : Object
	{
		internal float fLength;
		public float length { get { return fLength; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			// Only the length is kept; the channel, 3D and stream arguments are ignored and no
			// sample data exists, unlike the engine's clip.
			return new AudioClip { name = name, fLength = (float)lengthSamples / frequency };
		}
		internal override void CopyFrom(Object src, Dictionary<Object, Object> map) { fLength = ((AudioClip)src).fLength; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		public static string sRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			Object o;
			if (cache.TryGetValue(path, out o) && o) return o;
			string dir = Path.Combine(sRoot, Path.GetDirectoryName(path));
			string file = null;
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*")) { file = f; break; }
			if (file == null) return null;
			o = LoadFile(file, Path.GetFileName(path));
			cache[path] = o;
			return o;
		}

		/// <summary>
		/// Returns at once and frees nothing; the engine unloads assets no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		static Object LoadFile(string file, string name)
		{
			switch (Path.GetExtension(file))
			{
				case ".png":
					byte[] b = File.ReadAllBytes(file);
					return new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) { name = name };
				case ".wav":
					byte[] w = File.ReadAllBytes(file);
					int iChannels = BitConverter.ToInt16(w, 22), iRate = BitConverter.ToInt32(w, 24), iBits = BitConverter.ToInt16(w, 34);
					int iData = BitConverter.ToInt32(w, 40);
					return AudioClip.Create(name, iData / (iChannels * iBits / 8), iChannels, iRate, false, false);
				case ".prefab":
					return LoadPrefab(File.ReadAllLines(file), name);
				case ".asset":
					foreach (string line in File.ReadAllLines(file))
					{
						List<string> t = Tokens(line);
						if (t.Count == 0) continue;
						Object a = (Object)Activator.CreateInstance(FindType(t[0]), true);
						a.name = name;
						SetFields(a, t);
						return a;
					}
					return null;
				default:
					return new TextAsset { name = name, sText = File.ReadAllText(file) };
			}
		}
		static int BigEndian(byte[] b, int i) { return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3]; }

		static GameObject LoadPrefab(string[] lines, string name)
		{
			GameObject go = null;
			foreach (string line in lines)
			{
				List<string> t = Tokens(line);
				if (t.Count == 0) continue;
				if (t[0] == "GameObject") { go = Engine.NewTemplate(name); SetFields(go, t); continue; }
				Component c = t[0] == "Transform" ? go.transform : go.AddComponent(FindType(t[0]));
				SetFields(c, t);
			}
			return go;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			throw new UnityException("No type " + name);
		}

		static List<string> Tokens(string line)
		{
			List<string> l = new List<string>();
			line = line.Trim();
			if (line.StartsWith("//")) return l;
			StringBuilder sb = new StringBuilder();
			bool bQuoted = false, bAny = false;
			foreach (char c in line)
			{
				if (c == '"') { bQuoted = !bQuoted; bAny = true; }
				else if (c == ' ' && !bQuoted) { if (bAny || sb.Length > 0) l.Add(sb.ToString()); sb.Clear(); bAny = false; }
				else sb.Append(c);
			}
			if (bAny || sb.Length > 0) l.Add(sb.ToString());
			return l;
		}

		static void SetFields(object target, List<string> tokens)
		{
			for (int i = 1; i < tokens.Count; i++)
			{
				int eq = tokens[i].IndexOf('=');
				string key = tokens[i].Substring(0, eq), value = tokens[i].Substring(eq + 1);
				FieldInfo f = target.GetType().GetField(key, BindingFlags.Instance | BindingFlags.Public);
				PropertyInfo p = f == null ? target.GetType().GetProperty(key) : null;
				if (f == null && p == null) throw new UnityException(target.GetType().Name + " has no field " + key);
				Type type = f != null ? f.FieldType : p.PropertyType;
				object v = Convert(value, type);
				if (f != null) f.SetValue(target, v); else p.SetValue(target, v);
			}
		}

		static object Convert(string value, Type type)
		{
			if (type.IsArray)
			{
				string[] parts = value.Length == 0 ? new string[0] : value.Split(',');
				Array a = Array.CreateInstance(type.GetElementType(), parts.Length);
				for (int i = 0; i < parts.Length; i++) a.SetValue(Convert(parts[i], type.GetElementType()), i);
				return a;
			}
			if (type == typeof(string)) return value;
			if (type == typeof(bool)) return value == "true";
			if (type == typeof(int)) return int.Parse(value, CultureInfo.InvariantCulture);
			if (type == typeof(float)) return float.Parse(value, CultureInfo.InvariantCulture);
			if (type.IsEnum) return Enum.Parse(type, value);
			if (typeof(Object).IsAssignableFrom(type)) return Load(value);
			throw new UnityException("Cannot read " + type.Name);
		}
	}

	// Instantiate: copies a hierarchy with its components; references inside the copy point at
	// the copy, others are kept. Scripts copy their public fields, as the engine serializes them; engine components copy their own state.
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject goSrc = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (goSrc == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				copy.name = original.name + "(Clone)";
				copy.CopyFrom(original, new Dictionary<Object, Object>());
				foreach (FieldInfo f in Serialized(original.GetType())) f.SetValue(copy, f.GetValue(original));
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> made = new List<GameObject>();
			GameObject root = MakeObjects(goSrc, map, made);
			root.name = goSrc.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in new List<KeyValuePair<Object, Object>>(map))
			{
				kv.Value.CopyFrom(kv.Key, map);
				if (kv.Key is MonoBehaviour || kv.Key is ScriptableObject)
					foreach (FieldInfo f in Serialized(kv.Key.GetType())) f.SetValue(kv.Value, MapValue(f.GetValue(kv.Key), map));
			}
			// the copy is a root at the original's world pose, or at the one given
			root.transform.localPosition = position ?? goSrc.transform.position;
			root.transform.localRotation = rotation ?? goSrc.transform.rotation;
			foreach (GameObject go in made) Engine.OnActivated(go);
			if (original is GameObject) return root;
			return map[original];
		}

		static GameObject MakeObjects(GameObject src, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject go = new GameObject(src.name, false);
			map[src] = go;
			map[src.transform] = go.transform;
			made.Add(go);
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.bDestroyed) map[c] = go.AddComponentNoAwake(c.GetType());
			foreach (Transform t in src.transform.children) MakeObjects(t.gameObject, map, made);
			return go;
		}

		static readonly Dictionary<Type, List<FieldInfo>> serialized = new Dictionary<Type, List<FieldInfo>>();
		/// <summary>
		/// The engine also copies private fields marked SerializeField and skips public ones marked
		/// NonSerialized; here exactly the public, non-readonly fields are copied, attributes
		/// ignored.
		/// </summary>
		static List<FieldInfo> Serialized(Type type)
		{
			List<FieldInfo> l;
			if (serialized.TryGetValue(type, out l)) return l;
			l = new List<FieldInfo>();
			for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic && !f.IsInitOnly) l.Add(f);
			serialized[type] = l;
			return l;
		}

		/// <summary>
		/// Arrays get a fresh copy, but other plain objects such as lists are shared between
		/// original and clone, where the engine gives the clone its own serialized copy.
		/// </summary>
		static object MapValue(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : (o ? o : null); }
			Array a = v as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
				return copy;
			}
			return v;
		}
	}
}
