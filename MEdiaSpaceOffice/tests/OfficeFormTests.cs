/*
 * Tests the office program against a simulated home and its parts. Home runs in a separate
 * AppDomain, so its static Settings.Default and Variables are apart from the office's, and is
 * driven through a MarshalByRefObject proxy; it joins the office's repeater on 8080 as a GT client
 * on the session, video and data channels and logs what arrives for the tests to count.
 * OfficeFormTests shows OfficeForm, joins a fresh Home before each test and removes it after.
 * RepeaterTests checks ClientRepeater alone on 8087; VariablesTests checks Variables on a stream
 * that only records what is sent.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GT.Net;
using MEdiaSpaceCore;
using MEdiaSpaceCore.Properties;
using NUnit.Framework;

namespace MEdiaSpaceOffice.Tests
{
    // The home, in its own application domain (with its own settings), running Core's Variables
    // on a GT client of the office's repeater on channels 0, 1 and 2 as the home does
    public class Home : MarshalByRefObject
    {
        private Client _client;
        private IObjectStream _videoStream;
        private Variables _variables;
        private Thread _pump;
        private readonly ConcurrentQueue<string> _log = new ConcurrentQueue<string>();

        // Starts from the default settings, whatever an earlier (even killed) run left
        public static void ResetSettings()
        {
            // Reset restores the default values; if the stored user configuration cannot be read,
            // the file named in the exception is deleted and the reset tried again.
            try
            {
                Settings.Default.Reset();
            }
            catch (ConfigurationErrorsException e)
            {
                File.Delete(e.Filename);
                Settings.Default.Reset();
            }
        }

        public void Join()
        {
            ResetSettings();
            _client = new Client(new MEdiaSpaceClientConfiguration());
            _client.Start();
            ChannelDeliveryRequirements reliable = ChannelDeliveryRequirements.SessionLike;
            _client.GetSessionStream("127.0.0.1", "8080", Constants.SESSION_CHANNEL, reliable);
            _videoStream = _client.GetObjectStream("127.0.0.1", "8080", Constants.VIDEO_CHANNEL, reliable);
            IObjectStream valueStream = _client.GetObjectStream("127.0.0.1", "8080", Constants.DATA_CHANNEL, reliable);
            _variables = new Variables();
            _variables.SetStream(valueStream);
            _variables.OfficeMessageChanged += delegate(string message) { _log.Enqueue("office message " + message); };
            _variables.DoorActuationAvailable += delegate(bool available) { _log.Enqueue("door available " + available); };
            _variables.DoorbellStatusChanged += delegate(bool status) { _log.Enqueue("doorbell " + status); };
            // Polls every 10 ms while the client is active, draining the video stream and then the
            // value stream, logging each key before Variables applies the packet; the log is a
            // concurrent queue because this thread writes it while tests count it.
            _pump = new Thread(delegate()
            {
                for (object message; _client.Active; Thread.Sleep(10))
                {
                    while ((message = _videoStream.DequeueMessage(0)) != null)
                        _log.Enqueue("frame " + ((VideoFrame)message).protocol);
                    while ((message = valueStream.DequeueMessage(0)) != null)
                    {
                        _log.Enqueue("value " + ((ValuePacket)message).key);
                        _variables.HandleIncomingMessage(message);
                    }
                }
            });
            _pump.Start();
        }

        /// <summary>
        /// Counts log lines equal to the whole text; each test gets a new Home, so counts start at
        /// zero.
        /// </summary>
        public int Count(string line)
        {
            return _log.Count(delegate(string l) { return l == line; });
        }

        /// <summary>
        /// Invokes a public Variables method by name; property setters are reached as set_ methods,
        /// such as set_homeMessage.
        /// </summary>
        public void Call(string method, params object[] args)
        {
            typeof(Variables).GetMethod(method).Invoke(_variables, args);
        }

        public void SetSetting(string name, object value)
        {
            Settings.Default[name] = value;
        }

        public void SendFrame()
        {
            _videoStream.Send(new VideoFrame(new System.Drawing.Bitmap(64, 48), Constants.VIDEO_PROTOCOLS.JPEG, 50, _videoStream.UniqueIdentity));
        }

        public void Leave()
        {
            _client.Stop();
            _pump.Join();
        }
    }

    // Standard input of the interface kit stand-in
    class LineReader : TextReader
    {
        /// <summary>
        /// Take blocks until a test adds a line, so ReadLine waits instead of returning null for
        /// end of input.
        /// </summary>
        public readonly BlockingCollection<string> Lines = new BlockingCollection<string>();

        public override string ReadLine()
        {
            return Lines.Take();
        }
    }

    [TestFixture]
    public class OfficeFormTests
    {
        private Form _form;
        private AppDomain _homeDomain;
        private Home _home;
        /// <summary>
        /// Installed as Console.In before the form is made, so lines added here are what the office
        /// reads from standard input.
        /// </summary>
        private LineReader _input = new LineReader();

        [TestFixtureSetUp]
        public void ShowOffice()
        {
            Home.ResetSettings();
            Assembly office = Assembly.Load("MEdiaSpaceOffice");
            ((SettingsBase)office.GetType("MEdiaSpaceOffice.Properties.Settings").GetProperty("Default").GetValue(null, null))["OfficeAddress"] = "127.0.0.1";
            Console.SetIn(_input);
            // Port 8080 may still be held by an earlier run, so the form is rebuilt every 5 s
            // until its server is active; the assert fails at i = 60, giving at most 61 tries over
            // about five minutes.
            for (int i = 0; ; i++)
            {
                _form = (Form)Activator.CreateInstance(office.GetType("MEdiaSpaceOffice.OfficeForm"), true);
                _form.Show();
                if (((Server)Field("_server")).Active)
                    break;
                _form.Close();
                Assert.Less(i, 60, "port 8080 stays busy");
                Thread.Sleep(5000);
            }
            // The home domain copies this domain's setup so it loads the same assemblies and
            // configuration.
            _homeDomain = AppDomain.CreateDomain("home", null, AppDomain.CurrentDomain.SetupInformation);
        }

        [TestFixtureTearDown]
        public void CloseOffice()
        {
            _form.Close();
            ((Server)Field("_server")).Stop();
            ((Variables)Field("_variables")).SetStream(null);
            AppDomain.Unload(_homeDomain);
        }

        [SetUp]
        public void JoinHome()
        {
            // A fresh Home is built inside the home domain and returned as a proxy; the wait
            // confirms the office logged the join and enabled its buttons.
            _home = (Home)_homeDomain.CreateInstanceAndUnwrap(typeof(Home).Assembly.FullName, typeof(Home).FullName);
            _home.Join();
            WaitFor(delegate { return Get("chatOutputBox").Text.TrimEnd().EndsWith("The remote client has connected successfully.") && Get("phoneButton").Enabled && Get("documentButton").Enabled; });
        }

        [TearDown]
        public void LeaveHome()
        {
            _home.Leave();
            WaitFor(delegate { return Get("chatOutputBox").Text.TrimEnd().EndsWith("The remote client has disconnected") && !Get("phoneButton").Enabled && !Get("documentButton").Enabled; });
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Waits up to ten seconds, checking every 10 ms; it pumps no messages itself, so only
            // conditions reading controls through Get let the form run queued work.
            for (DateTime end = DateTime.Now.AddSeconds(10); !condition(); Thread.Sleep(10))
                Assert.Less(DateTime.Now, end, "timed out");
        }

        private object Field(string name)
        {
            return _form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_form);
        }

        private Control Get(string control)
        {
            Application.DoEvents();
            return (Control)Field(control);
        }

        private void Call(string method, params object[] args)
        {
            _form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_form, args);
        }

        [Test]
        public void StartShowsTheHostAndJoinsTheRepeater()
        {
            StringAssert.StartsWith(Dns.GetHostName() + "(", ((ToolStripStatusLabel)Field("lblStatus")).Text);
            // Two connexions: the office form's own client of its repeater, and the home that
            // joined in SetUp.
            Assert.AreEqual(2, ((Server)Field("_server")).Connexions.Count);
        }

        [Test]
        public void HomeJoiningGetsTheSettingsAndTransients()
        {
            // A joining home gets the office's settings and transient values, each exactly once.
            WaitFor(delegate { return _home.Count("value officecompression") == 1 && _home.Count("value homestatus.transient") == 1; });
        }

        [Test]
        public void ChatShowsOfficeLinesWhenTheyComeBackAndHomeLines()
        {
            Get("chatInputBox").Text = "hello";
            Call("chatInputBox_KeyUp", null, new KeyEventArgs(Keys.Return));
            // The office line is awaited in both logs; after two home lines the later is awaited
            // and the earlier checked still there.
            WaitFor(delegate { return Get("chatOutputBox").Text.Contains("Office: hello") && _home.Count("office message hello") == 1; });
            _home.Call("set_homeMessage", "hi");
            _home.Call("set_homeMessage", "there");
            WaitFor(delegate { return Get("chatOutputBox").Text.Contains("Home: there"); });
            StringAssert.Contains("Home: hi", Get("chatOutputBox").Text);
        }

        [Test]
        public void VideoGoesBothWaysAndFollowsTheHomesSettings()
        {
            WaitFor(delegate { return ((PictureBox)Get("outgoingPictureBox")).Image != null; });
            _home.SendFrame();
            WaitFor(delegate { return ((PictureBox)Get("incomingPictureBox")).Image != null; });
            // Raising the slow frame rate to 10 must bring at least five JPEG frames, and
            // officeprotocol 0 must bring a RAW frame; the protocol is then set back to 1.
            _home.SetSetting("officeframerateslow", 10.0);
            WaitFor(delegate { return _home.Count("frame JPEG") >= 5; });
            _home.SetSetting("officeprotocol", 0);
            WaitFor(delegate { return _home.Count("frame RAW") >= 1; });
            _home.SetSetting("officeprotocol", 1);
        }

        [Test]
        public void PhoneCallsTheHomeHandleAndHangsUp()
        {
            _home.Call("set_homeSkypeHandle", "home");
            WaitFor(delegate { return ((AudioWrapper)Field("_audioWrapper")).TargetHandle == "home"; });
            ((Button)Get("phoneButton")).PerformClick();
            WaitFor(delegate { return (bool)Field("_talking") && ((AudioWrapper)Field("_audioWrapper")).IsTalking(); });
            ((Button)Get("phoneButton")).PerformClick();
            WaitFor(delegate { return !(bool)Field("_talking"); });

            // a call connects on the thread that starts it: the form sets its button on its own
            Exception thrown = null;
            // Set to true, WinForms throws InvalidOperationException on control access from
            // another thread, so a null thrown shows the form did not touch the button on the
            // call's thread.
            Control.CheckForIllegalCrossThreadCalls = true;
            Thread call = new Thread(delegate() { try { ((AudioWrapper)Field("_audioWrapper")).StartCall(); } catch (Exception e) { thrown = e; } });
            call.Start();
            call.Join();
            Control.CheckForIllegalCrossThreadCalls = false;
            Assert.IsNull(thrown);
            WaitFor(delegate { return (bool)Field("_talking"); });
            ((Button)Get("phoneButton")).PerformClick();
            WaitFor(delegate { return !(bool)Field("_talking"); });
        }

        [Test]
        public void HomeActuatesTheDoorForTheMotorDelay()
        {
            WaitFor(delegate { return _home.Count("door available True") > 0; });
            // The motor output is chosen by the doormotorport setting; the time from first seeing
            // it on to seeing it off must exceed 0.8 s, measured within WaitFor's 10 ms polling.
            MeldaRel.SharedPhidgets.DigitalOutput motor = ((MeldaRel.SharedPhidgets.InterfaceKit)Field("_interfaceKit")).Outputs[Settings.Default.doormotorport];
            _home.Call("ActuateDoor");
            WaitFor(delegate { return motor.State; });
            DateTime on = DateTime.Now;
            WaitFor(delegate { return !motor.State; });
            Assert.Greater((DateTime.Now - on).TotalSeconds, 0.8);
        }

        [Test]
        public void DoorbellInputReachesHome()
        {
            // A line of the form input <port> true turns the doorbell input on, and the home must
            // log exactly one doorbell event.
            _input.Lines.Add("input " + Settings.Default.doorbellport + " true");
            WaitFor(delegate { return _home.Count("doorbell True") == 1; });
        }

        [Test]
        public void HomeStatusShowsInTheTitle()
        {
            _home.Call("set_homeStatus", "Away");
            WaitFor(delegate { return Get("statusLabel").Text == "Away"; });
        }

        [Test]
        public void DraggingThePreviewKeepsItInTheIncomingPicture()
        {
            Control preview = Get("outgoingPictureBox");
            int top = preview.Top;
            // Mouse down at (10, 10), then a move to (5000, 30): the left edge is clamped so the
            // preview ends 5 px inside the incoming picture's right edge, and the top moves by 30
            // - 10 = 20.
            Call("outgoingPictureBox_MouseDown", preview, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
            Call("outgoingPictureBox_MouseMove", preview, new MouseEventArgs(MouseButtons.Left, 0, 5000, 30, 0));
            Assert.AreEqual(Get("incomingPictureBox").Right - 5 - preview.Width, preview.Left);
            Assert.AreEqual(top + 20, preview.Top);
        }
    }

    [TestFixture]
    public class RepeaterTests
    {
        private static IObjectStream Join(Client client, byte channel)
        {
            // Starts the client, opens a stream on 8087, waits 200 ms and drains anything already
            // received so the next read starts clean.
            client.Start();
            IObjectStream stream = client.GetObjectStream("127.0.0.1", "8087", channel, ChannelDeliveryRequirements.SessionLike);
            Thread.Sleep(200);
            while (stream.DequeueMessage(0) != null) { }
            return stream;
        }

        private static object Next(IObjectStream stream)
        {
            // Polls up to 500 times at 10 ms, about five seconds, and returns null on timeout.
            object message;
            for (int i = 0; (message = stream.DequeueMessage(0)) == null && i < 500; i++)
                Thread.Sleep(10);
            return message;
        }

        [Test]
        public void EveryMessageGoesToEveryClientAndJoiningAndLeavingAreToldToAll()
        {
            ClientRepeater repeater = new ClientRepeater(8087);
            repeater.Start();
            Client first = new Client(new MEdiaSpaceClientConfiguration()), second = new Client(new MEdiaSpaceClientConfiguration());
            IObjectStream firstStream = Join(first, Constants.SESSION_CHANNEL), secondStream = Join(second, Constants.SESSION_CHANNEL);
            // The first client is told of the second's join; a message from the first comes back
            // to the sender as well as the second; stopping the second tells the first it left.
            SessionMessage joined = (SessionMessage)Next(firstStream);
            Assert.AreEqual(SessionAction.Joined, joined.Action);
            Assert.AreEqual(secondStream.UniqueIdentity, joined.ClientId);
            firstStream.Send("hello");
            Assert.AreEqual("hello", Next(firstStream));
            Assert.AreEqual("hello", Next(secondStream));
            second.Stop();
            SessionMessage left = (SessionMessage)Next(firstStream);
            Assert.AreEqual(SessionAction.Left, left.Action);
            Assert.AreEqual(secondStream.UniqueIdentity, left.ClientId);
            repeater.Stop();
        }
    }

    [TestFixture]
    public class VariablesTests
    {
        /// <summary>A value stream that keeps what is sent on it.</summary>
        class SentValues : IObjectStream
        {
            /// <summary>
            /// Send casts and records each packet; DequeueMessage always returns null, so nothing
            /// arrives, and the identity is fixed at 1.
            /// </summary>
            public readonly List<ValuePacket> Sent = new List<ValuePacket>();
            public int UniqueIdentity { get { return 1; } }
            public void Send(object message) { Sent.Add((ValuePacket)message); }
            public object DequeueMessage(int index) { return null; }
        }

        private SentValues _stream;
        private Variables _variables;
        private int _changes;

        [SetUp]
        public void CreateVariables()
        {
            Home.ResetSettings();
            Settings.Default.officecompression = 10;
            _stream = new SentValues();
            _variables = new Variables();
            _variables.SetStream(_stream);
            _changes = 0;
            _variables.OfficeVideoConfigurationChanged += delegate { _changes++; };
            _variables.HomeMessageChanged += delegate { _changes++; };
        }

        [Test]
        public void ARemoteSettingIsAppliedWithoutEchoingItBack()
        {
            // An incoming setting is stored and raises one change event but sends nothing back.
            _variables.HandleIncomingMessage(new ValuePacket("officecompression", 77));
            Assert.AreEqual(77, Settings.Default.officecompression);
            Assert.AreEqual(1, _changes);
            Assert.AreEqual(0, _stream.Sent.Count);
        }

        [Test]
        public void ItsOwnPopulatedValuesAreIgnoredWhenTheyComeBack()
        {
            // Populate sends this instance's own values; fed back, even with officecompression
            // changed to 55, they are ignored, while a homemessage it did not send is applied with
            // one event.
            _variables.Populate();
            foreach (ValuePacket packet in _stream.Sent.ToArray())
                _variables.HandleIncomingMessage(new ValuePacket(packet.key, packet.key == "officecompression" ? (object)55 : packet.value));
            Assert.AreEqual(10, Settings.Default.officecompression);
            Assert.AreEqual(0, _changes);
            _variables.HandleIncomingMessage(new ValuePacket("homemessage", "hi"));
            Assert.AreEqual("hi", _variables.homeMessage);
            Assert.AreEqual(1, _changes);
        }
    }
}
