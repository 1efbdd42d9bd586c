/*
 * Serves one entry from a SharedDictionary on a local port, runs dictmon's non-public static Main
 * on that URL through reflection, and uses a Windows Forms timer to check that its form's ListView
 * lists the entry and then shows a changed value.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using MeldaRel.Networking;
using NUnit.Framework;

namespace dictmon {
	[TestFixture]
	public class DictmonTests {
		[Test]
		public void TheInspectorListsAndUpdatesTheEntriesOfAnotherDictionary() {
			SharedDictionary serving = new SharedDictionary();
			serving.Url = "tcp://localhost:9023";
			serving.Open();
			serving["/office/note"] = "back at 3";
			string listed = null, updated = null;
			Stopwatch watch = Stopwatch.StartNew();
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate {
				foreach(Form form in Application.OpenForms) {
					ListView entries = form.Controls[0] as ListView;
					if(entries == null)
						continue;
					// The first non-empty tick records "/office/note = back at 3" and changes the
					// served value; later ticks read only the value column.
					if(entries.Items.Count > 0 && listed == null) {
						listed = entries.Items[0].Text + " = " + entries.Items[0].SubItems[1].Text;
						serving["/office/note"] = "gone home";
					} else if(entries.Items.Count > 0)
						updated = entries.Items[0].SubItems[1].Text;
					// After 10 s the form is closed even without the update, and the assertion on
					// updated then fails.
					if(updated == "gone home" || watch.Elapsed > TimeSpan.FromSeconds(10)) {
						timer.Stop();
						form.Close();
					}
					return;
				}
			};
			timer.Start();
			try {
				typeof(MainClass).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static)
					.Invoke(null, new object[] { new string[] { "tcp://localhost:9023" } });
			} finally {
				timer.Dispose();
				serving.Close();
			}
			Assert.AreEqual("/office/note = back at 3", listed);
			Assert.AreEqual("gone home", updated);
		}
	}
}
