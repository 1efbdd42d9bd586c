/*
 * Lists the kit's attached state and its eight inputs, sensors and outputs in one ListView with a
 * fixed row order: row 0 is Attached, rows 1–8 are inputs, 9–16 sensors and 17–24 outputs. Input
 * and sensor events update their rows, while a timer polls the outputs every 250 ms. The handlers
 * are removed and the timer is stopped when the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using MeldaRel.Phidgets;

namespace MEdiaSpaceHome {
  /// <summary>
  /// Shows the interface kit's inputs, sensors and outputs as they change.
  /// </summary>
  public class PhidgetMonitor : Form {
    /// <summary>
    /// This is the number of rows in each group, and every row offset below is derived from it.
    /// </summary>
    private const int COUNT = 8;
    private InterfaceKit kit;
    private ListView lvKit = new ListView();
    private Timer tmrOutputs = new Timer();

    public PhidgetMonitor(InterfaceKit kit) {
      this.kit = kit;
      this.lvKit.Dock = DockStyle.Fill;
      this.lvKit.View = View.Details;
      this.lvKit.Columns.Add("Item", 120);
      this.lvKit.Columns.Add("Value", 120);
      this.lvKit.Items.Add("Attached").SubItems.Add(kit.Attached.ToString());
      for (int i = 0; i < COUNT; i++) this.lvKit.Items.Add("Input " + i).SubItems.Add("-");
      for (int i = 0; i < COUNT; i++) this.lvKit.Items.Add("Sensor " + i).SubItems.Add("-");
      for (int i = 0; i < COUNT; i++) this.lvKit.Items.Add("Output " + i).SubItems.Add("-");
      this.Controls.Add(this.lvKit);
      this.ClientSize = new Size(260, 400);
      this.Text = "Interface Kit";

      this.kit.InputChange += new BitStateChangeEventHandler(kit_InputChange);
      this.kit.SensorChange += new IndexSensorChangeEventHandler(kit_SensorChange);

      // outputs raise no event: read them a few times a second
      this.tmrOutputs.Interval = 250;
      this.tmrOutputs.Tick += new EventHandler(tmrOutputs_Tick);
      this.tmrOutputs.Start();
    }

    private void tmrOutputs_Tick(object sender, EventArgs e) {
      // Output i sits at row 1 + 2*COUNT + i, so output 3 is at row 20.
      for (int i = 0; i < COUNT; i++) this.lvKit.Items[1 + 2 * COUNT + i].SubItems[1].Text = this.kit.Outputs[i].State.ToString();
    }

    /// <summary>
    /// The kit is passed in rather than owned, so only this form's handlers and timer are released
    /// here.
    /// </summary>
    protected override void OnFormClosed(FormClosedEventArgs e) {
      this.kit.InputChange -= new BitStateChangeEventHandler(kit_InputChange);
      this.kit.SensorChange -= new IndexSensorChangeEventHandler(kit_SensorChange);
      this.tmrOutputs.Stop();
      base.OnFormClosed(e);
    }

    private void kit_InputChange(object sender, BitStateChangeEventArgs e) {
      ShowValue(1 + e.Index, e.State.ToString());
    }

    private void kit_SensorChange(object sender, IndexSensorChangeEventArgs e) {
      // Sensor rows start after the Attached row and eight inputs, so sensor 2 lands on row 11.
      ShowValue(1 + COUNT + e.Index, e.Value.ToString());
    }

    private void ShowValue(int row, string value) {
      // BeginInvoke queues the write on the window's thread, so the kit's events need not run
      // there; each call captures its own row and value.
      this.BeginInvoke(new MethodInvoker(delegate() { this.lvKit.Items[row].SubItems[1].Text = value; }));
    }
  }
}
