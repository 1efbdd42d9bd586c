using System;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace MeldaRel.Networking {
	/// <summary>
	/// Why a subscription was notified. Changed is another name of Value.
	/// </summary>
	public enum SubscriptionNotification {
		Add,
		Value,
		Changed = Value,
		Reset,
		Remove
	}

	public delegate void SubscriptionEventHandler(object sender, SubscriptionEventArgs e);

	/// <summary>
	/// One change of an entry, of one of its indexed elements, or of one of its attributes.
	/// </summary>
	public class SubscriptionEventArgs : EventArgs {
		private readonly SharedDictionary.Entry entry;
		private readonly object value;
		private readonly SubscriptionNotification reason;
		private readonly bool hasPreviousValue;
		private readonly object previousValue;
		private readonly string sender;
		private readonly string index;
		private readonly string attributeName;

		/// <summary>A new entry.</summary>
		public SubscriptionEventArgs(SharedDictionary.Entry entry, object value, string sender)
			: this(entry, null, null, value, SubscriptionNotification.Add, false, null, sender) {}

		/// <summary>An entry that changed or went.</summary>
		public SubscriptionEventArgs(SharedDictionary.Entry entry, object value, SubscriptionNotification reason, object previousValue, string sender)
			: this(entry, null, null, value, reason, true, previousValue, sender) {}

		/// <summary>An element of an indexable entry.</summary>
		public SubscriptionEventArgs(SharedDictionary.Entry entry, string index, object value, SubscriptionNotification reason, bool hasPreviousValue, object previousValue, string sender)
			: this(entry, index, null, value, reason, hasPreviousValue, previousValue, sender) {}

		/// <summary>An attribute (".name") of an entry: added, changed, or removed when the value is null.</summary>
		public SubscriptionEventArgs(SharedDictionary.Entry entry, string attributeName, object value, bool hasPreviousValue, object previousValue, string sender)
			: this(entry, null, attributeName, value,
				!hasPreviousValue ? SubscriptionNotification.Add : value == null ? SubscriptionNotification.Remove : SubscriptionNotification.Value,
				hasPreviousValue, previousValue, sender) {}

		private SubscriptionEventArgs(SharedDictionary.Entry entry, string index, string attributeName, object value, SubscriptionNotification reason, bool hasPreviousValue, object previousValue, string sender) {
			this.entry = entry;
			this.index = index;
			this.attributeName = attributeName;
			this.value = value;
			this.reason = reason;
			this.hasPreviousValue = hasPreviousValue;
			this.previousValue = previousValue;
			this.sender = sender;
		}

		public SharedDictionary.Entry Entry { get { return entry; } }
		public string Path { get { return entry.Path; } }
		public object Value { get { return value; } }
		public object PreviousValue { get { return previousValue; } }
		public bool HasPreviousValue { get { return hasPreviousValue; } }
		public SubscriptionNotification Reason { get { return reason; } }
		/// <summary>The Id of the dictionary that made the change.</summary>
		public string Sender { get { return sender; } }
		public bool HasIndex { get { return index != null; } }
		public string Index { get { return index; } }
		public bool HasAttribute { get { return attributeName != null; } }
		/// <summary>The attribute's name with its dot, such as ".transient".</summary>
		public string AttributeName { get { return attributeName; } }

		public override string ToString() {
			return string.Format("{0} {1}{2}{3} = {4}{5} from {6}", reason, Path,
				HasIndex ? "#" + index : "", attributeName, value,
				hasPreviousValue ? " (was " + previousValue + ")" : "", sender);
		}
	}

	/// <summary>
	/// Notifies of the changes of a dictionary's entries whose paths match a pattern: "*" matches
	/// within one path segment, a trailing "+" matches the node itself and everything under it.
	/// </summary>
	public class Subscription : Component, ISupportInitialize {
		private SharedDictionary dictionary;
		private string pattern;
		private Regex regex;
		private bool enabled = true;
		private bool initializing;
		private bool includeAttributeChanges;

		public event SubscriptionEventHandler Notified;

		public Subscription() {}

		public Subscription(IContainer container) {
			container.Add(this);
		}

		/// <summary>The dictionary watched; setting null disables the subscription.</summary>
		public SharedDictionary Dictionary {
			get { return dictionary; }
			set {
				if(dictionary != null)
					dictionary.Unsubscribe(this);
				dictionary = value;
				if(dictionary != null)
					dictionary.Subscribe(this);
				else
					enabled = false;
			}
		}

		public string Pattern {
			get { return pattern; }
			set {
				regex = value == null ? null : PatternRegex(value);
				pattern = value;
			}
		}

		public bool Enabled {
			get { return enabled; }
			set { enabled = value; }
		}

		public bool IncludeAttributeChanges {
			get { return includeAttributeChanges; }
			set { includeAttributeChanges = value; }
		}

		public void BeginInit() {
			initializing = true;
		}

		public void EndInit() {
			initializing = false;
		}

		internal bool Accepts(SubscriptionEventArgs e) {
			Regex matcher = regex;
			return enabled && !initializing && matcher != null && matcher.IsMatch(e.Path)
				&& (includeAttributeChanges || !e.HasAttribute);
		}

		internal void Raise(SubscriptionEventArgs e) {
			SubscriptionEventHandler handler = Notified;
			if(handler != null)
				handler(this, e);
		}

		/// <summary>The regular expression of a path pattern.</summary>
		internal static Regex PatternRegex(string pattern) {
			bool subtree = pattern.EndsWith("+");
			string body = Regex.Escape(subtree ? pattern.Substring(0, pattern.Length - 1) : pattern).Replace(@"\*", "[^/]*");
			return new Regex("^" + (subtree ? body.TrimEnd('/') + "(/.*)?" : body) + "$");
		}

		protected override void Dispose(bool disposing) {
			if(disposing)
				Dictionary = null;
			base.Dispose(disposing);
		}
	}
}
