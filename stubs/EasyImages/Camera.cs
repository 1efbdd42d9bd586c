// Stand-in for the EasyImages webcam library, which no package registry serves: a plain camera
// holding only the members MEdia Space calls. No device is read; it delivers frames of the asked
// size at the asked rate, each one drawn afresh (its number, the time and a moving bar), so that
// two frames differ.
using System;
using System.Drawing;
using System.Threading;

namespace EasyImages
{
    public delegate void ImageCapturedHandler(Bitmap image);

    public class Camera
    {
        private readonly Size size;
        private readonly double rate;
        private Timer timer;
        private int count;

        /// <summary>Raised on a timer thread with a new bitmap for every frame.</summary>
        public event ImageCapturedHandler ImageCaptured;

        public Camera(Size size, double rate)
        {
            this.size = size;
            this.rate = rate;
        }

        public void Start()
        {
            if (timer == null)
                timer = new Timer(Capture, null, 0, (int)Math.Max(1, 1000 / rate));
        }

        /// <summary>A frame being delivered is delivered before Stop returns, and none after it.</summary>
        public void Stop()
        {
            lock (this)
            {
                if (timer != null)
                    timer.Dispose();
                timer = null;
            }
        }

        private void Capture(object state)
        {
            int frame = Interlocked.Increment(ref count);
            Bitmap image = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.FromArgb(40, 60 + frame % 64, 90));
                int x = frame * 8 % Math.Max(1, size.Width);
                g.FillRectangle(Brushes.Orange, x, 0, Math.Max(2, size.Width / 16), size.Height);
                g.DrawString(frame + "  " + DateTime.Now.ToString("HH:mm:ss.f"), SystemFonts.DefaultFont, Brushes.White, 4, 4);
            }
            lock (this)
            {
                ImageCapturedHandler handler = ImageCaptured;
                if (timer != null && handler != null)
                    handler(image);
            }
        }
    }
}
