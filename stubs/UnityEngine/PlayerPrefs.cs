// Stands in for UnityEngine.PlayerPrefs: kept in memory and written to
// <Application.persistentDataPath>/playerprefs.txt at each change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, int> s_ints;
		static string s_loadedFrom;

		internal const string FileName = "playerprefs.txt";

		static Dictionary<string, int> Ints
		{
			get
			{
				string path = Path.Combine(Engine.PersistentDataPath, FileName);
				if (s_ints == null || s_loadedFrom != path)
				{
					s_ints = new Dictionary<string, int>();
					s_loadedFrom = path;
					if (File.Exists(path))
					{
						foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
						{
							int tab = line.LastIndexOf('\t');
							int v;
							if (tab > 0 && int.TryParse(line.Substring(tab + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
								s_ints[line.Substring(0, tab)] = v;
						}
					}
				}
				return s_ints;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return Ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Ints[key] = value;
			Save();
		}

		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in Ints)
				sb.Append(kv.Key).Append('\t').Append(kv.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
			File.WriteAllText(s_loadedFrom, sb.ToString(), new UTF8Encoding(false));
		}

		/// <summary>Forgets what is in memory (the file stays); the next access reads the file again.</summary>
		internal static void Forget()
		{
			s_ints = null;
			s_loadedFrom = null;
		}
	}
}
