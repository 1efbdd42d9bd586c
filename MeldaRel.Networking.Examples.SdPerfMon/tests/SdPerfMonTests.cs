/*
 * Runs two Form1 instances on one URL in the same process, answering each URL prompt by timer, and
 * checks that the sending one's incoming count leaves zero within ten seconds.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace MeldaRel.Networking.Examples.SdPerfMon {
	[TestFixture]
	public class SdPerfMonTests {
		/// <summary>Answers the next URL prompt with the URL, as a user would.</summary>
		private static void AnswerPrompt(string url) {
			// This timer ticks on the UI thread, so it fires only while messages are pumped, as by
			// a modal dialog or the DoEvents loop below.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate {
				foreach(Form form in Application.OpenForms)
					if(form is UrlPrompt) {
						timer.Stop();
						foreach(Control control in form.Controls)
							if(control is TextBox)
								control.Text = url;
						((Button)form.AcceptButton).PerformClick();
						return;
					}
			};
			timer.Start();
		}

		[Test]
		public void TheSendingInstanceCountsPacketsThatTheServingOneRelays() {
			Form1 serving = new Form1(), sending = new Form1();
			try {
				AnswerPrompt("tcp://localhost:9023");
				serving.Show();
				((TrackBar)sending.Controls.Find("intervalTrackBar", true)[0]).Value = 100;
				AnswerPrompt("tcp://localhost:9023");
				sending.Show();
				ListView incoming = (ListView)sending.Controls.Find("incomingListView", true)[0];
				Stopwatch watch = Stopwatch.StartNew();
				// DoEvents lets timer ticks and posted notifications run; after ten seconds the
				// loop stops and the assertion reports the failure.
				while(incoming.Items[0].SubItems[1].Text == "0" && watch.Elapsed < TimeSpan.FromSeconds(10)) {
					Application.DoEvents();
					Thread.Sleep(10);
				}
				Assert.AreNotEqual("0", incoming.Items[0].SubItems[1].Text, "incoming packets");
			} finally {
				sending.Close();
				serving.Close();
			}
		}
	}
}
