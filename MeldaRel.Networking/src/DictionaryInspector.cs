/*
 * Shows a dictionary's entries in a sorted list view, one row per path, kept current by a
 * subscription whose notifications reach the form's thread through SynchronizingObject; the
 * dictionary opens in OnLoad, and disposing the form closes it through the components container.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MeldaRel.Networking {
	/// <summary>
	/// The inspector program: opens a dictionary by URL and lists its entries (path and value),
	/// kept current through a subscription to every path.
	/// </summary>
	public class DictionaryInspector : Form {
		private readonly IContainer components = new Container();
		private readonly SharedDictionary dictionary;
		private readonly Subscription subscription;
		private readonly ListView entriesListView = new ListView();

		public DictionaryInspector(string url) {
			entriesListView.Columns.Add("Path", 200);
			entriesListView.Columns.Add("Value", 260);
			entriesListView.Dock = DockStyle.Fill;
			entriesListView.FullRowSelect = true;
			entriesListView.Sorting = SortOrder.Ascending;
			entriesListView.View = View.Details;
			Controls.Add(entriesListView);
			ClientSize = new Size(480, 320);
			Text = "Dictionary Inspector: " + url;

			dictionary = new SharedDictionary(components);
			dictionary.SynchronizingObject = this;
			dictionary.Url = url;
			subscription = new Subscription(components);
			subscription.BeginInit();
			subscription.Dictionary = dictionary;
			subscription.Pattern = "/+";
			subscription.Notified += new SubscriptionEventHandler(subscription_Notified);
			subscription.EndInit();
		}

		/// <summary>The URL is the first argument, else asked; cancelling the prompt ends the program.</summary>
		public static void Main(string[] args) {
			string url = "tcp://localhost:MEdiaSpace";
			if(args.Length > 0)
				url = args[0];
			else if(UrlPrompt.Show(ref url) != DialogResult.OK)
				return;
			Application.Run(new DictionaryInspector(url));
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			// Open() blocks until this dictionary serves the URL, connects to its serving end, or
			// gives up after three tries.
			dictionary.Open();
		}

		private void subscription_Notified(object sender, SubscriptionEventArgs e) {
			// Rows are added with the path as their key, so Items[path] finds the row, or null
			// when there is none.
			ListViewItem item = entriesListView.Items[e.Path];
			// Only removing the whole entry drops its row; removing an indexed element keeps the
			// row and refreshes its value text.
			if(e.Reason == SubscriptionNotification.Remove && !e.HasIndex) {
				if(item != null)
					item.Remove();
				return;
			}
			if(item == null) {
				item = entriesListView.Items.Add(e.Path, e.Path, -1);
				item.SubItems.Add("");
			}
			// Convert.ToString shows null as an empty string and a Map as, e.g., "Map: a := 1, b
			// := 2".
			item.SubItems[1].Text = Convert.ToString(e.Entry.Value);
		}

		protected override void Dispose(bool disposing) {
			if(disposing)
				components.Dispose();
			base.Dispose(disposing);
		}
	}
}
