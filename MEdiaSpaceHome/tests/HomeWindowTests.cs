/*
 * Drives a home window end to end against an office window, both running as real forms that talk
 * over loopback. The home is a Site made in this test domain and started once for the whole
 * fixture. Each test gets a fresh office Site, and may get a second home, each in its own new
 * application domain, reached through the Site proxy. Tests read fields, set properties and call
 * handlers by dotted reflection paths. WaitFor polls a condition while pumping every site's
 * message queue, and Answer arms a timer that handles the next dialog opened by a click. Teardown
 * disconnects the homes, closes the office and unloads the domains, so the next test binds the
 * office port afresh.
 */
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace MEdiaSpaceHome.Tests {
  /// <summary>Standard input for the interface kit stand-in, written by the tests.</summary>
  class LineReader : TextReader {
    /// <summary>
    /// ReadLine takes from here and Take blocks until a test adds a line through Input, so a
    /// console reader waits for the next line instead of seeing the end of input.
    /// </summary>
    public readonly BlockingCollection<string> Lines = new BlockingCollection<string>();

    public override string ReadLine() {
      return Lines.Take();
    }
  }

  /// <summary>
  /// One site's window (the office's OfficeForm or a HomeWindow), reached by the paths of its
  /// members; remote sites run in their own application domain, each named anew, so with their
  /// own settings file (one that an unloaded domain left half written is never read).
  /// </summary>
  public class Site : MarshalByRefObject {
    /// <summary>
    /// Includes non-public members so Get, Call and Set can reach a form's private controls, fields
    /// and event handlers, not just its public API.
    /// </summary>
    private const BindingFlags ALL = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
    private Form form;
    private LineReader input = new LineReader();
    private StringWriter output = new StringWriter();
    public string Log = "";

    /// <summary>
    /// Both Core's and the home's settings are reset, so every site starts from defaults whatever
    /// an earlier domain saved. Then the slow rate is fixed at 5 and connect-on-start is turned
    /// off, so a home connects only when a test asks it to.
    /// </summary>
    public void Start(bool office) {
      MEdiaSpaceCore.Properties.Settings.Default.Reset();
      Properties.Settings.Default.Reset();
      Properties.Settings.Default.HomeFrameRateSlow = 5;
      Properties.Settings.Default.ConnectOnStart = false;
      // Console input in this domain now comes from Input, and the office's console output goes to
      // a StringWriter that Output returns. The office address is set before the form is made, and
      // the constructor is invoked even if non-public.
      Console.SetIn(this.input);
      if (office) {
        Console.SetOut(this.output);
        Assembly asm = typeof(GT.Net.ClientRepeater).Assembly;
        ((ApplicationSettingsBase)asm.GetType("MEdiaSpaceOffice.Properties.Settings").GetProperty("Default").GetValue(null, null))["OfficeAddress"] = "127.0.0.1";
        this.form = (Form)Activator.CreateInstance(asm.GetType("MEdiaSpaceOffice.OfficeForm"), true);
      } else {
        this.form = new HomeWindow();
        ((HomeConnection)Get("conn")).HomePacketReceived += delegate(string key, object[] values) { this.Log += key; };
      }
      this.form.Show();
    }

    /// <summary>
    /// Walks the path one name at a time, taking a field if there is one and otherwise a property.
    /// For example, "video.transmitRate" takes the form's video field, then that VideoManager's
    /// transmitRate field. A name that is neither fails with a NullReferenceException.
    /// </summary>
    public object Get(string path) {
      object o = this.form;
      foreach (string name in path.Split('.')) {
        FieldInfo field = o.GetType().GetField(name, ALL);
        o = field != null ? field.GetValue(o) : o.GetType().GetProperty(name, ALL).GetValue(o, null);
      }
      return o;
    }

    public object Call(string path, string method, params object[] args) {
      // An empty path targets the form itself. The method is looked up by name alone, so an
      // overloaded name throws AmbiguousMatchException.
      object o = path == "" ? this.form : Get(path);
      return o.GetType().GetMethod(method, ALL).Invoke(o, args);
    }

    public void Set(string path, string member, object value) {
      object o = Get(path);
      o.GetType().GetProperty(member, ALL).SetValue(o, value, null);
    }

    /// <summary>
    /// Acts like typing into the box and pressing Enter: the handler is called with a null sender
    /// and a Return key event.
    /// </summary>
    public void Type(string box, string handler, string text) {
      Set(box, "Text", text);
      Call("", handler, null, new KeyEventArgs(Keys.Return));
    }

    public void Pump() {
      Application.DoEvents();
    }

    public void Input(string line) {
      this.input.Lines.Add(line);
    }

    public string Output() {
      return this.output.ToString();
    }

    public void Setting(string name, object value) {
      // Goes through the home Settings indexer, so a name listed in coreTwins writes Core's
      // setting instead.
      Properties.Settings.Default[name] = value;
    }

    public void CloseOffice() {
      this.form.Close();
      ((GT.Net.Server)Get("_server")).Stop();
      ((MEdiaSpaceCore.Variables)Get("_variables")).SetStream(null);
    }
  }

  [TestFixture]
  public class HomeWindowTests {
    private Site home = new Site();
    private Site office, home2;
    private AppDomain officeDomain, home2Domain;

    [TestFixtureSetUp]
    public void StartHome() {
      this.home.Start(false);
    }

    [SetUp]
    public void StartOffice() {
      // Blocks until the office port can be bound, so the office from the previous test has
      // released its listener.
      WaitForPort(MEdiaSpaceCore.Constants.OFFICE_PORT);
      // Each domain gets a unique name and the current setup information, so it loads the same
      // assemblies.
      this.officeDomain = AppDomain.CreateDomain("HomeTests.office" + Guid.NewGuid(), null, AppDomain.CurrentDomain.SetupInformation);
      this.office = (Site)this.officeDomain.CreateInstanceAndUnwrap(typeof(Site).Assembly.FullName, typeof(Site).FullName);
      this.office.Start(true);
    }

    [TearDown]
    public void CloseOffice() {
      // btnConnect toggles, so it is clicked only while connected. The second home is disconnected
      // through its connection with true.
      if (Conn(this.home).IsConnected) Click(this.home, "btnConnect");
      if (this.home2 != null) this.home2.Call("conn", "Disconnect", true);
      this.office.CloseOffice();
      AppDomain.Unload(this.officeDomain);
      if (this.home2Domain != null) AppDomain.Unload(this.home2Domain);
      this.home2 = null;
      this.home2Domain = null;
    }

    /// <summary>
    /// Binds the port on all addresses to test whether it is free, making up to 61 attempts 5 s
    /// apart (about 5 minutes). After that it rethrows the last SocketException.
    /// </summary>
    private static void WaitForPort(int port) {
      for (int i = 0; ; i++) {
        try {
          TcpListener listener = new TcpListener(IPAddress.Any, port);
          listener.Start();
          listener.Stop();
          return;
        } catch (SocketException) {
          if (i == 60) throw;
          Thread.Sleep(5000);
        }
      }
    }

    /// <summary>
    /// Checks the condition every 10 ms for up to 15 s, failing with "timed out". Between checks it
    /// pumps this domain and each remote site, so their posted frames, timers and handlers run.
    /// </summary>
    private void WaitFor(Func<bool> condition) {
      DateTime end = DateTime.Now.AddSeconds(15);
      while (!condition()) {
        Assert.Less(DateTime.Now, end, "timed out");
        Application.DoEvents();
        this.office.Pump();
        if (this.home2 != null) this.home2.Pump();
        Thread.Sleep(10);
      }
    }

    /// <summary>Does what the user does in the next window titled so, once it opens.</summary>
    private static void Answer(string title, Action<Form> act) {
      // A Forms timer ticks on the UI thread every 100 ms, even while a modal loop runs. It
      // disposes itself before acting, so act runs once for the first open form whose title
      // matches exactly.
      System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
      timer.Interval = 100;
      timer.Tick += delegate {
        foreach (Form form in Application.OpenForms) {
          if (form.Text == title) {
            timer.Dispose();
            act(form);
            return;
          }
        }
      };
      timer.Start();
    }

    private static void Click(Site site, string button) {
      site.Call(button, "PerformClick");
    }

    private static HomeConnection Conn(Site site) {
      return (HomeConnection)site.Get("conn");
    }

    private string Text(Site site, string control) {
      return (string)site.Get(control + ".Text");
    }

    private void TryConnect() {
      Answer("Connect to Office", delegate(Form dialog) {
        dialog.Controls[1].Text = "127.0.0.1";
        ((Button)dialog.AcceptButton).PerformClick();
      });
      // The answer is armed before the click, so it is already waiting when the connect dialog
      // opens.
      Click(this.home, "btnConnect");
    }

    private void Connect() {
      TryConnect();
      WaitFor(delegate { return Text(this.home, "btnConnect") == "Disconnect"; });
    }

    private Color ColorOf(string text) {
      RichTextBox chat = (RichTextBox)this.home.Get("txtChatOutput");
      // Reverse search selects the last occurrence, so the color is that of the most recent line
      // containing the text.
      chat.Find(text, RichTextBoxFinds.Reverse);
      return chat.SelectionColor;
    }

    /// <summary>Whether the office shows gray (the blinds) at that share of its picture's height.</summary>
    private bool Gray(int percent) {
      Bitmap image = (Bitmap)this.office.Get("incomingPictureBox.Image");
      // Samples the middle column at the given share of the height. Gray means each channel lies
      // within 16 of 128 (Brushes.Gray's value), leaving room for compression. With blinds at 50,
      // the 10% and 40% rows are gray and the 80% row is not.
      Color c = image.GetPixel(image.Width / 2, image.Height * percent / 100);
      return Math.Abs(c.R - 128) < 16 && Math.Abs(c.G - 128) < 16 && Math.Abs(c.B - 128) < 16;
    }

    [Test]
    public void StartShowsTheNotConnectedPictureAndTheStampedPreview() {
      WaitFor(delegate { return this.home.Get("pbOutgoing.Image") != null; });
      Assert.AreEqual(new Size(320, 240), ((Image)this.home.Get("pbIncoming.Image")).Size);
      Assert.IsFalse(Conn(this.home).IsConnected);
    }

    [Test]
    public void ConnectSavesTheAddressAndDisconnectGoesBack() {
      Connect();
      StringAssert.Contains("Connected to Office at 127.0.0.1.", Text(this.home, "txtChatOutput"));
      Assert.AreEqual("|127.0.0.1|", Properties.Settings.Default.IPHistory);
      Assert.AreEqual("127.0.0.1", new ConnectDialog().SelectedIP);
      WaitFor(delegate { return Text(this.office, "statusLabel") != "(not connected)"; });
      Click(this.home, "btnConnect");
      WaitFor(delegate { return Text(this.home, "txtChatOutput").Contains("Disconnected from Office.") && Text(this.office, "statusLabel") == "(not connected)"; });
    }

    [Test]
    public void ChatGoesBothWaysInTheSitesColours() {
      Connect();
      this.home.Type("txtChatInput", "txtChatInput_KeyDown", "hi");
      WaitFor(delegate { return Text(this.office, "chatOutputBox").Contains("Home: hi"); });
      Assert.AreEqual(Color.Purple.ToArgb(), ColorOf("hi").ToArgb());
      this.office.Type("chatInputBox", "chatInputBox_KeyUp", "hello");
      WaitFor(delegate { return Text(this.home, "txtChatOutput").Contains("hello"); });
      Assert.AreEqual(Color.Blue.ToArgb(), ColorOf("hello").ToArgb());
    }

    [Test]
    public void VideoGoesBothWaysAndTheBlindsHideTheTop() {
      Connect();
      // Clearing the picture makes the wait below prove that a new frame of the office arrived
      // after connecting.
      this.home.Set("pbIncoming", "Image", null);
      WaitFor(delegate { return this.home.Get("pbIncoming.Image") != null && this.office.Get("incomingPictureBox.Image") != null; });
      this.home.Set("tbBlinds", "Value", 50);
      // Setting a TrackBar's Value in code does not raise Scroll, so the handler is invoked
      // directly.
      this.home.Call("", "tbBlinds_Scroll", null, null);
      WaitFor(delegate { return Gray(10) && Gray(40) && !Gray(80); });
    }

    [Test]
    public void QuietSensorSendsTheAwayPictureAndMotionBringsTheCameraBack() {
      Connect();
      // A one-second timeout makes the home go away almost at once. It is put back to 60 at the
      // end, since the home domain lives for the whole fixture.
      Properties.Settings.Default.HomePresenceTimeout = 1;
      WaitFor(delegate { return (bool)this.home.Get("video.IsAway"); });
      this.home.Input("sensor 0 500");
      this.home.Input("sensor 0 900");
      WaitFor(delegate { return !(bool)this.home.Get("video.IsAway") && (int)this.home.Get("pbMotion.Value") == 100; });
      this.home.Call("", "lblMotion_Click", null, null);
      // The monitor opened by the click is taken as the last open form.
      PhidgetMonitor monitor = (PhidgetMonitor)Application.OpenForms[Application.OpenForms.Count - 1];
      this.home.Input("sensor 0 300");
      WaitFor(delegate { return ((ListView)monitor.Controls[0]).Items[9].SubItems[1].Text == "300"; });
      monitor.Close();
      Properties.Settings.Default.HomePresenceTimeout = 60;
    }

    [Test]
    public void PhoneCallsTheOfficeAndHangsUp() {
      Connect();
      WaitFor(delegate { return (bool)this.home.Get("btnPhone.Enabled"); });
      Click(this.home, "btnPhone");
      WaitFor(delegate { return (bool)this.home.Call("audio", "IsTalking"); });
      Click(this.home, "btnPhone");
      WaitFor(delegate { return !(bool)this.home.Call("audio", "IsTalking"); });
    }

    [Test]
    public void DoorButtonRunsTheOfficeMotorAndTheDoorbellFlashesHome() {
      Connect();
      WaitFor(delegate { return (bool)this.home.Get("btnDoor.Enabled"); });
      Click(this.home, "btnDoor");
      WaitFor(delegate { return this.office.Output().Contains("output 0 = True") && this.office.Output().Contains("output 0 = False"); });
      this.office.Input("input 0 true");
      WaitFor(delegate { return (Color)this.home.Get("BackColor") == SystemColors.Highlight; });
    }

    private void StartSecondHome(string folder) {
      this.home2Domain = AppDomain.CreateDomain("HomeTests.home2" + Guid.NewGuid(), null, AppDomain.CurrentDomain.SetupInformation);
      this.home2 = (Site)this.home2Domain.CreateInstanceAndUnwrap(typeof(Site).Assembly.FullName, typeof(Site).FullName);
      this.home2.Start(false);
      this.home2.Setting("FileTransferFolder", folder);
      // The second home connects through its HomeConnection directly rather than through the
      // dialog; Connect returns whether it succeeded.
      Assert.IsTrue((bool)this.home2.Call("conn", "Connect", "127.0.0.1", MEdiaSpaceCore.Constants.OFFICE_PORT));
    }

    [Test]
    public void FileGoesToTheSecondHomeWhenAcceptedAndDecliningCancelsTheSender() {
      // A fresh folder per run, so the received copy cannot collide with an earlier file of the
      // same name.
      string folder = Path.Combine(Path.GetTempPath(), "homefiles" + Guid.NewGuid().ToString("N"));
      string file = Path.GetTempFileName();
      byte[] data = new byte[100000];
      new Random().NextBytes(data);
      File.WriteAllBytes(file, data);
      Connect();
      StartSecondHome(folder);
      FileTransferDialog sender = new FileTransferDialog(false);
      sender.Transfer = new FileTransfer(Conn(this.home), "/filetransfer/", new FileInfo(file));
      sender.Show();
      WaitFor(delegate { return this.home2.Get("frmTransfer") != null; });
      Click(this.home2, "frmTransfer.btnAccept");
      // Success needs both sides finished: the second home's transfer form gone and the sender's
      // dialog disposed. Then the received bytes must equal the 100000 random bytes sent.
      WaitFor(delegate { return this.home2.Get("frmTransfer") == null && sender.IsDisposed; });
      CollectionAssert.AreEqual(data, File.ReadAllBytes(Path.Combine(folder, Path.GetFileName(file))));

      string declined = null;
      // Armed before declining: the sender's side is expected to show a box titled "File
      // Transfer". Its first control's text is kept, and the box is closed so the sender can
      // finish.
      Answer("File Transfer", delegate(Form box) { declined = box.Controls[0].Text; box.Close(); });
      sender = new FileTransferDialog(false);
      sender.Transfer = new FileTransfer(Conn(this.home), "/filetransfer/", new FileInfo(file));
      sender.Show();
      WaitFor(delegate { return this.home2.Get("frmTransfer") != null; });
      Click(this.home2, "frmTransfer.btnDecline");
      WaitFor(delegate { return sender.IsDisposed; });
    }

    [Test]
    public void HomeRequestsReachOtherHomesButNotTheSender() {
      Connect();
      StartSecondHome(Path.GetTempPath());
      // Cleared so only packets from here on count. The first home rings and peeks, the second
      // must log exactly those two keys in order, and the first home then logs only the doorbell
      // that the second home rang.
      this.home.Log = "";
      Click(this.home, "btnDoorbell");
      this.home.Call("", "pbIncoming_DoubleClick", null, null);
      WaitFor(delegate { return this.home2.Log == "/officedoorbell//peek/"; });
      this.home2.Call("conn", "RingOfficeDoorbell");
      WaitFor(delegate { return this.home.Log.Length > 0; });
      Assert.AreEqual("/officedoorbell/", this.home.Log);
    }

    private static Control Field(Form panel, string name) {
      return (Control)panel.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
    }

    [Test]
    public void SettingsDialogChangesTheOfficeAndTheHomeVideoAtOnce() {
      Connect();
      Answer("MEdia Space Settings", delegate(Form panel) {
        Field(panel, "officeFrameRateSlowField").Text = "7";
        Field(panel, "homeFrameRateSlowField").Text = "2";
        ((TrackBar)Field(panel, "homeCompressionSlider")).Value = 10;
        ((Button)panel.AcceptButton).PerformClick();
      });
      Click(this.home, "btnTools");
      // The office's rate is read from its video wrapper's field. The home's transmit rate and
      // compression are read from VideoManager's private fields once the dialog has been accepted.
      WaitFor(delegate { return (double)this.office.Get("_videoWrapper._frameRate") == 7; });
      Assert.AreEqual(2, this.home.Get("video.transmitRate"));
      Assert.AreEqual(10, this.home.Get("video.compression"));
      Assert.AreEqual(2, Properties.Settings.Default.HomeFrameRateSlow);
    }

    [Test]
    public void DoorbellButtonRingsAtTheOffice() {
      Connect();
      Click(this.home, "btnDoorbell");
      WaitFor(delegate { return Text(this.office, "chatOutputBox").Contains("MEdia Space: The home rang the doorbell."); });
    }

    [Test]
    public void PeekSpeedsTheOfficeVideoForAWhileUnlessACallIsOn() {
      Connect();
      this.home.Call("", "pbIncoming_DoubleClick", null, null);
      // A peek first raises the office rate to 15 and then, unaided, drops it to 0.333.
      WaitFor(delegate { return (double)this.office.Get("_videoWrapper._frameRate") == 15; });
      WaitFor(delegate { return (double)this.office.Get("_videoWrapper._frameRate") == 0.333; });
      // With a call connected, a peek still sets and later clears _peekEnd, but the rate must stay
      // 15. The short sleep gives any late change time to show before the check.
      this.office.Call("", "audioWrapper_CallConnected", true);
      this.home.Call("", "pbIncoming_DoubleClick", null, null);
      WaitFor(delegate { return (DateTime)this.office.Get("_peekEnd") != DateTime.MinValue; });
      WaitFor(delegate { return (DateTime)this.office.Get("_peekEnd") == DateTime.MinValue; });
      Thread.Sleep(100);
      Assert.AreEqual(15, this.office.Get("_videoWrapper._frameRate"));
    }

    [Test]
    public void RestartReachesTheHelperAndFailsWithoutIt() {
      Connect();
      // Port 8090 must be free before the helper starts. Its first printed line is read before
      // clicking, so it is ready, and that line is the assertion message.
      WaitForPort(8090);
      ProcessStartInfo info = new ProcessStartInfo("mono", Path.Combine(Path.GetDirectoryName(typeof(Site).Assembly.Location), "RestartHelper.exe"));
      info.UseShellExecute = false;
      info.RedirectStandardOutput = true;
      Process helper = Process.Start(info);
      string printed = helper.StandardOutput.ReadLine();
      bool sent = false, failed = false;
      Answer("Restart Requested", delegate(Form box) { sent = true; box.Close(); });
      Click(this.home, "btnRestart");
      // Checked right after the click, so the box must have been shown and closed while the click
      // ran.
      Assert.IsTrue(sent);
      StringAssert.Contains("restart requested", helper.StandardOutput.ReadLine(), printed);
      // With the helper killed, a second restart must show the failure box instead.
      helper.Kill();
      helper.WaitForExit();
      Answer("Restart Failed", delegate(Form box) { failed = true; box.Close(); });
      Click(this.home, "btnRestart");
      Assert.IsTrue(failed);
    }

    [Test]
    public void ClosingTheOfficeTellsTheConnectionWasLostAndConnectingThenFails() {
      Connect();
      bool lost = false, failed = false;
      Answer("Connection Lost", delegate(Form box) { lost = true; box.Close(); });
      // Closing the office from its own domain drops the connection without the home
      // disconnecting.
      this.office.CloseOffice();
      WaitFor(delegate { return lost; });
      Answer("Connection Failed", delegate(Form box) { failed = true; box.Close(); });
      TryConnect();
      Assert.IsTrue(failed);
    }

    [Test]
    public void ConnectTimesOutWhenTheServerNeverAnswers() {
      // Port 0 takes any free port. The listener never accepts, so Connect must return false, and
      // only after more than 4 s.
      TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
      silent.Start();
      DateTime start = DateTime.Now;
      Assert.IsFalse(new HomeConnection(null).Connect("127.0.0.1", ((IPEndPoint)silent.LocalEndpoint).Port));
      Assert.Greater((DateTime.Now - start).TotalSeconds, 4);
      silent.Stop();
    }

    [Test]
    public void ReceivedPiecesAreWrittenAtTheirOffsets() {
      DirectoryInfo folder = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "homefiles" + Guid.NewGuid().ToString("N")));
      FileTransfer transfer = new FileTransfer(new HomeConnection(null), "/filetransfer/1/a.txt", folder);
      MethodInfo receive = typeof(FileTransfer).GetMethod("conn_HomePacketReceived", BindingFlags.NonPublic | BindingFlags.Instance);
      // Accept comes before any data, and the pieces arrive out of order: bytes 100 and 101 ("de")
      // at offset 3, then "abc" at offset 0, both of a 5-byte file. After "done" the file must
      // read "abcde".
      transfer.Accept();
      receive.Invoke(transfer, new object[] { "/filetransfer/1/a.txt", new object[] { 1, "data", 3L, new byte[] { 100, 101 }, 5L } });
      receive.Invoke(transfer, new object[] { "/filetransfer/1/a.txt", new object[] { 1, "data", 0L, new byte[] { 97, 98, 99 }, 5L } });
      receive.Invoke(transfer, new object[] { "/filetransfer/1/a.txt", new object[] { 1, "done" } });
      Assert.AreEqual("abcde", File.ReadAllText(Path.Combine(folder.FullName, "a.txt")));
    }
  }
}
