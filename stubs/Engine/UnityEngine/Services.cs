// Stand-in for UnityEngine's services: Debug (stdout), Screen, SleepTimeout, PlayerPrefs (a key=value file), WWW (a real HTTP GET).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
		/// <summary>
		/// LogError goes to standard output like Log, unlike Unity, which logs it as an error.
		/// </summary>
		public static void LogError(object message) => Console.WriteLine(message);
	}

	public static class Screen {
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> sData = new Dictionary<string, string>();
		static string sPath;

		public static string FilePath {
			get => sPath;
			set {
				sPath = value;
				sData.Clear();
				if (File.Exists(value)) foreach (var l in File.ReadAllLines(value)) {
					int i = l.IndexOf('=');
					if (i >= 0) sData[l.Substring(0, i)] = l.Substring(i + 1);
				}
			}
		}

		public static string GetString(string key, string defaultValue = "") => sData.TryGetValue(key, out var v) ? v : defaultValue;
		public static void SetString(string key, string value) => sData[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => sData.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
		public static void SetInt(string key, int value) => sData[key] = value.ToString();
		public static bool HasKey(string key) => sData.ContainsKey(key);
		public static void DeleteAll() => sData.Clear();
		/// <summary>
		/// Nothing reaches the file until Save is called, unlike Unity, which also writes prefs
		/// when the application quits.
		/// </summary>
		public static void Save() {
			if (sPath != null) File.WriteAllLines(sPath, sData.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class WWW {
		static HttpClient sHttp = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		volatile bool mDone;
		public bool isDone => mDone;
		public string error { get; private set; }
		public string text { get; private set; }

		public WWW(string url) {
			Task.Run(async () => {
				try {
					var r = await sHttp.GetAsync(url);
					text = await r.Content.ReadAsStringAsync();
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				} catch (Exception e) {
					error = e.Message;
				}
				mDone = true;
			});
		}
	}
}
