/*
 * Wraps one FileTransfer in a small fixed dialog. Transfer must be set before the form loads,
 * because OnLoad reads the file name and, when sending, offers the file at once. A receiving
 * dialog shows Accept and Decline and waits: Accept opens the local file and answers the sender,
 * and Decline cancels the transfer and closes the dialog. Progress events move the bar, and Ended
 * closes the form after showing any message; closing by any route disposes the transfer, which
 * unhooks it from the connection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MEdiaSpaceHome {
  /// <summary>
  /// Shows a file transfer's progress and closes when it ends; a receiving one first asks whether
  /// to accept the file.
  /// </summary>
  public class FileTransferDialog : Form {
    private bool receiving;
    private FileTransfer transfer = null;
    private Label lblFile = new Label();
    private ProgressBar pbProgress = new ProgressBar();
    private Button btnAccept = new Button();
    private Button btnDecline = new Button();

    public FileTransferDialog(bool receiving) {
      this.receiving = receiving;
      this.lblFile.Location = new Point(12, 12);
      this.lblFile.Size = new Size(296, 20);
      this.pbProgress.Location = new Point(12, 36);
      this.pbProgress.Size = new Size(296, 20);
      this.btnAccept.Location = new Point(152, 66);
      this.btnAccept.Text = "Accept";
      this.btnAccept.Visible = receiving;
      this.btnAccept.Click += new EventHandler(btnAccept_Click);
      this.btnDecline.Location = new Point(233, 66);
      this.btnDecline.Text = "Decline";
      this.btnDecline.Visible = receiving;
      this.btnDecline.Click += new EventHandler(btnDecline_Click);
      this.Controls.AddRange(new Control[] { this.lblFile, this.pbProgress, this.btnAccept, this.btnDecline });
      this.ClientSize = new Size(320, 100);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = receiving ? "Receive File" : "Send File";
    }

    /// <summary>
    /// Set this once, before the form is shown: each set adds handlers to the given transfer, and
    /// none are removed.
    /// </summary>
    public FileTransfer Transfer {
      get { return this.transfer; }
      set {
        this.transfer = value;
        this.transfer.Progress += new TransferProgressHandler(transfer_Progress);
        this.transfer.Ended += new TransferEndedHandler(transfer_Ended);
      }
    }

    protected override void OnLoad(EventArgs e) {
      base.OnLoad(e);
      if (this.receiving) {
        this.lblFile.Text = "The other home sends " + this.transfer.FileName + ". Accept it?";
      } else {
        this.lblFile.Text = "Offering " + this.transfer.FileName + "...";
        this.transfer.Offer();
      }
    }

    /// <summary>
    /// This also runs after Ended, when End has already disposed the transfer; the second Dispose
    /// finds the stream null, and removing a handler that is not attached does nothing.
    /// </summary>
    protected override void OnFormClosed(FormClosedEventArgs e) {
      this.transfer.Dispose();
      base.OnFormClosed(e);
    }

    /// <summary>
    /// Both buttons are disabled so the local file cannot be created twice; from here the bar fills
    /// from the sender's data packets.
    /// </summary>
    private void btnAccept_Click(object sender, EventArgs e) {
      this.btnAccept.Enabled = false;
      this.btnDecline.Enabled = false;
      this.lblFile.Text = "Receiving " + this.transfer.FileName + "...";
      this.transfer.Accept();
    }

    private void btnDecline_Click(object sender, EventArgs e) {
      this.transfer.Decline();
      this.Close();
    }

    private void transfer_Progress(long done, long length) {
      // done and length are byte counts, so 65536 of 131072 gives 50; an empty file shows 100
      // rather than dividing by zero.
      this.pbProgress.Value = length == 0 ? 100 : (int)(done * 100 / length);
    }

    /// <summary>
    /// A null message means the transfer ended normally; any text comes from a cancel, such as the
    /// other home declining.
    /// </summary>
    private void transfer_Ended(string message) {
      if (message != null) MessageBox.Show(this, message, "File Transfer", MessageBoxButtons.OK, MessageBoxIcon.Information);
      this.Close();
    }
  }
}
