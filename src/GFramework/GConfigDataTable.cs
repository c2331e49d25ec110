/*
 * Parses delimited text into records with FileHelpers and lets subclasses build lookup indexes
 * keyed by a field. Load replaces the records, drops every index and then calls OnDataLoaded, so
 * an index exists only if OnDataLoaded rebuilds it with RebuildIndexField.
 */
using System.Collections.Generic;
using System.Reflection;
using FileHelpers;

namespace GFramework {
	public interface IConfigDataTable {
		void Load(string text);
	}

	public class GConfigDataTable<TRecord> : IConfigDataTable where TRecord : class {
		protected List<TRecord> records = new List<TRecord>();
		private string mName;
		private Dictionary<string, Dictionary<object, TRecord>> mIndexes = new Dictionary<string, Dictionary<object, TRecord>>();

		public GConfigDataTable(string name) {
			mName = name;
		}

		public void Load(string text) {
			records = new List<TRecord>(new FileHelperEngine<TRecord>().ReadString(text));
			mIndexes.Clear();
			OnDataLoaded();
		}

		protected virtual void OnDataLoaded() {
		}

		// A later record with the same key replaces the earlier one in the index.
		protected void RebuildIndexField<TKey>(string fieldName) {
			FieldInfo field = typeof(TRecord).GetField(fieldName);
			Dictionary<object, TRecord> index = new Dictionary<object, TRecord>();
			foreach (TRecord record in records) {
				index[(TKey)field.GetValue(record)] = record;
			}
			mIndexes[fieldName] = index;
		}

		/// <summary>
		/// Returns null when the field has no index or the key is missing. The key must have the
		/// type the index was built with, since a boxed int and a boxed long never match.
		/// </summary>
		protected TRecord FindRecordByIndex<TKey>(string fieldName, TKey key) {
			Dictionary<object, TRecord> index;
			TRecord record;
			if (mIndexes.TryGetValue(fieldName, out index) && index.TryGetValue(key, out record)) {
				return record;
			}
			return null;
		}
	}
}
