// Stand-in for the Unity engine's PlayerPrefs (kept in a text file), so the game's scripts run without Unity.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// Saved values, one "key=value" a line in FilePath (numbers in invariant culture): read on first
	/// use, written on every Set and Save, so they outlive the program.
	/// </summary>
	public static class PlayerPrefs {
		static string filePath = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		/// <summary>Set it before the first use; setting it forgets what was read.</summary>
		public static string FilePath {
			get { return filePath; }
			set {
				filePath = value;
				values = null;
			}
		}

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(filePath)) {
						foreach (string line in File.ReadAllLines(filePath)) {
							int split = line.IndexOf('=');
							if (split > 0) {
								values[line.Substring(0, split)] = line.Substring(split + 1);
							}
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue) {
			string s;
			int value;
			return Values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue) {
			string s;
			float value;
			return Values.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "") {
			string s;
			return Values.TryGetValue(key, out s) ? s : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value) {
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value) {
			Set(key, (value ?? "").Replace('\n', ' ').Replace('\r', ' '));
		}

		public static void Save() {
			File.WriteAllLines(filePath, Values.Select(pair => pair.Key + "=" + pair.Value));
		}

		static void Set(string key, string value) {
			Values[key] = value;
			Save();
		}
	}
}
