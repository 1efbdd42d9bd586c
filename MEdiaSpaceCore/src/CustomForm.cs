using System;
using System.Drawing;
using System.Windows.Forms;

namespace MEdiaSpaceCore
{
    public class CustomForm : Form
    {
        protected delegate void SetControlText(Control control, string text);
        protected delegate void SetPictureBoxImage(PictureBox pbox, Image image);
        protected delegate void SetControlEnbabled(Control control, bool enabled);
        protected delegate void SetControlFocus(Control control);

        // A handler returns false when the window is not to stay minimized or maximized
        public delegate bool FormMinimizedEventHandler(object sender, EventArgs e);
        public delegate bool FormMaximizedEventHandler(object sender, EventArgs e);
        public event FormMinimizedEventHandler FormMinimized;
        public event FormMaximizedEventHandler FormMaximized;

        // A minimized window is put back to normal before its event is raised, as a handler may hide it:
        // set until it is back; kept is set while the new state stays after a handler accepted it
        private bool restoring, kept;

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (!Visible)
                return;

            // Mono under X11 reads a window that the window manager maximized as Normal, so its size tells
            FormWindowState state = WindowState;
            Rectangle area = Screen.FromControl(this).WorkingArea;
            if (state == FormWindowState.Normal && Width >= area.Width && Height >= area.Height)
                state = FormWindowState.Maximized;

            // Raise the event for the new state, and put the window back to normal if refused
            if (state == FormWindowState.Normal && restoring)
            {
                restoring = false;
                kept = FormMinimized(this, e);
                if (kept)
                    WindowState = FormWindowState.Minimized;
            }
            else if (state == FormWindowState.Normal)
                kept = false;
            else if (kept || restoring)
                return;
            else if (state == FormWindowState.Minimized && FormMinimized != null)
            {
                restoring = true;
                WindowState = FormWindowState.Normal;
            }
            else if (state == FormWindowState.Maximized && FormMaximized != null && !(kept = FormMaximized(this, e)))
            {
                WindowState = FormWindowState.Normal;

                // Mono can't un-maximize a window it reads as Normal, but the window manager restores one it withdraws
                if (Visible && Width >= area.Width && Height >= area.Height)
                {
                    Hide();
                    Show();
                }
            }
        }

        protected void DisplayImageInPictureBox(PictureBox pbox, Image image)
        {
            // Marshal to UI thread
            if (pbox.InvokeRequired)
            {
                SetPictureBoxImage d = new SetPictureBoxImage(DisplayImageInPictureBox);
                BeginInvoke(d, new object[] { pbox, image });
                return;
            }

            if (pbox == null || pbox.Height == 0)
                return;

            if (image == null || image.Height == 0)
            {
                // Just clear the picture box, and release the image it showed
                Image shownImage = pbox.Image;
                pbox.Image = null;
                if (shownImage != null)
                    shownImage.Dispose();
                return;
            }

            // Set ratios
            double boxRatio = (double)pbox.Width / (double)pbox.Height;
            double imageRatio = (double)image.Width / (double)image.Height;
            int newWidth, newHeight;

            // Adjust image to fit in new picture box
            if (imageRatio < boxRatio)
            {
                newWidth = (int)(imageRatio * pbox.Height);
                newHeight = pbox.Height;
            }
            else
            {
                newWidth = pbox.Width;
                newHeight = (int)(pbox.Width / imageRatio);
            }

            // Create new image for this graphics pbox
            Image newImage = new Bitmap(newWidth, newHeight);
            Graphics graph = Graphics.FromImage(newImage);

            // Draw new scaled image
            graph.DrawImage(image, new Rectangle(0, 0, newWidth, newHeight), new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
            graph.Dispose();

            // Stick new image to the picture box, and release the one it replaces
            Image oldImage = pbox.Image;
            pbox.Image = newImage;
            if (oldImage != null)
                oldImage.Dispose();
        }

        protected void DisplayTextInControl(Control control, String text)
        {
            // Marshal to UI thread
            if (control.InvokeRequired)
            {
                SetControlText d = new SetControlText(DisplayTextInControl);
                BeginInvoke(d, new object[] { control, text });
                return;
            }

            // Display text message in a control
            control.Text = text;

            // If it's a text control, move to the bottom
            if (control is TextBox && ((TextBox)control).Multiline)
            {
                ((TextBox)control).Select(control.Text.Length, 0);
                ((TextBox)control).ScrollToCaret();
            }
        }

        protected void EnableControl(Control control, bool enabled)
        {
            // Marshal to UI thread
            if (control.InvokeRequired)
            {
                SetControlEnbabled d = new SetControlEnbabled(EnableControl);
                BeginInvoke(d, new object[] { control, enabled });
                return;
            }
            control.Enabled = enabled;
        }

        protected void FocusOnControl(Control control)
        {
            // Marshal to UI thread
            if (control.InvokeRequired)
            {
                SetControlFocus d = new SetControlFocus(FocusOnControl);
                BeginInvoke(d, new object[] { control });
                return;
            }
            control.Focus();
        }
    }
}
