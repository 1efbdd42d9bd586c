/*
 * Runs the office end of a two-way link: on load it starts a local repeater server, connects a
 * client to it, opens a session stream plus video and value object streams, and wires shared
 * variables, video and audio wrappers and an interface kit to the form's controls. A timer that
 * does not repeat on its own drives the network: each tick updates the client, drains the session,
 * video and value queues, ends an expired peek, then restarts itself. Session join and leave
 * messages toggle the buttons, the status text and the video stream. Value messages ring the
 * doorbell, start a peek or go to the shared variables, whose change events feed chat, status and
 * call state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;

using GT.Net;
using MEdiaSpaceCore;

using Timer = System.Timers.Timer;

namespace MEdiaSpaceOffice
{
    class OfficeForm : CustomForm
    {
        /// <summary>
        /// Mouse position inside outgoingPictureBox when the button went down; MouseMove adds the
        /// distance from this point to the box position, so the grabbed spot stays under the
        /// cursor.
        /// </summary>
        private int _dragX;
        private int _dragY;
        private System.Windows.Forms.PictureBox incomingPictureBox;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Button documentButton;
        private System.Windows.Forms.TextBox chatOutputBox;
        private System.Windows.Forms.TextBox chatInputBox;
        private System.Windows.Forms.PictureBox outgoingPictureBox;
        private System.Windows.Forms.Button phoneButton;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;

        /// <summary>
        /// Passed to SetPhoneButtonStatus as its talking flag, so false selects the green phone
        /// image.
        /// </summary>
        private bool NOT_CONNECTED = false;
        /// <summary>
        /// Set only by audioWrapper_CallConnected; it picks the fast or slow frame rate on call
        /// changes, video configuration changes and peek expiry, and decides whether the phone
        /// button starts or stops a call.
        /// </summary>
        protected bool _talking = false;
        private Variables _variables = null;
        protected VideoWrapper _videoWrapper = null;
        protected AudioWrapper _audioWrapper = null;
        private ClientRepeater _server = null;
        private Client _client = null;
        private ISessionStream _sessionStream = null;
        private IObjectStream _videoStream = null;
        private IObjectStream _valueStream = null;
        private Timer _timer = null;
        private MeldaRel.SharedPhidgets.ConnectionManager _connectionManager = null;
        private MeldaRel.SharedPhidgets.InterfaceKit _interfaceKit = null;
        private bool _isDragging = false;
        /// <summary>
        /// DateTime.MinValue means no peek is running; any other value is the local time at which a
        /// timer tick drops the video back to the slow rate.
        /// </summary>
        private DateTime _peekEnd = DateTime.MinValue;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// custom function for retrieving host IP address 
        /// and setting them to the status bar
        /// </summary>
        public OfficeForm() 
        {
            InitializeComponent();
            
            // Builds the status text as the host name, an opening parenthesis, then every address
            // DNS returns for that name, each followed by ", ".
            string ipAddress = "";
            string strHostName = System.Net.Dns.GetHostName();
            ipAddress = strHostName + "(";

            System.Net.IPHostEntry ipEntry = System.Net.Dns.GetHostEntry (strHostName);
            System.Net.IPAddress [] addr = ipEntry.AddressList;

            for(int i=0 ; i<addr.Length; i++ )
                ipAddress += addr[i].ToString() + ", ";

            // TrimEnd strips only the trailing ", " left by the loop; with no addresses the text
            // ends in "(" and nothing is removed.
            ipAddress = ipAddress.TrimEnd(new char[]{',',' '});

            this.lblStatus.Text = ipAddress;
        }

        private void OfficeForm_Load(object sender, EventArgs e)
        {
            // The handlers are attached before SetStream links the variables to the value stream,
            // so changes that arrive later reach the form.
            _variables = new Variables();
            _variables.DoorActuated += new Variables.DoorActuationHandler(_variables_DoorActuated);
            _variables.HomeMessageChanged += new Variables.MessageChangeHandler(_variables_HomeMessageChanged);
            _variables.HomeNoteTextChanged += new Variables.NoteTextChangeHandler(_variables_HomeNoteTextChanged);
            _variables.HomeSkypeHandleChanged += new Variables.SkypeHandleChangeHandler(_variables_HomeSkypeHandleChanged);
            _variables.HomeStatusChanged += new Variables.StatusChangeHandler(_variables_HomeStatusChanged);
            _variables.OfficeMessageChanged += new Variables.MessageChangeHandler(_variables_OfficeMessageChanged);
            _variables.OfficeVideoConfigurationChanged += new Variables.VideoConfigurationChangeHandler(_variables_OfficeVideoConfigurationChanged);

            // Until a remote client joins, the document and phone buttons stay disabled, the phone
            // shows the not-talking image and the remote picture is blank;
            // HandleIncomingSessionMessage repeats the same resets when the remote client leaves.
            SetDocumentButtonEnabled(false);
            SetPhoneButtonEnabled(false);
            SetPhoneButtonStatus(NOT_CONNECTED);
            SetRemoteImage(null);

        // initialize the GT server
            _server = new ClientRepeater(Constants.OFFICE_PORT);
            // The server listens on OFFICE_PORT, and every stream below is opened to OfficeAddress
            // on that same port.
            _server.Start();

            _client = new Client(new MEdiaSpaceClientConfiguration());
            _client.ErrorEvent += new ErrorEventNotication(_client_ErrorEvent);
            _client.Start();

            // One set of requirements (reliable, ordered, aggregatable) is reused for the session,
            // video and value channels.
            ChannelDeliveryRequirements requirements = new ChannelDeliveryRequirements(Reliability.Reliable, MessageAggregation.Aggregatable, Ordering.Ordered);

            _sessionStream = _client.GetSessionStream(Properties.Settings.Default.OfficeAddress, Convert.ToString(Constants.OFFICE_PORT), Constants.SESSION_CHANNEL, requirements);
            // The load stops here without a session stream, because every timer tick dequeues from
            // it unconditionally.
            if (_sessionStream == null)
                throw new Exception("Problem monitoring session state of GT# library");
        
            _videoStream = _client.GetObjectStream(Properties.Settings.Default.OfficeAddress, Convert.ToString(Constants.OFFICE_PORT), Constants.VIDEO_CHANNEL, requirements);
            _valueStream = _client.GetObjectStream(Properties.Settings.Default.OfficeAddress, Convert.ToString(Constants.OFFICE_PORT), Constants.DATA_CHANNEL, requirements);

            // Variables sends its values out on this stream; incoming value messages reach it
            // through HandleIncomingValueMessage.
            _variables.SetStream(_valueStream);

        // set up the video wrapper
            _videoWrapper = new VideoWrapper(_variables.officeProtocol, _variables.officeFrameRateSlow, _variables.officeCompression, false, new VideoWrapper.LocalImageSentHandler(SetLocalImage));
            // The wrapper starts at the slow frame rate and routes local frames to SetLocalImage
            // and remote frames to SetRemoteImage; the video stream is attached only when a remote
            // client joins.
            _videoWrapper.ImageReceived += new VideoWrapper.RemoteImageSentHandler(SetRemoteImage);
            _videoWrapper.Start();

        // set up the audio wrapper
            _audioWrapper = new AudioWrapper(null);
            // The local audio handle is published through the shared variables so it is known to
            // the other side; FormClosed sets it back to null.
            _variables.officeSkypeHandle = _audioWrapper.CurrentHandle();
            
            _audioWrapper.CallConnected += new AudioWrapper.CallConnectedHandler(audioWrapper_CallConnected);
            // CallingAvailable drives the phone button's enabled state directly.
            _audioWrapper.CallingAvailable += new AudioWrapper.CallingAvailableHandler(SetPhoneButtonEnabled);

        // create the interfaceKit
            if (components == null)
                components = new System.ComponentModel.Container();
            // components is created here if it does not exist yet, because the connection manager
            // and interface kit are built with it and Dispose disposes it.
            _connectionManager = new MeldaRel.SharedPhidgets.ConnectionManager(components);
            _connectionManager.SharedDictionaryURL = "tcp://localhost:" + "sp";
            _connectionManager.OpenConnection();

            _interfaceKit = new MeldaRel.SharedPhidgets.InterfaceKit(components);

            _interfaceKit.AutoAttach = true;
            _interfaceKit.ComponentDescriptionPrefix = null;
            // When interfaceKitFirst is false, only the board whose serial matches
            // interfaceKitSerial is accepted; when it is true, no filter is added.
            if (!_variables.interfaceKitFirst)
                _interfaceKit.FilterSerialNumbers.Add(Convert.ToString(_variables.interfaceKitSerial));
            _interfaceKit.GUID = "59aed5ca-3bc6-431e-97cb-690c4fe66327";
            _interfaceKit.Invisible = false;
            _interfaceKit.OverrideDesignTimeLock = false;
            // Attach and Detach flip doorActuationAvailable; input changes on doorbellPort update
            // doorbellStatus.
            _interfaceKit.Attach += new EventHandler(_interfaceKit_Attach);
            _interfaceKit.Detach += new EventHandler(_interfaceKit_Detach);
            _interfaceKit.InputChange += new MeldaRel.SharedPhidgets.BitStateChangeEventHandler(_interfaceKit_InputChange);
            _interfaceKit.SensorChangeAsynchronous += interfaceKit_SensorChangeAsynchronous;

        // set up the code to automatically advance/process the network code
            _timer = new Timer(Constants.NETWORK_CHECK_RATE);
            // each tick starts the next when it is done, so no two ticks use the client and streams at once
            _timer.AutoReset = false;
            // NETWORK_CHECK_RATE is the delay in milliseconds between the end of one tick and the
            // start of the next, since each tick restarts the timer itself.
            _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
            _timer.Start();
        }

        /// <summary>
        /// Shutdown order is call, then video, then client; officeSkypeHandle is cleared while the
        /// client is still running, just before _client.Stop.
        /// </summary>
        private void OfficeForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        // close and dispose of the audio wrapper
            if (_audioWrapper != null && _audioWrapper.IsTalking())
                _audioWrapper.StopCall();

        // close and dispose of the video wrapper
            if (_videoWrapper != null)
            {
                _videoWrapper.Stop();
                _videoWrapper.SetStream(null);
            }

        // close the client
            if (_client != null)
            {
                _variables.officeSkypeHandle = null;
                _client.Stop();
            }
        }

        private void outgoingPictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            _isDragging = false;
        }

        private void outgoingPictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (_isDragging)
            {
                // The box moves by the distance the cursor has travelled from the grab point; for
                // example, grabbing at (10,10) and moving to (15,8) shifts it 5 right and 2 up.
                int top = outgoingPictureBox.Top + (e.Y - _dragY);
                int left = outgoingPictureBox.Left + (e.X - _dragX);

                // Clamps the preview inside incomingPictureBox with PBOX_MARGIN on every side;
                // with the designer sizes (incoming Top 57, Bottom 777, preview height 180) top
                // stays between 57+margin and 597−margin.
                top = Math.Max(top, incomingPictureBox.Top + Constants.PBOX_MARGIN);
                top = Math.Min(top, incomingPictureBox.Bottom - Constants.PBOX_MARGIN - outgoingPictureBox.Height);
                left = Math.Max(left, incomingPictureBox.Left + Constants.PBOX_MARGIN);
                left = Math.Min(left, incomingPictureBox.Right - Constants.PBOX_MARGIN - outgoingPictureBox.Width);

                outgoingPictureBox.Top = top;
                outgoingPictureBox.Left = left;
            }
        }

        private void outgoingPictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            _isDragging = true;
            _dragX = e.X;
            _dragY = e.Y;
        }

        private void chatInputBox_KeyUp(object sender, KeyEventArgs e)
        {
            // The message is sent by assigning officeMessage; the line appears in the chat box
            // through the OfficeMessageChanged event, not from here.
            if (e.KeyCode == Keys.Return)
            {
                _variables.officeMessage = chatInputBox.Text;
                chatInputBox.Text = "";
            }
        }

        private void documentButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The button toggles: when not talking and a target handle is known it starts a call, and
        /// in every other case, including no target, it calls StopCall.
        /// </summary>
        private void phoneButton_Click(object sender, EventArgs e)
        {
            // if we aren't already talking and there is a handle to call, then start the call...
            if (!_talking && _audioWrapper.TargetHandle != null)
            {
                // this could take several seconds (is effectively synchronous), so we want to start it in a new thread
                System.Threading.Thread callStarter = new System.Threading.Thread(new System.Threading.ThreadStart(_audioWrapper.StartCall));
                // As a background thread, a call that is still connecting does not keep the
                // process alive after the form closes.
                callStarter.IsBackground = true;
                callStarter.Start();
            }
            else
                _audioWrapper.StopCall();
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Once the client is null or inactive, the timer is disposed and not restarted, which
            // ends the network loop for good.
            if (_client == null || !_client.Active)
            {
                _timer.Stop();
                _timer.Dispose();
                _timer = null;
                return;
            }

        // update the client
            _client.Update();
        
        // handle any pending session messages
            SessionMessage sessionMessage;
            // Each loop runs until DequeueMessage(0) returns null, so all messages queued since
            // the last tick are handled in this one.
            while ((sessionMessage = _sessionStream.DequeueMessage(0)) != null)
                HandleIncomingSessionMessage(sessionMessage);

        // handle any pending video messages
            object message;
            while ((message = _videoStream.DequeueMessage(0)) != null)
                _videoWrapper.HandleIncomingMessage(message);

        // handle any pending environmental messages
            lock (_variables)
            while ((message = _valueStream.DequeueMessage(0)) != null)
                HandleIncomingValueMessage(message);

        // end a peek once its time is up
            if (_peekEnd != DateTime.MinValue && DateTime.Now >= _peekEnd)
            {
                // The end time is reset first so the expiry fires once; during a call the fast
                // rate is kept, because the call owns the frame rate.
                _peekEnd = DateTime.MinValue;
                if (!_talking)
                    _videoWrapper.SetFramerate(_variables.officeFrameRateSlow);
            }

            // Restarting only after all the work is done is what schedules the next tick.
            _timer.Start();
        }

        private void HandleIncomingValueMessage(object message)
        {
            // A ValuePacket keyed OFFICE_DOORBELL_NAME posts a chat line and brings the window
            // forward through BeginInvoke; PEEK_NAME starts a peek; every other message, including
            // anything that is not a ValuePacket, goes to Variables.
            ValuePacket packet = message as ValuePacket;
            if (packet != null && packet.key == Constants.OFFICE_DOORBELL_NAME)
            {
                AddChatMessage("MEdia Space", "The home rang the doorbell.");
                BeginInvoke(new MethodInvoker(Activate));
            }
            else if (packet != null && packet.key == Constants.PEEK_NAME)
            {
            // the home takes a look: the office's video at the fast frame rate for a while
                _videoWrapper.SetFramerate(_variables.officeFrameRateFast);
                // A second peek before expiry pushes the end time out to PEEK_DURATION seconds
                // from now.
                _peekEnd = DateTime.Now.AddSeconds(Constants.PEEK_DURATION);
            }
            else
                _variables.HandleIncomingMessage(message);
        }

        private void HandleIncomingSessionMessage(SessionMessage message)
        {
            // A Joined message carrying this client's own identity is ignored, so only another
            // client's join counts as the remote side connecting.
            if (message.Action == SessionAction.Joined
                && message.ClientId != _sessionStream.UniqueIdentity)
            {
                AddChatMessage("MEdiaSpace", "The remote client has connected successfully.");

            // get the values of the simple variables
                _variables.Populate();

                // The video wrapper is given the video stream only now; on leave it is set back to
                // null.
                _videoWrapper.SetStream(_videoStream);
                SetConnected(true);
                SetDocumentButtonEnabled(true);
                SetPhoneButtonEnabled(true);
                SetPhoneButtonStatus(NOT_CONNECTED);
                SetRemoteImage(null);
            }
            else if (message.Action == SessionAction.Left)
            {
                SetConnected(false);
                SetDocumentButtonEnabled(false);
                SetPhoneButtonEnabled(false);
                SetPhoneButtonStatus(NOT_CONNECTED);
                SetRemoteImage(null);
                ClearChatSpool();
                AddChatMessage("MEdia Space", "The remote client has disconnected");

                // After a leave, the video is detached, any running call is stopped and the home
                // handle is cleared.
                _videoWrapper.SetStream(null);
                if (_audioWrapper != null && _audioWrapper.IsTalking())
                    _audioWrapper.StopCall();
                _variables.homeSkypeHandle = null;
            }
        }

        private void _client_ErrorEvent(ErrorSummary summary)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        private void audioWrapper_CallConnected(bool talking)
        {
            // A connected call switches the local video to the fast frame rate, and a dropped call
            // switches it back to the slow one.
            _talking = talking;
            SetPhoneButtonStatus(_talking);
            if (_talking)
                _videoWrapper.SetFramerate(_variables.officeFrameRateFast);
            else
                _videoWrapper.SetFramerate(_variables.officeFrameRateSlow);
        }

        private void _interfaceKit_Attach(object sender, EventArgs e)
        {
            _variables.doorActuationAvailable = true;
        }

        private void _interfaceKit_Detach(object sender, EventArgs e)
        {
            _variables.doorActuationAvailable = false;
        }

        private void _interfaceKit_InputChange(object sender, MeldaRel.SharedPhidgets.BitStateChangeEventArgs e)
        {
            if (e.Index == _variables.doorbellPort)
            {
                _variables.doorbellStatus = e.State;
            }
        }
        
        private void interfaceKit_SensorChangeAsynchronous(object sender, MeldaRel.SharedPhidgets.IndexSensorChangeEventArgs e)
        {
        }

        private void _variables_DoorActuated()
        {
            // Pulses the door motor output for doorMotorDelay seconds on the calling thread, for
            // example 1.5 gives a 1500 ms sleep, then marks actuation available again; nothing
            // happens without an attached board.
            if (_interfaceKit != null && _interfaceKit.Attached)
            {
                _interfaceKit.Outputs[_variables.doorMotorPort].State = true;
                System.Threading.Thread.Sleep((int)(_variables.doorMotorDelay * 1000));
                _interfaceKit.Outputs[_variables.doorMotorPort].State = false;
                _variables.doorActuationAvailable = true;
            }
        }

        private void _variables_HomeMessageChanged(string message)
        {
            if (message != null)
                AddChatMessage("Home", message);
        }

        private void _variables_HomeNoteTextChanged(string noteText)
        {
        }

        private void _variables_HomeSkypeHandleChanged(string skypeHandle)
        {
            // The sink username is set even when it is null; a non-null handle enables the phone
            // button and null disables it.
            _audioWrapper.SetSinkUsername(skypeHandle);

            if (skypeHandle != null)
                SetPhoneButtonEnabled(true);
            else
                SetPhoneButtonEnabled(false);
        }

        private void _variables_HomeStatusChanged(string status)
        {
            DisplayTextInControl(statusLabel, status);
        }

        private void _variables_OfficeMessageChanged(string message)
        {
            if (message != null)
                AddChatMessage("Office", message);
        }

        private void _variables_OfficeVideoConfigurationChanged(Constants.VIDEO_PROTOCOLS protocol, int compression, double frameRateSlow, double frameRateFast)
        {
            // Protocol and compression apply at once, while the frame rate follows the current
            // call state, fast when talking and slow otherwise.
            if (_videoWrapper != null)
            {
                this._videoWrapper.SetVideoProtocol(protocol);
                this._videoWrapper.SetJPEGCompression(compression);
                if (_talking)
                    _videoWrapper.SetFramerate(frameRateFast);
                else
                    _videoWrapper.SetFramerate(frameRateSlow);
            }
        }

        private void SetConnected(bool connected)
        {
            // When connected, the label shows the home status if one is known and a fixed fallback
            // title if not; when disconnected it shows "(not connected)".
            if (connected)
            {
                if (_variables.homeStatus != null)
                    DisplayTextInControl(statusLabel, _variables.homeStatus);
                else
                    DisplayTextInControl(statusLabel, "Robin's Home Office");
            }
            else
                DisplayTextInControl(statusLabel, "(not connected)");
        }

        private void SetDocumentButtonEnabled(bool enabled)
        {
            EnableControl(documentButton, enabled);
        }

        private void SetPhoneButtonEnabled(bool enabled)
        {
            EnableControl(phoneButton, enabled);
        }

        private void SetPhoneButtonStatus(bool talking)
        {
            // session and call callbacks come on other threads: the button is set on the UI thread
            if (phoneButton.InvokeRequired)
            {
                // The same call is posted to the UI thread with the same argument, where
                // InvokeRequired is false and the image is set.
                BeginInvoke(new Action<bool>(SetPhoneButtonStatus), talking);
                return;
            }

            if (talking)
                phoneButton.Image = global::MEdiaSpaceOffice.Properties.Resources.redphone_large;
            else
                phoneButton.Image = global::MEdiaSpaceOffice.Properties.Resources.greenphone_large;
        }

        private void SetRemoteImage(Image image)
        {
            DisplayImageInPictureBox(incomingPictureBox, image);
        }

        private void SetLocalImage(Image image)
        {
            // Rotate180FlipY is the same as a horizontal mirror, so the local preview is shown
            // mirrored; the image is changed in place before display.
            if (image != null)
                image.RotateFlip(RotateFlipType.Rotate180FlipY);

            DisplayImageInPictureBox(outgoingPictureBox, image);
        }

        private void AddChatMessage(string sender, string message)
        {
            // the chat box is read and written on the UI thread, one message after another
            if (chatOutputBox.InvokeRequired)
            {
                // The call is posted back to the UI thread, so messages from network and call
                // threads are appended one after another in posting order.
                BeginInvoke(new Action<string, string>(AddChatMessage), sender, message);
                return;
            }

            // Appends "sender: message" and a newline to the whole text; for example
            // AddChatMessage("Home", "hi") adds "Home: hi" on a new line.
            DisplayTextInControl(chatOutputBox, chatOutputBox.Text + sender + ": " + message + Environment.NewLine);

        // whenever we're updating the chat box, we want to make sure the user is ready to keep chatting
            FocusOnControl(chatInputBox);
        }

        private void ClearChatSpool()
        {
            // Called when the remote client leaves, so the next session starts with an empty chat.
            DisplayTextInControl(chatOutputBox, "");
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer's parts and anything created with it in
            // OfficeForm_Load.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 984×950 client area: a 960×720 incoming picture with the 240×180 draggable
        /// preview over its top-right corner, the chat boxes and the two 125-pixel buttons below
        /// it, and the status strip; it also hooks Load and FormClosed, which start and stop all
        /// networking.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OfficeForm));
            this.statusLabel = new System.Windows.Forms.Label();
            this.incomingPictureBox = new System.Windows.Forms.PictureBox();
            this.chatOutputBox = new System.Windows.Forms.TextBox();
            this.chatInputBox = new System.Windows.Forms.TextBox();
            this.documentButton = new System.Windows.Forms.Button();
            this.outgoingPictureBox = new System.Windows.Forms.PictureBox();
            this.phoneButton = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.incomingPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.outgoingPictureBox)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusLabel
            // 
            this.statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.statusLabel.Font = new System.Drawing.Font("Gill Sans MT", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.statusLabel.Location = new System.Drawing.Point(12, 9);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(960, 45);
            this.statusLabel.TabIndex = 0;
            this.statusLabel.Text = "(not connected)";
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // incomingPictureBox
            // 
            this.incomingPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.incomingPictureBox.BackColor = System.Drawing.Color.Black;
            this.incomingPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.incomingPictureBox.Location = new System.Drawing.Point(12, 57);
            this.incomingPictureBox.Name = "incomingPictureBox";
            this.incomingPictureBox.Size = new System.Drawing.Size(960, 720);
            this.incomingPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.incomingPictureBox.TabIndex = 0;
            this.incomingPictureBox.TabStop = false;
            // 
            // chatOutputBox
            // 
            this.chatOutputBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chatOutputBox.Location = new System.Drawing.Point(12, 795);
            this.chatOutputBox.Multiline = true;
            this.chatOutputBox.Name = "chatOutputBox";
            this.chatOutputBox.ReadOnly = true;
            this.chatOutputBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.chatOutputBox.Size = new System.Drawing.Size(674, 99);
            this.chatOutputBox.TabIndex = 3;
            // 
            // chatInputBox
            // 
            this.chatInputBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chatInputBox.Location = new System.Drawing.Point(12, 900);
            this.chatInputBox.Name = "chatInputBox";
            this.chatInputBox.Size = new System.Drawing.Size(674, 20);
            this.chatInputBox.TabIndex = 5;
            this.chatInputBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.chatInputBox_KeyUp);
            // 
            // documentButton
            // 
            this.documentButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.documentButton.BackColor = System.Drawing.SystemColors.Control;
            this.documentButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ButtonShadow;
            this.documentButton.Image = MEdiaSpaceOffice.Properties.Resources.document_large;
            this.documentButton.Location = new System.Drawing.Point(847, 795);
            this.documentButton.Name = "documentButton";
            this.documentButton.Size = new System.Drawing.Size(125, 125);
            this.documentButton.TabIndex = 4;
            this.documentButton.UseVisualStyleBackColor = false;
            this.documentButton.Click += new System.EventHandler(this.documentButton_Click);
            // 
            // outgoingPictureBox
            // 
            this.outgoingPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.outgoingPictureBox.BackColor = System.Drawing.Color.Black;
            this.outgoingPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.outgoingPictureBox.Location = new System.Drawing.Point(712, 77);
            this.outgoingPictureBox.Name = "outgoingPictureBox";
            this.outgoingPictureBox.Size = new System.Drawing.Size(240, 180);
            this.outgoingPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.outgoingPictureBox.TabIndex = 8;
            this.outgoingPictureBox.TabStop = false;
            this.outgoingPictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.outgoingPictureBox_MouseMove);
            this.outgoingPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.outgoingPictureBox_MouseDown);
            this.outgoingPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.outgoingPictureBox_MouseUp);
            // 
            // phoneButton
            // 
            this.phoneButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.phoneButton.BackColor = System.Drawing.SystemColors.Control;
            this.phoneButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ButtonShadow;
            this.phoneButton.Image = global::MEdiaSpaceOffice.Properties.Resources.greenphone_large;
            this.phoneButton.Location = new System.Drawing.Point(716, 795);
            this.phoneButton.Name = "phoneButton";
            this.phoneButton.Size = new System.Drawing.Size(125, 125);
            this.phoneButton.TabIndex = 9;
            this.phoneButton.UseVisualStyleBackColor = false;
            this.phoneButton.Click += new System.EventHandler(this.phoneButton_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.lblStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 928);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(984, 22);
            this.statusStrip1.TabIndex = 10;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(128, 17);
            this.toolStripStatusLabel1.Text = "Machine Information:";
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(841, 17);
            this.lblStatus.Spring = true;
            this.lblStatus.Text = "Loading...";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OfficeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ClientSize = new System.Drawing.Size(984, 950);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.phoneButton);
            this.Controls.Add(this.outgoingPictureBox);
            this.Controls.Add(this.chatInputBox);
            this.Controls.Add(this.chatOutputBox);
            this.Controls.Add(this.documentButton);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.incomingPictureBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(992, 961);
            this.Name = "OfficeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MEdia Space (Office)";
            this.Load += new System.EventHandler(this.OfficeForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OfficeForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.incomingPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.outgoingPictureBox)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
