/*
 * Drives the home program's forms through one session, with the fixture acting as the office. It
 * serves a SharedDictionary at the URL the home is given, publishes 8001 there as the office video
 * port, and accepts the home's video connection on that port with its own VideoWrapper. Private
 * form fields and FormController's private statics are read by reflection, and every wait pumps
 * the message loop so timers and queued UI work run. Each test relies on state the earlier letters
 * left: B connects, the middle tests use that link, and H closes the forms.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

using MeldaRel.Networking;
using MEdiaSpaceCore;

namespace MEdiaSpaceMelreren
{
    // One home session in order, with a serving dictionary and a video listener on 8001 as the office
    [TestFixture]
    public class MelrerenTests
    {
        private SharedDictionary office;
        private TcpListener listener;
        private VideoWrapper officeVideo;
        private int officeFrames;
        private Form medium;

        /// <summary>
        /// Reads a private instance field of the owner's own type by name; GetField returns null
        /// for a wrong name, so a misspelt field ends in a NullReferenceException.
        /// </summary>
        private static T Get<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static T Controller<T>(string name)
        {
            return (T)typeof(FormController).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        /// <summary>
        /// Polls up to 200 times with 50 ms sleeps, about ten seconds, calling DoEvents each round
        /// so timer ticks and work posted to the UI thread can run; the final check is asserted, so
        /// a timeout fails the test.
        /// </summary>
        private static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.IsTrue(done());
        }

        // Clicks connect, answers the URL prompt and takes the video connection as the office
        private void Connect()
        {
            // A WinForms timer ticks only while messages are pumped, so it fires inside the modal
            // prompt's own loop or inside WaitFor; it starts before the click because a modally
            // shown prompt keeps PerformClick from returning until it closes.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Tick += delegate
            {
                foreach (Form prompt in Application.OpenForms)
                    if (prompt.Modal)
                    {
                        timer.Stop();
                        foreach (Control c in prompt.Controls)
                            if (c is TextBox)
                                c.Text = "tcp://localhost:MEdiaSpace";
                        ((Button)prompt.AcceptButton).PerformClick();
                        return;
                    }
            };
            timer.Start();
            Get<Button>(medium, "connectButton").PerformClick();
            // Pending turns true once the home opens its video connection to 8001, so the accept
            // below does not block.
            WaitFor(delegate { return listener.Pending(); });
            officeVideo = new VideoWrapper();
            officeVideo.ImageReceived += delegate { officeFrames++; };
            officeVideo.SetClient(listener.AcceptTcpClient());
            officeVideo.Start();
        }

        [TestFixtureSetUp]
        public void Start()
        {
            // The port is published and the listener started before the form exists, so both are
            // in place when connect is pressed.
            Assembly program = typeof(FormController).Assembly;
            office = new SharedDictionary();
            office.Url = "tcp://localhost:MEdiaSpace";
            office.Open(true);
            office["/obremex/port"] = 8001;
            listener = new TcpListener(IPAddress.Loopback, 8001);
            listener.Start();
            medium = (Form)Activator.CreateInstance(program.GetType("MEdiaSpaceMelreren.MediumForm"));
            medium.Show();
        }

        [TestFixtureTearDown]
        public void Stop()
        {
            officeVideo.SetClient(null);
            listener.Stop();
            office.Close();
        }

        [Test]
        public void A_StartsOnTheMediumForm()
        {
            Assert.AreSame(medium, FormController.ActiveForm());
        }

        [Test]
        public void B_ConnectPublishesTheHandleAndVideoGoesBothWays()
        {
            Connect();
            WaitFor(delegate { return office.Contains("/melreren/skypehandle") && Get<Button>(medium, "phoneButton").Enabled; });
            WaitFor(delegate { return officeFrames > 0 && Get<PictureBox>(medium, "incomingPictureBox").Image != null; });
        }

        [Test]
        public void C_CallRaisesTheFrameRateAndHangUpLowersIt()
        {
            Button phone = Get<Button>(medium, "phoneButton");
            // The office publishes its handle, and the click waits until the controller's own
            // dictionary holds it, so the call starts with the handle present.
            office["/obremex/skypehandle"] = "office";
            WaitFor(delegate { return Controller<SharedDictionary>("_sd").Contains("/obremex/skypehandle"); });
            phone.PerformClick();
            // A running call lifts the frame rate limit to 15; hanging up sets it back to one
            // frame every three seconds.
            WaitFor(delegate { return Variables.maxFPS == 15 && Controller<AudioWrapper>("_audioWrapper").IsTalking() && phone.Enabled; });
            phone.PerformClick();
            WaitFor(delegate { return Variables.maxFPS == 1.0 / 3.0; });
        }

        [Test]
        public void D_DoorButtonOpensTheDoorForASecond()
        {
            Button door = Get<Button>(medium, "doorButton");
            // Console output is captured so the assert can require exactly one on line followed by
            // exactly one off line.
            WaitFor(delegate { return door.Enabled; });
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            door.PerformClick();
            WaitFor(delegate { return door.Enabled && output.ToString().Contains("False"); });
            Assert.AreEqual("InterfaceKit output 0 = True" + Environment.NewLine + "InterfaceKit output 0 = False" + Environment.NewLine, output.ToString());
        }

        [Test]
        public void E_EnterOnTheLargeFormAddsTheMessageToTheLog()
        {
            Form large = Controller<Form>("_largeForm");
            TextBox input = Get<TextBox>(large, "chatInputBox");
            input.Text = "hi";
            // OnKeyUp is protected, so it is invoked by reflection to raise KeyUp for Enter
            // without a real keystroke.
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(input, new object[] { new KeyEventArgs(Keys.Enter) });
            Assert.AreEqual("Message: : hi" + Environment.NewLine, Get<TextBox>(large, "chatOutputBox").Text);
        }

        // Raises the event as the form's resize does (without a window manager windows stay normal)
        private static void Switch(Form from, string name, Form to)
        {
            // A field-like event keeps its delegate in a private field of the same name, read here
            // from CustomForm and invoked directly; the handler must return false, and afterwards
            // only the target form is visible and active.
            Delegate handler = (Delegate)typeof(CustomForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(from);
            Assert.IsFalse((bool)handler.DynamicInvoke(from, EventArgs.Empty));
            Assert.IsTrue(FormController.ActiveForm() == to && to.Visible && !from.Visible);
        }

        [Test]
        public void F_MinimizeAndMaximizeSwitchTheForms()
        {
            Form small = Controller<Form>("_smallForm"), large = Controller<Form>("_largeForm");
            Switch(medium, "FormMinimized", small);
            WaitFor(delegate { return Get<PictureBox>(small, "incomingPictureBox").Image != null; });
            Switch(small, "FormMaximized", medium);
            Switch(medium, "FormMaximized", large);
            Switch(large, "FormMinimized", medium);
        }

        [Test]
        public void G_DisconnectResetsAndConnectWorksAgain()
        {
            // Clicking connect while connected disconnects: the office sees its video client close
            // and both buttons turn off; Connect then takes a new link on the same listener.
            bool closed = false;
            officeVideo.ClientClosed += delegate { closed = true; };
            Get<Button>(medium, "connectButton").PerformClick();
            WaitFor(delegate { return closed && !Get<Button>(medium, "phoneButton").Enabled && !Get<Button>(medium, "toolsButton").Enabled; });
            Connect();
            WaitFor(delegate { return Get<Button>(medium, "toolsButton").Enabled; });
        }

        [Test]
        public void H_ClosingTheFormShutsTheControllerDownAndStopsTheVideo()
        {
            // counted ahead of the forms' own handler, which fails once the forms are gone
            int frames = 0;
            FieldInfo sent = typeof(VideoWrapper).GetField("ImageSent", BindingFlags.NonPublic | BindingFlags.Instance);
            VideoWrapper video = Controller<VideoWrapper>("_videoWrapper");
            // Delegate.Combine puts the counter before the existing handlers; one counted frame
            // shows sending has begun before the close.
            sent.SetValue(video, Delegate.Combine(new VideoWrapper.LocalImageSentHandler(delegate { frames++; }), (Delegate)sent.GetValue(video)));
            WaitFor(delegate { return frames > 0; });
            medium.Close();
            Assert.IsTrue(Controller<Form>("_smallForm").IsDisposed && Controller<Form>("_largeForm").IsDisposed);
            // The count is cleared after closing, so only a frame sent during the next 300 ms
            // fails the test.
            frames = 0;
            Thread.Sleep(300);
            Assert.AreEqual(0, frames);
        }
    }
}
