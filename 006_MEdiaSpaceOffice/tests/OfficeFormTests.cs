using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GT.Net;
using MEdiaSpaceCore;
using NUnit.Framework;

namespace MEdiaSpaceOffice.Tests
{
    /// <summary>
    /// The home site, in its own application domain (so with its own settings), running Core's
    /// Variables on a GT client of the office's repeater on channels 0, 1 and 2 as the home does.
    /// </summary>
    public class Home : MarshalByRefObject
    {
        private Client _client;
        private IObjectStream _videoStream;
        private IObjectStream _valueStream;
        private Variables _variables;
        private readonly List<string> _log = new List<string>();

        public void Join()
        {
            _client = new Client(new MEdiaSpaceClientConfiguration());
            _client.Start();
            ChannelDeliveryRequirements requirements = new ChannelDeliveryRequirements(Reliability.Reliable, MessageAggregation.Aggregatable, Ordering.Ordered);
            _client.GetSessionStream("127.0.0.1", "8080", 0, requirements);
            _videoStream = _client.GetObjectStream("127.0.0.1", "8080", 1, requirements);
            _valueStream = _client.GetObjectStream("127.0.0.1", "8080", 2, requirements);
            _variables = new Variables();
            _variables.SetStream(_valueStream);
            _variables.OfficeMessageChanged += delegate(string message) { Log("office message " + message); };
            _variables.DoorActuationAvailable += delegate(bool available) { Log("door available " + available); };
            _variables.DoorbellStatusChanged += delegate(bool status) { Log("doorbell " + status); };
            Thread pump = new Thread(Pump);
            pump.IsBackground = true;
            pump.Start();
        }

        private void Pump()
        {
            while (_client.Active)
            {
                object message;
                while ((message = _videoStream.DequeueMessage(0)) != null)
                    Log("frame " + ((VideoFrame)message).protocol);
                while ((message = _valueStream.DequeueMessage(0)) != null)
                {
                    Log("value " + ((ValuePacket)message).key);
                    _variables.HandleIncomingMessage(message);
                }
                Thread.Sleep(10);
            }
        }

        private void Log(string line)
        {
            lock (_log)
                _log.Add(line);
        }

        public int Count(string line)
        {
            lock (_log)
                return _log.FindAll(delegate(string l) { return l == line; }).Count;
        }

        public void Set(string variable, object value)
        {
            typeof(Variables).GetProperty(variable).SetValue(_variables, value, null);
        }

        public void SetSetting(string name, object value)
        {
            MEdiaSpaceCore.Properties.Settings.Default[name] = value;
        }

        public void ActuateDoor()
        {
            _variables.ActuateDoor();
        }

        public void SendFrame()
        {
            _videoStream.Send(new VideoFrame(new System.Drawing.Bitmap(64, 48), Constants.VIDEO_PROTOCOLS.JPEG, 50, _videoStream.UniqueIdentity));
        }

        public void Leave()
        {
            _client.Stop();
        }
    }

    /// <summary>Standard input for the interface kit stand-in, written by the tests.</summary>
    class LineReader : TextReader
    {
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
        private LineReader _input = new LineReader();

        [TestFixtureSetUp]
        public void ShowOffice()
        {
            MEdiaSpaceCore.Properties.Settings.Default.Reset();
            Assembly office = Assembly.Load("MEdiaSpaceOffice");
            ApplicationSettingsBase settings = (ApplicationSettingsBase)office.GetType("MEdiaSpaceOffice.Properties.Settings").GetProperty("Default").GetValue(null, null);
            settings["OfficeAddress"] = "127.0.0.1";
            Console.SetIn(_input);
            WaitForPort(8080);
            _form = (Form)Activator.CreateInstance(office.GetType("MEdiaSpaceOffice.OfficeForm"), true);
            _form.Show();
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
            _home = (Home)_homeDomain.CreateInstanceAndUnwrap(typeof(Home).Assembly.FullName, typeof(Home).FullName);
            _home.Join();
            WaitFor(delegate { return Text("chatOutputBox").TrimEnd().EndsWith("The remote client has connected successfully.") && Enabled("phoneButton"); });
        }

        [TearDown]
        public void LeaveHome()
        {
            _home.Leave();
            WaitFor(delegate { return Text("chatOutputBox").TrimEnd().EndsWith("The remote client has disconnected") && !Enabled("phoneButton"); });
        }

