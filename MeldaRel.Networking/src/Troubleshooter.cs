/*
 * Shows a fixed-size modal dialog reporting a lost connection, built from the dictionary's Url,
 * Status and ConnectionType when Show is called, and disposes the form once the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MeldaRel.Networking {
	/// <summary>
	/// A modal dialog telling that a dictionary lost its connection, with the dictionary's status.
	/// </summary>
	public class Troubleshooter : Form {
		private Troubleshooter(SharedDictionary dictionary) {
			Label message = new Label();
			message.Text = string.Format("The connection to {0} was lost.\n\nStatus: {1}\nConnection type: {2}",
				dictionary.Url, dictionary.Status, dictionary.ConnectionType);
			message.Location = new Point(8, 8);
			message.Size = new Size(304, 64);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Location = new Point(237, 80);
			Controls.AddRange(new Control[] { message, ok });
			AcceptButton = ok;
			// OK is both the accept and the cancel button, so Enter and Escape both close the
			// dialog through it.
			CancelButton = ok;
			ClientSize = new Size(320, 112);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Shared Dictionary Troubleshooter";
		}

		public static void Show(IWin32Window owner, SharedDictionary dictionary, DisconnectedEventArgs e) {
			// The using block disposes the form after ShowDialog returns, because a form shown
			// modally is only hidden when it closes.
			using(Troubleshooter troubleshooter = new Troubleshooter(dictionary))
				troubleshooter.ShowDialog(owner);
		}
	}
}
