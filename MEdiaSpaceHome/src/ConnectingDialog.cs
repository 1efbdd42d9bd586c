using System.Drawing;
using System.Windows.Forms;

namespace MEdiaSpaceHome {
  /// <summary>
  /// A small window shown while a connection to the office is being made.
  /// </summary>
  public class ConnectingDialog : Form {
    public ConnectingDialog() {
      Label label = new Label();
      label.Dock = DockStyle.Fill;
      label.TextAlign = ContentAlignment.MiddleCenter;
      label.Text = "Connecting...";
      this.Controls.Add(label);
      this.ClientSize = new Size(200, 60);
      this.ControlBox = false;
      this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "MEdiaSpace";
    }
  }
}
