using System;
using System.Drawing;
using System.Threading;

using EasyImages;
using MEdiaSpaceCore;

namespace MEdiaSpaceHome {
  /// <summary>
  /// Captures the home's camera and, while transmitting and connected, sends frames to the office
  /// as Core's VideoFrame at the transmit rate, with the privacy blinds drawn over them (or the
  /// away picture in their place). Frames of the office come out of RemoteFrameReceived. Every
  /// event is raised on the thread that made the manager (the window's).
  /// </summary>
  public class VideoManager {
    public enum Protocol { RAW, JPEG };

    public event FrameReceivedHandler LocalFrameReceived;
    public event FrameReceivedHandler FrameTransmitted;
    public event FrameReceivedHandler RemoteFrameReceived;

    private HomeConnection conn;
    private SynchronizationContext context;
    private Camera camera = null;
    private Size size;
    private double captureRate;
    private double transmitRate;
    private bool fast = false;    // the window sets the fast rate during a call (and while disconnected)
    private int compression;
    private Protocol protocol = Protocol.JPEG;
    private bool transmitting = false;
    private DateTime lastSent = DateTime.MinValue;
    private int privacyBlinds = 0;

    public bool IsAway = false;
    public Image AwayOverlay;

    public VideoManager(HomeConnection conn, Size size, double rate, int compression) {
      this.conn = conn;
      this.context = SynchronizationContext.Current ?? new SynchronizationContext();
      this.size = size;
      this.captureRate = rate;
      this.transmitRate = rate;
      this.compression = compression;
      this.AwayOverlay = new Bitmap(size.Width, size.Height);   // blank until an away picture is chosen
      this.conn.VideoMessageReceived += new VideoMessageHandler(conn_VideoMessageReceived);
      this.conn.HomeVideoConfigurationChanged += new Variables.VideoConfigurationChangeHandler(conn_HomeVideoConfigurationChanged);
    }

    /// <summary>
    /// The share (0-100) of the sent picture that the blinds hide, from the top.
    /// </summary>
    public int PrivacyBlinds {
      get { return this.privacyBlinds; }
      set { this.privacyBlinds = Math.Max(0, Math.Min(100, value)); }
    }

    public void StartVideo() {
      if (this.camera != null) this.camera.Stop();
      this.camera = new Camera(this.size, this.captureRate);
      this.camera.ImageCaptured += new ImageCapturedHandler(camera_ImageCaptured);
      this.camera.Start();
    }

    public void SetFrameSize(Size size) {
      this.size = size;
      if (this.camera != null) StartVideo();
    }

    public void SetCaptureRate(double rate) {
      this.captureRate = rate;
      if (this.camera != null) StartVideo();
    }

    public void SetTransmitRate(double rate) {
      this.transmitRate = rate;
      this.fast = (rate != Properties.Settings.Default.HomeFrameRateSlow);
    }

    public void SetProtocol(Protocol protocol) {
      this.protocol = protocol;
    }

    public void SetCompression(int compression) {
      this.compression = compression;
    }

    public void StartTransmitting() {
      this.transmitting = true;
    }

    public void StopTransmitting() {
      this.transmitting = false;
    }

    private void camera_ImageCaptured(Bitmap image) {
      this.context.Post(delegate(object state) { FrameCaptured(image); }, null);
    }

    private void FrameCaptured(Bitmap image) {
      if (this.transmitting && this.conn.IsConnected && this.transmitRate > 0
          && (DateTime.Now - this.lastSent).TotalSeconds >= 1.0 / this.transmitRate) {
        this.lastSent = DateTime.Now;
        Bitmap frame = new Bitmap(this.IsAway && this.AwayOverlay != null ? this.AwayOverlay : image, image.Size);
        if (this.privacyBlinds > 0) {
          using (Graphics g = Graphics.FromImage(frame)) {
            g.FillRectangle(Brushes.Gray, 0, 0, frame.Width, frame.Height * this.privacyBlinds / 100);
          }
        }
        this.conn.SendVideo(new VideoFrame(frame, (Constants.VIDEO_PROTOCOLS)this.protocol, this.compression, this.conn.Identity));
        if (FrameTransmitted != null) FrameTransmitted(this, frame);
      }
      if (LocalFrameReceived != null) LocalFrameReceived(this, image);
    }

    private void conn_HomeVideoConfigurationChanged(Constants.VIDEO_PROTOCOLS protocol, int compression, double frameRateSlow, double frameRateFast) {
      this.transmitRate = this.fast ? frameRateFast : frameRateSlow;
    }

    private void conn_VideoMessageReceived(object message) {
      VideoFrame frame = message as VideoFrame;
      if (frame == null || frame.sender == this.conn.Identity) return;   // the repeater returns our own frames
      if (RemoteFrameReceived != null) RemoteFrameReceived(this, (Bitmap)frame.ToImage());
    }
  }
}
