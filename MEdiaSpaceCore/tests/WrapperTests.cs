using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using GT.Net;
using NUnit.Framework;

namespace MEdiaSpaceCore
{
    [TestFixture]
    public class WrapperTests
    {
        [Test]
        public void VideoGoesBothWaysOverTcpUntilOneEndCloses()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            TcpClient near = new TcpClient();
            near.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            TcpClient far = listener.AcceptTcpClient();
            listener.Stop();

            Variables.maxFPS = 15;
            VideoWrapper office = new VideoWrapper(), home = new VideoWrapper();
            Image atOffice = null, atHome = null;
            ManualResetEvent officeGot = new ManualResetEvent(false), homeGot = new ManualResetEvent(false), closed = new ManualResetEvent(false);
            office.ImageReceived += delegate(Image image) { atOffice = image; officeGot.Set(); };
            home.ImageReceived += delegate(Image image) { atHome = image; homeGot.Set(); };
            office.ClientClosed += delegate() { closed.Set(); };
            office.SetClient(far);
            home.SetClient(near);
            office.Start();
            home.Start();
            try
            {
                Assert.IsTrue(officeGot.WaitOne(5000) && homeGot.WaitOne(5000));
                Assert.AreEqual(new Size(320, 240), atOffice.Size);
                Assert.AreEqual(new Size(320, 240), atHome.Size);
                home.SetClient(null);
                Assert.IsTrue(closed.WaitOne(5000));
            }
            finally
            {
                office.Stop();
                home.Stop();
                office.SetClient(null);
            }
        }

        [Test]
        public void RawFramesKeepTheirPixels()
        {
            Bitmap sent = new Bitmap(5, 3);
            sent.SetPixel(4, 2, Color.FromArgb(10, 200, 30));
            Image got = null;
            VideoWrapper video = new VideoWrapper();
            video.ImageReceived += delegate(Image image) { got = image; };
            video.HandleIncomingMessage(new VideoFrame(sent, Constants.VIDEO_PROTOCOLS.RAW, 0, 7));
            Assert.AreEqual(Color.FromArgb(10, 200, 30), ((Bitmap)got).GetPixel(4, 2));
        }

        [Test]
        public void TheSitesMessagesPassTheMarshallerAndNoOtherType()
        {
            IMarshaller marshaller = new MEdiaSpaceClientConfiguration().CreateMarshaller();
            object[] sent = { new SessionMessage(3, SessionAction.Left), new ValuePacket("officecapturesize", new Size(160, 120)),
                new ValuePacket("file.txt", new object[] { 3, "data", 0L, new byte[] { 1, 2 }, 2L }), new VideoFrame(new Bitmap(4, 3), Constants.VIDEO_PROTOCOLS.JPEG, 50, 3) };
            foreach (object message in sent)
                Assert.AreEqual(message.GetType(), marshaller.Unmarshal(marshaller.Marshal(message)).GetType());
            Assert.AreEqual(new Size(160, 120), ((ValuePacket)marshaller.Unmarshal(marshaller.Marshal(sent[1]))).value);
            Assert.AreEqual(new byte[] { 1, 2 }, ((object[])((ValuePacket)marshaller.Unmarshal(marshaller.Marshal(sent[2]))).value)[3]);
            Assert.Throws<SerializationException>(delegate { marshaller.Unmarshal(marshaller.Marshal(new ValuePacket("list", new List<string>()))); });
        }

        private class FrameForm : CustomForm
        {
            public readonly PictureBox box = new PictureBox();

            public void ShowFrame(Image frame)
            {
                DisplayImageInPictureBox(box, frame);
            }
        }

        [Test]
        public void AFrameShownReleasesThePictureItReplaces()
        {
            using (FrameForm form = new FrameForm())
            {
                form.box.Size = new Size(40, 30);
                form.ShowFrame(new Bitmap(8, 6));
                Image first = form.box.Image;
                form.ShowFrame(new Bitmap(8, 6));
                Assert.Throws<ArgumentException>(delegate { Console.Write(first.Width); });
                Image second = form.box.Image;
                form.ShowFrame(null);
                Assert.Throws<ArgumentException>(delegate { Console.Write(second.Width); });
            }
        }

        [Test]
        public void CallConnectsAndHangsUp()
        {
            AudioWrapper audio = new AudioWrapper("office");
            List<string> events = new List<string>();
            audio.CallConnected += delegate(bool talking) { events.Add("connected " + talking); };
            audio.AudioStatusChanged += delegate(bool talking) { events.Add("status " + talking); };

            audio.StartCall();
            Assert.AreEqual(new string[] { "connected True", "status True" }, events.ToArray());
            Assert.IsTrue(audio.IsTalking());

            events.Clear();
            audio.StopCall();
            Assert.AreEqual(new string[] { "connected False", "status False" }, events.ToArray());
            Assert.IsFalse(audio.IsTalking());
        }
    }
}
