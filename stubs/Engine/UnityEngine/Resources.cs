// Stand-in for UnityEngine's Resources folder (read from the output folder) and its assets: TextAsset, Sprite, AudioClip.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public class Sprite : Object {
		internal Vector3 mSize = new Vector3(1, 1);
	}

	public class AudioClip : Object {}

	public static class Resources {
		internal static Dictionary<string, Sprite> sSprites = new Dictionary<string, Sprite>();
		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) => Engine.sPrefabs.TryGetValue(path, out var g) ? g : null;

		public static T Load<T>(string path) where T : Object {
			var f = Path.Combine(Root, path);
			if (typeof(T) == typeof(TextAsset))
				return File.Exists(f + ".txt") ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(f + ".txt") } as T : null;
			if (typeof(T) == typeof(Sprite)) return LoadSprite(path, f + ".png") as T;
			// Any path gives a new AudioClip here, whether or not a file exists, unlike Unity,
			// where a missing asset gives null.
			if (typeof(T) == typeof(AudioClip)) return new AudioClip { name = Path.GetFileName(path) } as T;
			return Load(path) as T;
		}

		public static T[] LoadAll<T>(string folder) where T : Object {
			var d = Path.Combine(Root, folder);
			if (typeof(T) != typeof(Sprite) || !Directory.Exists(d)) return new T[0];
			var files = Directory.GetFiles(d, "*.png");
			Array.Sort(files, StringComparer.Ordinal);
			var r = new T[files.Length];
			for (int i = 0; i < files.Length; i++) r[i] = LoadSprite(folder + "/" + Path.GetFileNameWithoutExtension(files[i]), files[i]) as T;
			return r;
		}

		// Size from the PNG header (width, height big-endian at bytes 16..23), 100 pixels a unit.
		static Sprite LoadSprite(string path, string file) {
			if (sSprites.TryGetValue(path, out var s)) return s;
			// A missing png still gives a cached sprite one unit square, unlike Unity, where Load
			// gives null.
			s = new Sprite { name = Path.GetFileName(path) };
			if (File.Exists(file)) {
				var b = new byte[24];
				using (var st = File.OpenRead(file)) st.ReadExactly(b);
				s.mSize = new Vector3((b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19]) / 100f, (b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]) / 100f);
			}
			return sSprites[path] = s;
		}
	}
}
