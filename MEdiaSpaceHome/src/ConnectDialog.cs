using System.Drawing;
using System.Windows.Forms;

namespace MEdiaSpaceHome {
  /// <summary>
  /// Asks for the office's address, offering the addresses used before (the last one first).
  /// </summary>
  public class ConnectDialog : Form {
    private ComboBox cbAddress = new ComboBox();

    public ConnectDialog() {
      Label label = new Label();
      label.Location = new Point(12, 15);
      label.Size = new Size(90, 20);
      label.Text = "Office address:";
      this.cbAddress.Location = new Point(105, 12);
      this.cbAddress.Size = new Size(183, 21);
      if (Properties.Settings.Default.LastIP != string.Empty)
        this.cbAddress.Items.Add(Properties.Settings.Default.LastIP);
      foreach (string ip in Properties.Settings.Default.IPHistory.Split('|')) {
        if (ip != string.Empty && !this.cbAddress.Items.Contains(ip))
          this.cbAddress.Items.Add(ip);
      }
      this.cbAddress.Text = Properties.Settings.Default.LastIP;

      Button btnOK = new Button();
      btnOK.Location = new Point(132, 45);
      btnOK.Text = "Connect";
      btnOK.DialogResult = DialogResult.OK;
      Button btnCancel = new Button();
      btnCancel.Location = new Point(213, 45);
      btnCancel.Text = "Cancel";
      btnCancel.DialogResult = DialogResult.Cancel;

      this.Controls.AddRange(new Control[] { label, this.cbAddress, btnOK, btnCancel });
      this.AcceptButton = btnOK;
      this.CancelButton = btnCancel;
      this.ClientSize = new Size(300, 80);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Connect to Office";
    }

    public string SelectedIP {
      get { return this.cbAddress.Text.Trim(); }
    }
  }
}
