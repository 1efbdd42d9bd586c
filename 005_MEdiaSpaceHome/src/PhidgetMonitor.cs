using System;
using System.Drawing;
using System.Windows.Forms;

using MeldaRel.Phidgets;

namespace MEdiaSpaceHome {
  /// <summary>
  /// Shows the interface kit's inputs and sensors as they change.
  /// </summary>
  public class PhidgetMonitor : Form {
    private const int COUNT = 8;
    private InterfaceKit kit;
    private ListView lvKit = new ListView();

    public PhidgetMonitor(InterfaceKit kit) {
      this.kit = kit;
      this.lvKit.Dock = DockStyle.Fill;
      this.lvKit.View = View.Details;
      this.lvKit.Columns.Add("Item", 120);
      this.lvKit.Columns.Add("Value", 120);
      this.lvKit.Items.Add("Attached").SubItems.Add(kit.Attached.ToString());
      for (int i = 0; i < COUNT; i++) this.lvKit.Items.Add("Input " + i).SubItems.Add("-");
      for (int i = 0; i < COUNT; i++) this.lvKit.Items.Add("Sensor " + i).SubItems.Add("-");
      this.Controls.Add(this.lvKit);
      this.ClientSize = new Size(260, 400);
      this.Text = "Interface Kit";

      this.kit.InputChange += new BitStateChangeEventHandler(kit_InputChange);
      this.kit.SensorChange += new IndexSensorChangeEventHandler(kit_SensorChange);
    }

    protected override void OnFormClosed(FormClosedEventArgs e) {
      this.kit.InputChange -= new BitStateChangeEventHandler(kit_InputChange);
      this.kit.SensorChange -= new IndexSensorChangeEventHandler(kit_SensorChange);
      base.OnFormClosed(e);
    }

    private void kit_InputChange(object sender, BitStateChangeEventArgs e) {
      ShowValue(1 + e.Index, e.State.ToString());
    }

    private void kit_SensorChange(object sender, IndexSensorChangeEventArgs e) {
      ShowValue(1 + COUNT + e.Index, e.Value.ToString());
    }

    private void ShowValue(int row, string value) {
      this.BeginInvoke(new MethodInvoker(delegate() { this.lvKit.Items[row].SubItems[1].Text = value; }));
    }
  }
}
