/*
 * Asks for a URL in a modal dialog: Show builds the prompt around the current value, runs it, and
 * writes the edited text back through the ref parameter only when the dialog ends with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MeldaRel.Networking {
	/// <summary>
	/// A small modal dialog that asks for a shared dictionary's URL.
	/// </summary>
	public class UrlPrompt : Form {
		/// <summary>
		/// A field rather than a constructor local, so Show can read the edited text after the
		/// dialog closes.
		/// </summary>
		private readonly TextBox urlTextBox = new TextBox();

		private UrlPrompt(string url) {
			Label label = new Label();
			label.Text = "URL:";
			label.AutoSize = true;
			label.Location = new Point(8, 11);
			urlTextBox.Text = url;
			urlTextBox.Location = new Point(48, 8);
			urlTextBox.Size = new Size(264, 20);
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Location = new Point(156, 40);
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Location = new Point(237, 40);
			Controls.AddRange(new Control[] { label, urlTextBox, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
			ClientSize = new Size(320, 72);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Shared Dictionary URL";
		}

		/// <summary>Shows the URL for editing; OK hands back the edited URL, Cancel leaves it.</summary>
		public static DialogResult Show(ref string url) {
			// The text box is read inside the using block, before the form is disposed.
			using(UrlPrompt prompt = new UrlPrompt(url)) {
				DialogResult result = prompt.ShowDialog();
				// Any other result, such as Cancel, Escape or the close box, leaves url unchanged.
				if(result == DialogResult.OK)
					url = prompt.urlTextBox.Text;
				return result;
			}
		}
	}
}