        private static void WaitForPort(int port)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    TcpListener listener = new TcpListener(IPAddress.Any, port);
                    listener.Start();
                    listener.Stop();
                    return;
                }
                catch (SocketException)
                {
                    if (i == 60)
                        throw;
                    Thread.Sleep(5000);
                }
            }
        }

        private static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.Less(DateTime.Now, end, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private object Field(string name)
        {
            return _form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_form);
        }

        private string Text(string control)
        {
            Application.DoEvents();
            return ((Control)Field(control)).Text;
        }

        private bool Enabled(string control)
        {
            Application.DoEvents();
            return ((Control)Field(control)).Enabled;
        }

        private void Call(string method, params object[] args)
        {
            _form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_form, args);
        }

        [Test]
        public void StartShowsTheHostAndJoinsTheRepeater()
        {
            StringAssert.StartsWith(Dns.GetHostName() + "(", ((ToolStripStatusLabel)Field("lblStatus")).Text);
            Assert.AreEqual(2, ((Server)Field("_server")).Connexions.Count);
        }

        [Test]
        public void HomeJoiningSendsSettingsAndTransientsAndLeavingDisablesTheButtons()
        {
            Assert.IsTrue(Enabled("documentButton"));
            WaitFor(delegate { return _home.Count("value officecompression") == 1 && _home.Count("value homestatus.transient") == 1; });
            LeaveHome();
            Assert.IsFalse(Enabled("documentButton"));
        }

        [Test]
        public void ChatShowsOfficeLinesWhenTheyComeBackAndHomeLines()
        {
            ((Control)Field("chatInputBox")).Text = "hello";
            Call("chatInputBox_KeyUp", null, new KeyEventArgs(Keys.Return));
            Assert.AreEqual("", Text("chatInputBox"));
            WaitFor(delegate { return Text("chatOutputBox").Contains("Office: hello") && _home.Count("office message hello") == 1; });
            _home.Set("homeMessage", "hi");
            WaitFor(delegate { return Text("chatOutputBox").Contains("Home: hi"); });
        }

        [Test]
        public void VideoGoesBothWaysAndFollowsTheHomesSettings()
        {
            WaitFor(delegate { return ((PictureBox)Field("outgoingPictureBox")).Image != null; });
            _home.SendFrame();
            WaitFor(delegate { return ((PictureBox)Field("incomingPictureBox")).Image != null; });
            _home.SetSetting("officeprotocol", 0);
            _home.SetSetting("officeframerateslow", 10.0);
            WaitFor(delegate { return _home.Count("frame RAW") >= 5; });
            _home.SetSetting("officeprotocol", 1);
            _home.SetSetting("officeframerateslow", 0.333);
        }

        [Test]
        public void PhoneCallsTheHomeHandleAndHangsUp()
        {
            _home.Set("homeSkypeHandle", "home");
            WaitFor(delegate { return ((AudioWrapper)Field("_audioWrapper")).TargetHandle == "home"; });
            ((Button)Field("phoneButton")).PerformClick();
            WaitFor(delegate { return (bool)Field("_talking"); });
            ((Button)Field("phoneButton")).PerformClick();
            WaitFor(delegate { return !(bool)Field("_talking"); });
        }

        [Test]
        public void HomeActuatesTheDoorForTheMotorDelay()
        {
            WaitFor(delegate { return _home.Count("door available True") > 0; });
            MeldaRel.SharedPhidgets.DigitalOutput motor = ((MeldaRel.SharedPhidgets.InterfaceKit)Field("_interfaceKit")).Outputs[MEdiaSpaceCore.Properties.Settings.Default.doormotorport];
            _home.ActuateDoor();
            WaitFor(delegate { return motor.State; });
            DateTime on = DateTime.Now;
            WaitFor(delegate { return !motor.State; });
            Assert.Greater((DateTime.Now - on).TotalSeconds, 0.8);
        }

        [Test]
        public void DoorbellInputReachesHome()
        {
            _input.Lines.Add("input " + MEdiaSpaceCore.Properties.Settings.Default.doorbellport + " true");
            WaitFor(delegate { return _home.Count("doorbell True") == 1; });
        }

        [Test]
        public void HomeStatusShowsInTheTitle()
        {
            _home.Set("homeStatus", "Away");
            WaitFor(delegate { return Text("statusLabel") == "Away"; });
        }

        [Test]
        public void DraggingThePreviewKeepsItInTheIncomingPicture()
        {
            Control preview = (Control)Field("outgoingPictureBox");
            Control incoming = (Control)Field("incomingPictureBox");
            int top = preview.Top;
            Call("outgoingPictureBox_MouseDown", preview, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
            Call("outgoingPictureBox_MouseMove", preview, new MouseEventArgs(MouseButtons.Left, 0, 5000, 30, 0));
            Call("outgoingPictureBox_MouseUp", preview, new MouseEventArgs(MouseButtons.Left, 1, 5000, 30, 0));
            Assert.AreEqual(incoming.Right - 5 - preview.Width, preview.Left);
            Assert.AreEqual(top + 20, preview.Top);
            Call("outgoingPictureBox_MouseMove", preview, new MouseEventArgs(MouseButtons.None, 0, -5000, 30, 0));
            Assert.AreEqual(incoming.Right - 5 - preview.Width, preview.Left);
        }
    }
}
