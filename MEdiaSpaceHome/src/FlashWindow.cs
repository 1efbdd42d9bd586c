using System.Drawing;
using System.Windows.Forms;

namespace MEdiaSpaceHome {
  /// <summary>
  /// Draws the user's eye to a window by blinking its background, in managed code.
  /// </summary>
  public static class FlashWindow {
    public static void Flash(Form form, uint count) {
      Color color = form.BackColor;
      uint ticks = 0;
      Timer timer = new Timer();
      timer.Interval = 300;
      timer.Tick += delegate(object sender, System.EventArgs e) {
        ticks++;
        form.BackColor = (ticks % 2 == 1 && ticks < count * 2) ? SystemColors.Highlight : color;
        if (ticks >= count * 2) {
          timer.Dispose();
        }
      };
      timer.Start();
    }
  }
}
