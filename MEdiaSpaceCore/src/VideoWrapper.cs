using System;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using EasyImages;

namespace MEdiaSpaceCore
{
    /// <summary>
    /// Captures from the webcam, shows each captured frame through ImageSent and sends frames to
    /// the other site, either as VideoFrame objects on a GT object stream (SetStream, paced by
    /// SetFramerate) or as length-prefixed JPEG files on a TCP stream (SetClient, paced by
    /// Variables.maxFPS). Frames from the other site come out of ImageReceived.
    /// </summary>
    public class VideoWrapper
    {
        private Camera _camera;
        private Constants.VIDEO_PROTOCOLS _protocol;
        private double _frameRate;
        private int _compression;
        private DateTime _lastSent = DateTime.MinValue;
        private GT.Net.IObjectStream _stream;
        private int _identity = -1;
        private TcpClient _client;
        private readonly object _sendLock = new object();

        public event LocalImageSentHandler ImageSent;
        public event RemoteImageSentHandler ImageReceived;
        public event ClientClosedHandler ClientClosed;

        public VideoWrapper()
            : this(Constants.VIDEO_PROTOCOLS.JPEG, Constants.MAX_FRAMERATE, 50, new Size(320, 240), Constants.MAX_FRAMERATE, null)
        {
        }

        /// <summary>
        /// Captures at the home's or the office's capture size and rate, as the settings hold them.
        /// </summary>
        public VideoWrapper(Constants.VIDEO_PROTOCOLS protocol, double frameRate, int compression, bool home, LocalImageSentHandler localImageSent)
            : this(protocol, frameRate, compression,
                home ? Properties.Settings.Default.homecapturesize : Properties.Settings.Default.officecapturesize,
                home ? Properties.Settings.Default.homecapturerate : Properties.Settings.Default.officecapturerate, localImageSent)
        {
        }

        private VideoWrapper(Constants.VIDEO_PROTOCOLS protocol, double frameRate, int compression, Size captureSize, double captureRate, LocalImageSentHandler localImageSent)
        {
            _protocol = protocol;
            _frameRate = frameRate;
            _compression = compression;
            _camera = new Camera(captureSize, captureRate);
            _camera.ImageCaptured += new ImageCapturedHandler(_camera_ImageCaptured);
            if (localImageSent != null)
                ImageSent += localImageSent;
        }

        public void Start()
        {
            _camera.Start();
        }

        public void Stop()
        {
            _camera.Stop();
        }

        public void SetFramerate(double frameRate)
        {
            _frameRate = frameRate;
        }

        public void SetVideoProtocol(Constants.VIDEO_PROTOCOLS protocol)
        {
            _protocol = protocol;
        }

        public void SetJPEGCompression(int compression)
        {
            _compression = compression;
        }

        public void SetStream(GT.Net.IObjectStream stream)
        {
            _stream = stream;
            if (stream != null)
                _identity = stream.UniqueIdentity;
        }

        public void HandleIncomingMessage(object message)
        {
            // The office's repeater hands our own frames back too
            VideoFrame frame = message as VideoFrame;
            if (frame == null || frame.sender == _identity)
                return;
            if (ImageReceived != null)
                ImageReceived(frame.ToImage());
        }

        /// <summary>
        /// Sends frames to the TCP client from now on, closing the previous one. Null only closes.
        /// </summary>
        public void SetClient(TcpClient client)
        {
            TcpClient previous = _client;
            _client = client;
            if (previous != null)
                previous.Close();
            if (client != null)
            {
                Thread th = new Thread(delegate() { Receive(client); });
                th.IsBackground = true;
                th.Start();
            }
        }

        private void Receive(TcpClient client)
        {
            try
            {
                Stream stream = client.GetStream();
                while (true)
                {
                    byte[] jpeg = new byte[BitConverter.ToInt32(ReadFully(stream, Constants.HEADER_FIELD_LENGTH), 0)];
                    jpeg = ReadFully(stream, jpeg.Length);
                    if (ImageReceived != null)
                        ImageReceived(VideoFrame.DecodeJPEG(jpeg));
                }
            }
            catch (Exception)
            {
                // The other end went, or we closed this client ourselves
            }
            if (Interlocked.CompareExchange(ref _client, null, client) == client)
            {
                client.Close();
                if (ClientClosed != null)
                    ClientClosed();
            }
        }

        private static byte[] ReadFully(Stream stream, int length)
        {
            byte[] buffer = new byte[length];
            for (int read = 0, n; read < length; read += n)
                if ((n = stream.Read(buffer, read, length - read)) == 0)
                    throw new EndOfStreamException();
            return buffer;
        }

        private void _camera_ImageCaptured(Bitmap image)
        {
            TcpClient client = _client;
            GT.Net.IObjectStream stream = _stream;
            double rate = client != null ? Variables.maxFPS : _frameRate;
            lock (_sendLock)
            {
                if ((client != null || stream != null) && rate > 0 && (DateTime.Now - _lastSent).TotalSeconds >= 1.0 / rate)
                {
                    _lastSent = DateTime.Now;
                    try
                    {
                        if (client != null)
                        {
                            byte[] jpeg = VideoFrame.EncodeJPEG(image, _compression);
                            byte[] header = BitConverter.GetBytes(jpeg.Length);
                            Stream network = client.GetStream();
                            network.Write(header, 0, Constants.HEADER_FIELD_LENGTH);
                            network.Write(jpeg, 0, jpeg.Length);
                        }
                        else
                            stream.Send(new VideoFrame(image, _protocol, _compression, _identity));
                    }
                    catch (Exception)
                    {
                        // A lost TCP client is reported by its receiving thread
                    }
                }
            }

            // The handler may keep or change the image, so it gets it after sending
            if (ImageSent != null)
                ImageSent(image);
        }

        public delegate void LocalImageSentHandler(Image image);
        public delegate void RemoteImageSentHandler(Image image);
        public delegate void ClientClosedHandler();
    }
}
