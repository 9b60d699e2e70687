// Stand-in of the engine's PlayerPrefs: kept in a plain file, one "key<TAB>type<TAB>value" a line,
// written at each change so one run's progress is there at the next. The host sets the path.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Keeps ints and strings in memory and writes them to disk only after Open has been given a
	/// path.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		static string sPath;

		public static void Open(string path)
		{
			sPath = path;
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] p = line.Split('\t');
				if (p.Length < 3) continue;
				if (p[1] == "int") values[p[0]] = int.Parse(p[2], CultureInfo.InvariantCulture);
				else if (p[1] == "float") values[p[0]] = float.Parse(p[2], CultureInfo.InvariantCulture);
				else values[p[0]] = p[2];
			}
		}
		static void Save()
		{
			if (sPath == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
				lines.Add(kv.Key + "\t" + (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" + string.Format(CultureInfo.InvariantCulture, "{0}", kv.Value));
			File.WriteAllLines(sPath, lines);
		}
		public static IDictionary<string, object> All() { return values; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object o; return values.TryGetValue(key, out o) && o is int ? (int)o : defaultValue; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { object o; return values.TryGetValue(key, out o) && o is string ? (string)o : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; Save(); }
		/// <summary>
		/// Tabs and line breaks become spaces, unlike the engine.
		/// </summary>
		public static void SetString(string key, string value) { values[key] = value.Replace("\t", " ").Replace("\n", " "); Save(); }
		public static void DeleteKey(string key) { values.Remove(key); Save(); }
	}
}
