/*
 * Defines the containers that "#key" paths address inside an entry: Map under any string key, and
 * Vector under decimal indexes, where negative ones count back from the end. Each write returns
 * the key it actually used, which the dictionary reports in its notification.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MeldaRel.Networking {
	/// <summary>
	/// A value whose elements a path addresses by index: "/path#key". Each method returns the key
	/// that it acted on (a Vector turns "-0" into the number of the new element).
	/// </summary>
	public interface IIndexable {
		object GetEntry(string key);
		string SetEntry(string key, object value, out bool added, out object prevVal);
		string AddEntry(string key, object value);
		string RemoveEntry(string key, out bool removed, out object lastVal);
		int Count { get; }
		IEnumerable<string> Keys { get; }
	}

	/// <summary>
	/// Values under string keys.
	/// </summary>
	[Serializable]
	public class Map : IIndexable {
		private readonly Dictionary<string, object> items = new Dictionary<string, object>();

		public object this[string key] {
			get { return GetEntry(key); }
			// The setter writes directly, without the added and previous-value reports of
			// SetEntry.
			set { items[key] = value; }
		}

		public object GetEntry(string key) {
			object value;
			items.TryGetValue(key, out value);
			return value;
		}

		public string SetEntry(string key, object value, out bool added, out object prevVal) {
			// TryGetValue leaves prevVal null for a missing key, so a new key reports added and no
			// previous value.
			added = !items.TryGetValue(key, out prevVal);
			items[key] = value;
			return key;
		}

		public string AddEntry(string key, object value) {
			items[key] = value;
			return key;
		}

		public string RemoveEntry(string key, out bool removed, out object lastVal) {
			// A missing key gives removed false and lastVal null, and the key is still returned.
			removed = items.TryGetValue(key, out lastVal);
			items.Remove(key);
			return key;
		}

		public int Count {
			get { return items.Count; }
		}

		public IEnumerable<string> Keys {
			get { return items.Keys; }
		}

		public override string ToString() {
			StringBuilder text = new StringBuilder("Map: ");
			foreach(KeyValuePair<string, object> item in items) {
				// Length 5 is just the "Map: " prefix, so a separator goes before every item but
				// the first.
				if(text.Length > 5)
					text.Append(", ");
				text.Append(item.Key).Append(" := ").Append(item.Value);
			}
			return text.ToString();
		}
	}

	public partial class SharedDictionary {
		/// <summary>
		/// Values under numeric indexes. A negative index counts from the end, so "-1" is the last
		/// element and "-0" is one past it.
		/// </summary>
		[Serializable]
		public class Vector : IIndexable {
			private readonly List<object> items;

			public Vector() {
				items = new List<object>();
			}

			/// <summary>A vector of the given number of null elements.</summary>
			public Vector(int count) {
				items = new List<object>(new object[count]);
			}

			public Vector(object[] items) {
				this.items = new List<object>(items);
			}

			public object this[int index] {
				get { return items[index]; }
				set { items[index] = value; }
			}

			private int IndexOf(string key) {
				int index;
				if(!int.TryParse(key, out index))
					return -1;
				// With three items, "1" gives 1, "-1" gives 2, "-0" gives 3 (it parses as zero but
				// starts with a minus), and "x" gives -1.
				return key.StartsWith("-") ? items.Count + index : index;
			}

			public object GetEntry(string key) {
				int index = IndexOf(key);
				return index >= 0 && index < items.Count ? items[index] : null;
			}

			public string SetEntry(string key, object value, out bool added, out object prevVal) {
				int index = IndexOf(key);
				// Only an index equal to Count appends; any other must lie in range, or the List
				// indexer throws.
				added = index == items.Count;
				prevVal = added ? null : items[index];
				if(added)
					items.Add(value);
				else
					items[index] = value;
				return index.ToString();
			}

			public string AddEntry(string key, object value) {
				int index = IndexOf(key);
				// Inserts before the element at index, so "-0" appends; with three items, "-1"
				// inserts at 2 and returns "2".
				items.Insert(index, value);
				return index.ToString();
			}

			public string RemoveEntry(string key, out bool removed, out object lastVal) {
				int index = IndexOf(key);
				// An out-of-range index removes nothing and is returned as text; for example, "-1"
				// on an empty vector returns "-1".
				removed = index >= 0 && index < items.Count;
				lastVal = removed ? items[index] : null;
				if(removed)
					items.RemoveAt(index);
				return index.ToString();
			}

			public int Count {
				get { return items.Count; }
			}

			public IEnumerable<string> Keys {
				get {
					for(int i = 0; i < items.Count; i++)
						yield return i.ToString();
				}
			}
		}
	}
}
