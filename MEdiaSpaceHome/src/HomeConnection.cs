/*
 * Connect opens the session, video and value streams on a background thread with a time-out, then
 * starts a window-thread timer that drains all three streams on each tick. Session messages are
 * dropped, video messages are raised as VideoMessageReceived, and each value message goes both to
 * HandleHomePacket and to Core's Variables. Variables turns incoming changes into this class's
 * chat, Skype, door and doorbell events, and writing its fields sends values to the office. Home
 * requests travel as ValuePackets whose first element is this session's identity, so echoes of our
 * own packets can be dropped. Disconnect, an empty connexion list or Dispose stop the timer and
 * release the client.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using GT.Net;
using MEdiaSpaceCore;

namespace MEdiaSpaceHome {
  /// <summary>
  /// The home's connection to the office's repeater: session, video and value channels, with Core's
  /// shared variables on the value channel. Messages are taken from the streams by a timer of the
  /// window's thread, so every event is raised on that thread.
  /// </summary>
  public class HomeConnection : IDisposable {
    /// <summary>
    /// This bounds only the wait in Connect; the opener thread itself is not stopped.
    /// </summary>
    private const int CONNECT_TIMEOUT = 5000;   // ms
    /// <summary>
    /// A value packet under this key prefix whose kind is "request" becomes FileTransferRequested
    /// instead of HomePacketReceived.
    /// </summary>
    private const string FILE_TRANSFER_NAME = "/filetransfer/";

    public event EventHandler Connected;
    public event DisconnectedHandler Disconnected;
    public event EventHandler ConnectionLost;
    public event ChatUpdatedHandler ChatUpdated;
    public event SkypeUserUpdatedHandler OfficeSkypeUserUpdated;
    public event FileTransferRequestedHandler FileTransferRequested;
    public event DoorAvailableChangedHandler DoorAvailableChanged;
    public event DoorStatusChangedHandler DoorStatusChanged;
    public event TriggerHandler MotionTriggered;
    public event TriggerHandler HomeDoorbellTriggered;
    public event PhoneLockedHandler PhoneLocked;
    internal event HomePacketHandler HomePacketReceived;
    internal event VideoMessageHandler VideoMessageReceived;

    /// <summary>
    /// Core's HomeVideoConfigurationChanged, for a change made here as for one made at the office.
    /// </summary>
    public event Variables.VideoConfigurationChangeHandler HomeVideoConfigurationChanged {
      add { this.variables.HomeVideoConfigurationChanged += value; }
      remove { this.variables.HomeVideoConfigurationChanged -= value; }
    }

    /// <summary>
    /// Bound to the value stream only while connected; SetStream(null) unbinds it on Disconnect.
    /// </summary>
    private Variables variables = new Variables();
    private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
    private Client client = null;
    private ISessionStream sessionStream = null;
    private IObjectStream videoStream = null;
    private IObjectStream valueStream = null;
    private string connectedIP = null;
    private string homeSkypeUsername = null;
    /// <summary>
    /// Set by Connect and cleared by the first tick, which raises Connected.
    /// </summary>
    private bool announce = false;

    public HomeConnection(HomeWindow window) {
      this.timer.Interval = Constants.NETWORK_CHECK_RATE;
      this.timer.Tick += new EventHandler(timer_Tick);
      this.variables.HomeMessageChanged += new Variables.MessageChangeHandler(variables_HomeMessageChanged);
      this.variables.OfficeMessageChanged += new Variables.MessageChangeHandler(variables_OfficeMessageChanged);
      this.variables.HomeSkypeHandleChanged += new Variables.SkypeHandleChangeHandler(variables_HomeSkypeHandleChanged);
      this.variables.OfficeSkypeHandleChanged += new Variables.SkypeHandleChangeHandler(variables_OfficeSkypeHandleChanged);
      this.variables.DoorActuationAvailable += new Variables.DoorActuationAvailableHandler(variables_DoorActuationAvailable);
      this.variables.DoorbellStatusChanged += new Variables.DoorbellStatusChangeHandler(variables_DoorbellStatusChanged);
    }

    #region Connecting and disconnecting

    /// <summary>
    /// Opens the three channels to the repeater at ip:port; false when that fails or takes longer
    /// than the time-out.
    /// </summary>
    public bool Connect(string ip, int port) {
      // When already connected this returns true without looking at ip or port.
      if (this.IsConnected) return true;
      Client client = new Client(new MEdiaSpaceClientConfiguration());
      client.Start();
      ChannelDeliveryRequirements requirements = new ChannelDeliveryRequirements(Reliability.Reliable, MessageAggregation.Aggregatable, Ordering.Ordered);
      object[] streams = new object[3];
      // The stream calls can block, so running them on a thread lets Join bound the wait; an
      // exception leaves the remaining slots null.
      Thread opener = new Thread(delegate() {
        try {
          streams[0] = client.GetSessionStream(ip, port.ToString(), Constants.SESSION_CHANNEL, requirements);
          streams[1] = client.GetObjectStream(ip, port.ToString(), Constants.VIDEO_CHANNEL, requirements);
          streams[2] = client.GetObjectStream(ip, port.ToString(), Constants.DATA_CHANNEL, requirements);
        } catch (Exception) {
        }
      });
      opener.IsBackground = true;
      opener.Start();
      // Only the last slot is checked: the calls run in order and an exception skips the rest, so
      // streams[2] is set only if the first two succeeded. On a time-out the opener is left
      // running in the background and the client is stopped.
      if (!opener.Join(CONNECT_TIMEOUT) || streams[2] == null) {
        client.Stop();
        return false;
      }

      this.client = client;
      this.sessionStream = (ISessionStream)streams[0];
      this.videoStream = (IObjectStream)streams[1];
      this.valueStream = (IObjectStream)streams[2];
      this.connectedIP = ip;
      this.variables.SetStream(this.valueStream);
      // This applies a name set while disconnected, since HomeSkypeUsername writes through only
      // when connected.
      this.variables.homeSkypeHandle = this.homeSkypeUsername;
      this.announce = true;    // Connected comes on the first tick, once the caller has the result
      this.timer.Start();
      return true;
    }

    /// <summary>
    /// expected is passed to Disconnected, and the timer passes false when the office drops.
    /// connectedIP is not cleared, so ConnectedIP still reports the last address.
    /// </summary>
    public void Disconnect(bool expected) {
      if (!this.IsConnected) return;
      this.timer.Stop();
      this.variables.SetStream(null);
      this.client.Stop();
      this.client = null;
      this.sessionStream = null;
      this.videoStream = null;
      this.valueStream = null;
      if (Disconnected != null) Disconnected(expected);
    }

    public bool IsConnected {
      get { return this.client != null; }
    }

    public string ConnectedIP {
      get { return this.connectedIP; }
    }

    public void Dispose() {
      Disconnect(true);
      this.timer.Dispose();
    }

    /// <summary>
    /// The order of steps matters: Connected is raised first, then the lost-connection check, then
    /// draining. The drain loops re-check their streams because a handler raised inside them may
    /// call Disconnect, which nulls them.
    /// </summary>
    private void timer_Tick(object sender, EventArgs e) {
      if (this.client == null) return;
      if (this.announce) {
        this.announce = false;
        if (Connected != null) Connected(this, EventArgs.Empty);
      }
      if (this.client.Connexions.Count == 0) {    // the office went
        Disconnect(false);
        // ConnectionLost is raised after Disconnected(false), so by then the streams are already
        // gone.
        if (ConnectionLost != null) ConnectionLost(this, EventArgs.Empty);
        return;
      }

      // Session messages are dequeued and dropped so they do not pile up; DequeueMessage(0)
      // returns null once the queue is empty.
      while (this.sessionStream.DequeueMessage(0) != null) {
      }
      object message;
      while (this.videoStream != null && (message = this.videoStream.DequeueMessage(0)) != null) {
        if (VideoMessageReceived != null) VideoMessageReceived(message);
      }
      while (this.valueStream != null && (message = this.valueStream.DequeueMessage(0)) != null) {
        // A message that is not a ValuePacket reaches HandleHomePacket as null and is ignored
        // there, but Variables still sees it.
        HandleHomePacket(message as ValuePacket);
        this.variables.HandleIncomingMessage(message);
      }
    }
    #endregion

    #region Shared variables

    /// <summary>
    /// The name is kept locally so it survives reconnects; it is written to the shared variable
    /// only while connected, and otherwise Connect applies it.
    /// </summary>
    public string HomeSkypeUsername {
      get { return this.homeSkypeUsername; }
      set {
        this.homeSkypeUsername = value;
        if (this.IsConnected) this.variables.homeSkypeHandle = value;
      }
    }

    /// <summary>
    /// No message of the office tells the door's state.
    /// </summary>
    public bool? DoorStatus {
      get { return null; }
    }

    public void SendChatMessage(string message) {
      this.variables.homeMessage = message;
    }

    public void TriggerDoor() {
      this.variables.ActuateDoor();
    }

    /// <summary>
    /// The phone lock is the home's own: it is taken or given back at once.
    /// </summary>
    public void LockPhone(string user, bool locked) {
      if (PhoneLocked != null) PhoneLocked(user, locked);
    }

    private void variables_HomeMessageChanged(string message) {
      // Null messages raise no chat update.
      if (message != null && ChatUpdated != null) ChatUpdated("home", message);
    }

    private void variables_OfficeMessageChanged(string message) {
      if (message != null && ChatUpdated != null) ChatUpdated("office", message);
    }

    private void variables_HomeSkypeHandleChanged(string handle) {
      // the office clears the handle when it sends its values to a joining client: give ours again
      if (handle == null && this.homeSkypeUsername != null) this.variables.homeSkypeHandle = this.homeSkypeUsername;
    }

    private void variables_OfficeSkypeHandleChanged(string handle) {
      if (OfficeSkypeUserUpdated != null) OfficeSkypeUserUpdated(handle);
    }

    private void variables_DoorActuationAvailable(bool available) {
      if (DoorAvailableChanged != null) DoorAvailableChanged(available);
    }

    private void variables_DoorbellStatusChanged(bool status) {
      if (HomeDoorbellTriggered != null) HomeDoorbellTriggered(status);
    }
    #endregion

    #region Home requests: value packets under their own keys, tagged with the sender's identity

    public void TriggerPeek() {
      SendHomePacket(Constants.PEEK_NAME);
    }

    public void RingOfficeDoorbell() {
      SendHomePacket(Constants.OFFICE_DOORBELL_NAME);
    }

    public void CancelTransferRequest(string path, string reason) {
      SendHomePacket(path, "cancel", reason);
    }

    /// <summary>
    /// This does nothing when not connected. The packet is laid out as [sender identity,
    /// values...]: CancelTransferRequest(p, r) sends key p with {id, "cancel", r}, which
    /// FileTransfer reads as values[1] and values[2].
    /// </summary>
    internal void SendHomePacket(string key, params object[] values) {
      if (this.valueStream == null) return;
      object[] packet = new object[values.Length + 1];
      packet[0] = this.sessionStream.UniqueIdentity;
      values.CopyTo(packet, 1);
      this.valueStream.Send(new ValuePacket(key, packet));
    }

    internal void SendVideo(VideoFrame frame) {
      if (this.videoStream != null) this.videoStream.Send(frame);
    }

    internal int Identity {
      // Returns -1 when there is no session stream.
      get { return this.sessionStream == null ? -1 : this.sessionStream.UniqueIdentity; }
    }

    private void HandleHomePacket(ValuePacket packet) {
      // Anything whose value is not an object array is dropped here.
      if (packet == null || !(packet.value is object[])) return;
      object[] values = (object[])packet.value;
      if (values[0].Equals(this.Identity)) return;   // the repeater returns what we sent

      // A file offer reaches the window as FileTransferRequested with its key, which becomes the
      // receiving FileTransfer's path. Every other home packet, including later packets of that
      // same transfer, goes to HomePacketReceived, where each FileTransfer filters by its own key.
      if (packet.key.StartsWith(FILE_TRANSFER_NAME) && "request".Equals(values[1])) {
        if (FileTransferRequested != null) FileTransferRequested(packet.key);
      } else if (HomePacketReceived != null) {
        HomePacketReceived(packet.key, values);
      }
    }
    #endregion
  }
}
