/*
 * Replaces table with a new T loaded from the Resources text asset at path.
 */
using UnityEngine;

namespace GFramework {
	public static class ConfigLoader {
		public static void LoadDataConfig<T>(ref T table, string path) where T : IConfigDataTable, new() {
			table = new T();
			table.Load(Resources.Load<TextAsset>(path).text);
		}
	}
}
