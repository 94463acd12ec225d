// Stand-in for Unity's PlayerPrefs: typed values kept in a plain text file (one "key, type, value"
// a line, tab-separated) whose path the host sets, written on every change so the next start sees
// them; in memory only when there is no path.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	public sealed class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string path;

		internal static void Open(string file) {
			values.Clear();
			path = file;
			if (path == null || !File.Exists(path)) {
				return;
			}
			foreach (string line in File.ReadAllLines(path)) {
				string[] parts = line.Split('\t');
				if (parts.Length != 3) {
					continue;
				}
				switch (parts[1]) {
				case "int":
					values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
					break;
				case "float":
					values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
					break;
				}
			}
		}

		static void Write() {
			if (path == null) {
				return;
			}
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in values) {
				string type = pair.Value is int ? "int" : "float";
				sb.Append(pair.Key).Append('\t').Append(type).Append('\t')
					.Append(Convert.ToString(pair.Value, CultureInfo.InvariantCulture)).Append('\n');
			}
			File.WriteAllText(path, sb.ToString());
		}

		public static bool HasKey(string key) {
			return values.ContainsKey(key);
		}

		/// <summary>The stored int, or 0 when the key is absent or holds a float.</summary>
		public static int GetInt(string key) {
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : 0;
		}

		public static float GetFloat(string key) {
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : 0f;
		}

		public static void SetInt(string key, int value) {
			values[key] = value;
			Write();
		}

		public static void SetFloat(string key, float value) {
			values[key] = value;
			Write();
		}
	}
}
