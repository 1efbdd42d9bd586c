/*
 * Runs the home end of a two-site media space: a window that shows incoming and outgoing video,
 * carries chat, places Skype calls, sends and receives files, and sends door, doorbell, peek and
 * restart requests to an office machine. The constructor builds a HomeConnection, a VideoManager
 * that takes that connection, a SkypeManager and a Phidgets InterfaceKit, and subscribes the form
 * to their events. Those events may arrive off the UI thread, so most handlers update controls
 * through the reflection-based ThreadSafeCall helpers, which post work to the form with
 * BeginInvoke. The handlers share a single SoundPlayer, one file-transfer dialog slot and the
 * motion and away counters. Closing the form shuts the parts down in order and then kills the
 * process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.IsolatedStorage;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using GT.Net;
using MeldaRel.Phidgets;
using MEdiaSpaceCore;

namespace MEdiaSpaceHome {
  public class HomeWindow : Form {
    /// <summary>
    /// Port that RemoteRestart opens a session channel on at the target address.
    /// </summary>
    private const int RESTARTPORT = 8090;
    /// <summary>
    /// Flag values for the user32 mouse_event call declared below.
    /// </summary>
    private const int MOUSEEVENTF_LEFTDOWN = 0x02;
    private const int MOUSEEVENTF_LEFTUP = 0x04;
    private const int MOUSEEVENTF_RIGHTDOWN = 0x08;
    private const int MOUSEEVENTF_RIGHTUP = 0x10;
    [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
    public static extern void mouse_event(long dwFlags, long dx, long dy, long cButtons, long dwExtraInfo);

    private System.ComponentModel.IContainer components = null;

    private TextBox txtChatInput;
    private RichTextBox txtChatOutput;
    private Panel pnlVideo;
    private PictureBox pbIncoming;
    private PictureBox pbOutgoing;
    private Panel pnlChat;
    private TrackBar tbBlinds;
    private PictureBox pictureBox3;
    private PictureBox pictureBox2;
    private PictureBox pictureBox1;
    private Timer tmrAway;
    private StatusStrip ssStatus;
    private ToolStripStatusLabel lblMotion;
    private ToolStripProgressBar pbMotion;
    private ToolStripStatusLabel lblInactivity;
    private ToolStripProgressBar pbInactivity;
    private FlowLayoutPanel pnlTools;
    private Button btnConnect;
    private Panel pnlDivider1;
    private Button btnDoor;
    private Button btnPhone;
    private Button btnDocument;
    private Button btnDoorbell;
    private Panel panel1;
    private Button btnTools;
    private Panel panel2;
    private Button btnRestart;
    private ToolTip toolTip1;

    /// <summary>
    /// Created in the constructor before the VideoManager, which is given it as an argument;
    /// connection state, ConnectedIP, door status and all requests to the office go through it.
    /// </summary>
    private HomeConnection conn = null;
    private VideoManager video = null;
    private SkypeManager audio = null;

    /// <summary>
    /// Holds the one open transfer dialog, whether sending or receiving; non-null means a transfer
    /// window is in use, and frmTransfer_FormClosed sets it back to null.
    /// </summary>
    private FileTransferDialog frmTransfer = null;

    /// <summary>
    /// Disposed and set to null in HomeWindow_FormClosed.
    /// </summary>
    private InterfaceKit ifkit = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Designer layout. Several limits used elsewhere are set here: tbBlinds runs 0 to 100,
    /// pbMotion's maximum is 1000, and tmrAway ticks every 1000 ms. The status strip stays hidden
    /// until an interface kit attaches. The door, phone, document and doorbell buttons stay
    /// disabled until a connection enables them.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HomeWindow));
      this.txtChatInput = new System.Windows.Forms.TextBox();
      this.txtChatOutput = new System.Windows.Forms.RichTextBox();
      this.pnlVideo = new System.Windows.Forms.Panel();
      this.pbOutgoing = new System.Windows.Forms.PictureBox();
      this.pbIncoming = new System.Windows.Forms.PictureBox();
      this.pnlChat = new System.Windows.Forms.Panel();
      this.pictureBox3 = new System.Windows.Forms.PictureBox();
      this.pictureBox2 = new System.Windows.Forms.PictureBox();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.tbBlinds = new System.Windows.Forms.TrackBar();
      this.tmrAway = new System.Windows.Forms.Timer(this.components);
      this.ssStatus = new System.Windows.Forms.StatusStrip();
      this.lblMotion = new System.Windows.Forms.ToolStripStatusLabel();
      this.pbMotion = new System.Windows.Forms.ToolStripProgressBar();
      this.lblInactivity = new System.Windows.Forms.ToolStripStatusLabel();
      this.pbInactivity = new System.Windows.Forms.ToolStripProgressBar();
      this.pnlTools = new System.Windows.Forms.FlowLayoutPanel();
      this.btnConnect = new System.Windows.Forms.Button();
      this.pnlDivider1 = new System.Windows.Forms.Panel();
      this.btnDoor = new System.Windows.Forms.Button();
      this.btnPhone = new System.Windows.Forms.Button();
      this.btnDocument = new System.Windows.Forms.Button();
      this.btnDoorbell = new System.Windows.Forms.Button();
      this.panel1 = new System.Windows.Forms.Panel();
      this.btnTools = new System.Windows.Forms.Button();
      this.panel2 = new System.Windows.Forms.Panel();
      this.btnRestart = new System.Windows.Forms.Button();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.pnlVideo.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pbOutgoing)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pbIncoming)).BeginInit();
      this.pnlChat.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tbBlinds)).BeginInit();
      this.ssStatus.SuspendLayout();
      this.pnlTools.SuspendLayout();
      this.SuspendLayout();
      // 
      // txtChatInput
      // 
      this.txtChatInput.AcceptsReturn = true;
      this.txtChatInput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.txtChatInput.Location = new System.Drawing.Point(67, 99);
      this.txtChatInput.Name = "txtChatInput";
      this.txtChatInput.Size = new System.Drawing.Size(480, 20);
      this.txtChatInput.TabIndex = 11;
      this.txtChatInput.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtChatInput_KeyDown);
      // 
      // txtChatOutput
      // 
      this.txtChatOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.txtChatOutput.Location = new System.Drawing.Point(67, 0);
      this.txtChatOutput.Name = "txtChatOutput";
      this.txtChatOutput.ReadOnly = true;
      this.txtChatOutput.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
      this.txtChatOutput.Size = new System.Drawing.Size(480, 93);
      this.txtChatOutput.TabIndex = 22;
      this.txtChatOutput.Text = "";
      // 
      // pnlVideo
      // 
      this.pnlVideo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.pnlVideo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.pnlVideo.Controls.Add(this.pbOutgoing);
      this.pnlVideo.Controls.Add(this.pbIncoming);
      this.pnlVideo.Location = new System.Drawing.Point(12, 48);
      this.pnlVideo.Name = "pnlVideo";
      this.pnlVideo.Size = new System.Drawing.Size(547, 402);
      this.pnlVideo.TabIndex = 23;
      // 
      // pbOutgoing
      // 
      this.pbOutgoing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.pbOutgoing.BackColor = System.Drawing.Color.Black;
      this.pbOutgoing.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.pbOutgoing.Cursor = System.Windows.Forms.Cursors.SizeAll;
      this.pbOutgoing.Location = new System.Drawing.Point(300, 3);
      this.pbOutgoing.Name = "pbOutgoing";
      this.pbOutgoing.Size = new System.Drawing.Size(240, 180);
      this.pbOutgoing.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.pbOutgoing.TabIndex = 18;
      this.pbOutgoing.TabStop = false;
      this.pbOutgoing.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pbOutgoing_MouseMove);
      this.pbOutgoing.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbOutgoing_MouseDown);
      // 
      // pbIncoming
      // 
      this.pbIncoming.BackColor = System.Drawing.Color.Black;
      this.pbIncoming.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.pbIncoming.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pbIncoming.Location = new System.Drawing.Point(0, 0);
      this.pbIncoming.Name = "pbIncoming";
      this.pbIncoming.Size = new System.Drawing.Size(543, 398);
      this.pbIncoming.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.pbIncoming.TabIndex = 9;
      this.pbIncoming.TabStop = false;
      this.pbIncoming.DoubleClick += new System.EventHandler(this.pbIncoming_DoubleClick);
      // 
      // pnlChat
      // 
      this.pnlChat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.pnlChat.Controls.Add(this.pictureBox3);
      this.pnlChat.Controls.Add(this.pictureBox2);
      this.pnlChat.Controls.Add(this.pictureBox1);
      this.pnlChat.Controls.Add(this.txtChatOutput);
      this.pnlChat.Controls.Add(this.txtChatInput);
      this.pnlChat.Controls.Add(this.tbBlinds);
      this.pnlChat.Location = new System.Drawing.Point(12, 456);
      this.pnlChat.Name = "pnlChat";
      this.pnlChat.Size = new System.Drawing.Size(547, 119);
      this.pnlChat.TabIndex = 25;
      // 
      // pictureBox3
      // 
      this.pictureBox3.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.pictureBox3.Image = global::MEdiaSpaceHome.Properties.Resources.halfblinds;
      this.pictureBox3.Location = new System.Drawing.Point(2, 49);
      this.pictureBox3.Name = "pictureBox3";
      this.pictureBox3.Size = new System.Drawing.Size(16, 16);
      this.pictureBox3.TabIndex = 27;
      this.pictureBox3.TabStop = false;
      // 
      // pictureBox2
      // 
      this.pictureBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.pictureBox2.Image = global::MEdiaSpaceHome.Properties.Resources.noblinds;
      this.pictureBox2.Location = new System.Drawing.Point(2, 98);
      this.pictureBox2.Name = "pictureBox2";
      this.pictureBox2.Size = new System.Drawing.Size(16, 16);
      this.pictureBox2.TabIndex = 27;
      this.pictureBox2.TabStop = false;
      // 
      // pictureBox1
      // 
      this.pictureBox1.Image = global::MEdiaSpaceHome.Properties.Resources.fullblinds;
      this.pictureBox1.Location = new System.Drawing.Point(2, 5);
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.Size = new System.Drawing.Size(16, 16);
      this.pictureBox1.TabIndex = 27;
      this.pictureBox1.TabStop = false;
      // 
      // tbBlinds
      // 
      this.tbBlinds.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)));
      this.tbBlinds.Location = new System.Drawing.Point(21, 0);
      this.tbBlinds.Maximum = 100;
      this.tbBlinds.Name = "tbBlinds";
      this.tbBlinds.Orientation = System.Windows.Forms.Orientation.Vertical;
      this.tbBlinds.Size = new System.Drawing.Size(56, 119);
      this.tbBlinds.TabIndex = 26;
      this.tbBlinds.TickFrequency = 10;
      this.tbBlinds.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
      this.tbBlinds.Scroll += new System.EventHandler(this.tbBlinds_Scroll);
      this.tbBlinds.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tbBlinds_MouseUp);
      // 
      // tmrAway
      // 
      this.tmrAway.Interval = 1000;
      this.tmrAway.Tick += new System.EventHandler(this.tmrAway_Tick);
      // 
      // ssStatus
      // 
      this.ssStatus.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.ssStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblMotion,
            this.pbMotion,
            this.lblInactivity,
            this.pbInactivity});
      this.ssStatus.Location = new System.Drawing.Point(0, 588);
      this.ssStatus.Name = "ssStatus";
      this.ssStatus.Size = new System.Drawing.Size(571, 22);
      this.ssStatus.TabIndex = 27;
      this.ssStatus.Text = "statusStrip1";
      this.ssStatus.Visible = false;
      // 
      // lblMotion
      // 
      this.lblMotion.Name = "lblMotion";
      this.lblMotion.Size = new System.Drawing.Size(51, 17);
      this.lblMotion.Text = "Motion:";
      this.lblMotion.Click += new System.EventHandler(this.lblMotion_Click);
      // 
      // pbMotion
      // 
      this.pbMotion.Maximum = 1000;
      this.pbMotion.Name = "pbMotion";
      this.pbMotion.Size = new System.Drawing.Size(100, 16);
      // 
      // lblInactivity
      // 
      this.lblInactivity.Name = "lblInactivity";
      this.lblInactivity.Size = new System.Drawing.Size(63, 17);
      this.lblInactivity.Text = "Inactivity:";
      // 
      // pbInactivity
      // 
      this.pbInactivity.Name = "pbInactivity";
      this.pbInactivity.Size = new System.Drawing.Size(100, 16);
      // 
      // pnlTools
      // 
      this.pnlTools.Controls.Add(this.btnConnect);
      this.pnlTools.Controls.Add(this.pnlDivider1);
      this.pnlTools.Controls.Add(this.btnDoor);
      this.pnlTools.Controls.Add(this.btnPhone);
      this.pnlTools.Controls.Add(this.btnDocument);
      this.pnlTools.Controls.Add(this.btnDoorbell);
      this.pnlTools.Controls.Add(this.panel1);
      this.pnlTools.Controls.Add(this.btnTools);
      this.pnlTools.Controls.Add(this.panel2);
      this.pnlTools.Controls.Add(this.btnRestart);
      this.pnlTools.Dock = System.Windows.Forms.DockStyle.Top;
      this.pnlTools.Location = new System.Drawing.Point(0, 0);
      this.pnlTools.Name = "pnlTools";
      this.pnlTools.Size = new System.Drawing.Size(571, 47);
      this.pnlTools.TabIndex = 28;
      // 
      // btnConnect
      // 
      this.btnConnect.Image = global::MEdiaSpaceHome.Properties.Resources.disconnected;
      this.btnConnect.Location = new System.Drawing.Point(3, 3);
      this.btnConnect.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
      this.btnConnect.Name = "btnConnect";
      this.btnConnect.Size = new System.Drawing.Size(42, 42);
      this.btnConnect.TabIndex = 0;
      this.btnConnect.UseVisualStyleBackColor = true;
      this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
      // 
      // pnlDivider1
      // 
      this.pnlDivider1.BackColor = System.Drawing.SystemColors.ControlDark;
      this.pnlDivider1.Location = new System.Drawing.Point(48, 6);
      this.pnlDivider1.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
      this.pnlDivider1.Name = "pnlDivider1";
      this.pnlDivider1.Size = new System.Drawing.Size(1, 36);
      this.pnlDivider1.TabIndex = 1;
      // 
      // btnDoor
      // 
      this.btnDoor.Enabled = false;
      this.btnDoor.Image = global::MEdiaSpaceHome.Properties.Resources.closed;
      this.btnDoor.Location = new System.Drawing.Point(52, 3);
      this.btnDoor.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.btnDoor.Name = "btnDoor";
      this.btnDoor.Size = new System.Drawing.Size(42, 42);
      this.btnDoor.TabIndex = 2;
      this.btnDoor.UseVisualStyleBackColor = true;
      this.btnDoor.Click += new System.EventHandler(this.btnDoor_Click);
      // 
      // btnPhone
      // 
      this.btnPhone.Enabled = false;
      this.btnPhone.Image = global::MEdiaSpaceHome.Properties.Resources.call;
      this.btnPhone.Location = new System.Drawing.Point(94, 3);
      this.btnPhone.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.btnPhone.Name = "btnPhone";
      this.btnPhone.Size = new System.Drawing.Size(42, 42);
      this.btnPhone.TabIndex = 3;
      this.btnPhone.UseVisualStyleBackColor = true;
      this.btnPhone.Click += new System.EventHandler(this.btnPhone_Click);
      // 
      // btnDocument
      // 
      this.btnDocument.Enabled = false;
      this.btnDocument.Image = global::MEdiaSpaceHome.Properties.Resources.@file;
      this.btnDocument.Location = new System.Drawing.Point(136, 3);
      this.btnDocument.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.btnDocument.Name = "btnDocument";
      this.btnDocument.Size = new System.Drawing.Size(42, 42);
      this.btnDocument.TabIndex = 4;
      this.btnDocument.UseVisualStyleBackColor = true;
      this.btnDocument.Click += new System.EventHandler(this.btnDocument_Click);
      // 
      // btnDoorbell
      // 
      this.btnDoorbell.Enabled = false;
      this.btnDoorbell.Image = global::MEdiaSpaceHome.Properties.Resources.doorbell;
      this.btnDoorbell.Location = new System.Drawing.Point(178, 3);
      this.btnDoorbell.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.btnDoorbell.Name = "btnDoorbell";
      this.btnDoorbell.Size = new System.Drawing.Size(42, 42);
      this.btnDoorbell.TabIndex = 5;
      this.btnDoorbell.UseVisualStyleBackColor = true;
      this.btnDoorbell.Click += new System.EventHandler(this.btnDoorbell_Click);
      // 
      // panel1
      // 
      this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
      this.panel1.Location = new System.Drawing.Point(223, 6);
      this.panel1.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(1, 36);
      this.panel1.TabIndex = 6;
      // 
      // btnTools
      // 
      this.btnTools.Image = global::MEdiaSpaceHome.Properties.Resources.config;
      this.btnTools.Location = new System.Drawing.Point(227, 3);
      this.btnTools.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.btnTools.Name = "btnTools";
      this.btnTools.Size = new System.Drawing.Size(42, 42);
      this.btnTools.TabIndex = 7;
      this.btnTools.UseVisualStyleBackColor = true;
      this.btnTools.Click += new System.EventHandler(this.btnTools_Click);
      // 
      // panel2
      // 
      this.panel2.BackColor = System.Drawing.SystemColors.ControlDark;
      this.panel2.Location = new System.Drawing.Point(272, 6);
      this.panel2.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(1, 36);
      this.panel2.TabIndex = 8;
      // 
      // btnRestart
      // 
      this.btnRestart.Image = global::MEdiaSpaceHome.Properties.Resources.restart;
      this.btnRestart.Location = new System.Drawing.Point(276, 3);
      this.btnRestart.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
      this.btnRestart.Name = "btnRestart";
      this.btnRestart.Size = new System.Drawing.Size(42, 42);
      this.btnRestart.TabIndex = 9;
      this.btnRestart.UseVisualStyleBackColor = true;
      this.btnRestart.Click += new System.EventHandler(this.btnRestart_Click);
      // 
      // HomeWindow
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(571, 610);
      this.Controls.Add(this.pnlTools);
      this.Controls.Add(this.ssStatus);
      this.Controls.Add(this.pnlChat);
      this.Controls.Add(this.pnlVideo);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MinimumSize = new System.Drawing.Size(300, 278);
      this.Name = "HomeWindow";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "MEdiaSpace - Home";
      this.Load += new System.EventHandler(this.HomeWindow_Load);
      this.SizeChanged += new System.EventHandler(this.HomeWindow_SizeChanged);
      this.Activated += new System.EventHandler(this.HomeWindow_Activated);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HomeWindow_FormClosed);
      this.pnlVideo.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pbOutgoing)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pbIncoming)).EndInit();
      this.pnlChat.ResumeLayout(false);
      this.pnlChat.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.tbBlinds)).EndInit();
      this.ssStatus.ResumeLayout(false);
      this.ssStatus.PerformLayout();
      this.pnlTools.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    #region Home window construction and destruction

    public HomeWindow() {
      InitializeComponent();

      // set initial interface state
      pbIncoming.Image = Properties.Resources.notconnected;
      // Restart needs an address, so the button starts enabled only when an earlier connection
      // saved LastIP.
      btnRestart.Enabled = (Properties.Settings.Default.LastIP != string.Empty);

      // construct the connection process
      this.conn = new HomeConnection(this);
      this.conn.Connected += new EventHandler(conn_Connected);
      this.conn.Disconnected += new DisconnectedHandler(conn_Disconnected);
      this.conn.ChatUpdated += new ChatUpdatedHandler(conn_ChatUpdated);
      this.conn.OfficeSkypeUserUpdated += new SkypeUserUpdatedHandler(conn_OfficeSkypeUserUpdated);
      this.conn.FileTransferRequested += new FileTransferRequestedHandler(conn_FileTransferRequested);
      this.conn.DoorAvailableChanged += new DoorAvailableChangedHandler(conn_DoorAvailableChanged);
      this.conn.DoorStatusChanged += new DoorStatusChangedHandler(conn_DoorStatusChanged);
      this.conn.MotionTriggered += new TriggerHandler(conn_MotionTriggered);
      this.conn.HomeDoorbellTriggered += new TriggerHandler(conn_DoorbellTriggered);
      this.conn.ConnectionLost += new EventHandler(conn_ConnectionLost);
      this.conn.PhoneLocked += new PhoneLockedHandler(conn_PhoneLocked);

      // construct the video capture thread
      this.video = new VideoManager(this.conn, Properties.Settings.Default.HomeCaptureSize, Properties.Settings.Default.HomeCaptureRate, Properties.Settings.Default.HomeCompression);
      // Local frames fill the preview while disconnected, transmitted frames fill it while
      // connected, and remote frames fill the main picture.
      this.video.LocalFrameReceived += new FrameReceivedHandler(video_LocalFrameReceived);
      this.video.FrameTransmitted += new FrameReceivedHandler(video_FrameTransmitted);
      this.video.RemoteFrameReceived += new FrameReceivedHandler(video_RemoteFrameReceived);
      Console.WriteLine(Properties.Settings.Default.HomeTimeoutImage);
      // The away overlay is loaded only when the configured file exists; otherwise AwayOverlay is
      // not assigned here.
      if (File.Exists(Properties.Settings.Default.HomeTimeoutImage)) {
        this.video.AwayOverlay = Image.FromFile(Properties.Settings.Default.HomeTimeoutImage);
      }

      // construct the audio calling thread
      this.audio = new SkypeManager(null);
      // The local Skype account name is passed to the connection as HomeSkypeUsername;
      // conn_OfficeSkypeUserUpdated handles the office account in the other direction.
      this.conn.HomeSkypeUsername = this.audio.CurrentUsername;
      this.audio.CallIncoming += new SkypeManager.CallIncomingHandler(audio_CallIncoming);
      this.audio.CallConnected += new SkypeManager.CallConnectedHandler(audio_CallConnected);
      this.audio.CallingAvailable += new SkypeManager.CallingAvailableHandler(audio_CallingAvailable);
      // Construction continues after the warning; the phone button stays off, because
      // conn_Connected enables it from audio.IsAvailable.
      if (!audio.IsAvailable) {
        MessageBox.Show("MEdiaSpace was unable to connect with Skype.  This may be because Skype is not installed, or otherwise unavailable.\n\nCalling functionality will be disabled for this session.", "Skype Unavailable", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }

      // construct the phidget interface kit
      this.ifkit = new InterfaceKit();
      this.ifkit.AutoAttach = true;
      // Unless InterfaceKitFirst is set, only the kit with the configured serial number is
      // accepted; when it is set, no filter is added here.
      if (!Properties.Settings.Default.InterfaceKitFirst)
        this.ifkit.FilterSerialNumbers.Add(Properties.Settings.Default.InterfaceKitSerial);
      this.ifkit.Attach += new EventHandler(ifkit_Attach);
      this.ifkit.Detach += new EventHandler(ifkit_Detach);
      this.ifkit.InputChange += new BitStateChangeEventHandler(ifkit_InputChange);
      this.ifkit.SensorChange += new IndexSensorChangeEventHandler(ifkit_SensorChange);

      // Settings changed anywhere, for example in the ControlPanel, reach Default_PropertyChanged,
      // which pushes them into the video manager while it runs.
      Properties.Settings.Default.PropertyChanged += new PropertyChangedEventHandler(Default_PropertyChanged);
    }

    /// <summary>
    /// Applies the saved blinds level to both the slider and the video manager before StartVideo,
    /// so capture begins with that level in place.
    /// </summary>
    private void HomeWindow_Load(object sender, EventArgs e) {
      this.tbBlinds.Value = Properties.Settings.Default.PrivacyBlinds;
      this.video.PrivacyBlinds = Properties.Settings.Default.PrivacyBlinds;
      this.video.StartVideo();

      // The kit may attach before Load runs, so the away timer is started here in that case;
      // ifkit_Attach starts it for later attachments.
      if (this.ifkit.Attached)
        this.tmrAway.Start();

      if (Properties.Settings.Default.ConnectOnStart) {
        // PerformClick runs the same path as a user click, including the address dialog.
        this.btnConnect.PerformClick();
      }
    }
    #endregion

    #region Methods for reliably updating controls in a threaded environment

    /// <summary>
    /// Applies a method call or a property assignment to a control by name. The call runs on the
    /// control's UI thread no matter which thread calls this. A null control is ignored.
    /// </summary>
    protected void ThreadSafeCall(Control control, string member, params object[] parameters) {
      if (control == null) return;

      // BeginInvoke posts this same method to the form's thread and returns at once. The posted
      // call then sees InvokeRequired as false and does the work, so the caller never waits and
      // the change lands later, in posting order.
      if (control.InvokeRequired) {    // must go thru invoke call
        ThreadSafeControlCallDelegate d = new ThreadSafeControlCallDelegate(this.ThreadSafeCall);
        this.BeginInvoke(d, new object[] { control, member, parameters });
      } else {    // it's safe to do it here
        // first try to find a method on the control
        System.Reflection.MethodInfo method = control.GetType().GetMethod(member);
        // GetMethod(string) finds public methods only, which is why the form's own targets such as
        // AddSystemMessage and NotifyConnectionLost are public; a name with several public
        // overloads makes this lookup throw.
        if (method != null)
          method.Invoke(control, parameters);
        else {
          // now try assuming it is a property, assume [0] is the value to assign
          System.Reflection.PropertyInfo property = control.GetType().GetProperty(member);
          // For a property, parameters[0] is the value to assign; a name that is neither a method
          // nor a property is ignored.
          if (property != null)
            property.SetValue(control, parameters[0], null);
        }
      }
    }

    /// <summary>
    /// Overload resolution picks this version for components that are not controls, such as
    /// ToolStripProgressBar and ToolTip, which have no InvokeRequired; it always posts to the form,
    /// even when already on the UI thread.
    /// </summary>
    protected void ThreadSafeCall(Component control, string member, params object[] parameters) {
      ThreadSafeComponentCallDelegate d = new ThreadSafeComponentCallDelegate(this.ThreadSafeComponentCall);
      this.BeginInvoke(d, new object[] { control, member, parameters });
    }

    /// <summary>
    /// Same reflection lookup as the control version, with no thread check; in the shown code it
    /// only runs through the BeginInvoke above, so it is already on the UI thread.
    /// </summary>
    protected void ThreadSafeComponentCall(Component control, string member, params object[] parameters) {
      // it's safe to do it here
      // first try to find a method on the control
      System.Reflection.MethodInfo method = control.GetType().GetMethod(member);
      if (method != null)
        method.Invoke(control, parameters);
      else {
        // now try assuming it is a property, assume [0] is the value to assign
        System.Reflection.PropertyInfo property = control.GetType().GetProperty(member);
        if (property != null)
          property.SetValue(control, parameters[0], null);
      }
    }
    #endregion

    #region UI utility methods

    private void SaveConnectionSettings(string ip) {
      Properties.Settings.Default.LastIP = ip;
      if (!Properties.Settings.Default.IPHistory.Contains("|" + ip + "|")) {
        if (Properties.Settings.Default.IPHistory == string.Empty)
          Properties.Settings.Default.IPHistory = "|";
        Properties.Settings.Default.IPHistory += ip + "|";
      }
      Properties.Settings.Default.Save();
    }

    public void AddSystemMessage(string message) {
      // Selection colour and font are set before AppendText so that the appended text takes this
      // bold black style.
      this.txtChatOutput.SelectionColor = Color.Black;
      this.txtChatOutput.SelectionFont = new System.Drawing.Font(this.txtChatOutput.Font, System.Drawing.FontStyle.Bold);
      this.txtChatOutput.AppendText("[" + DateTime.Now.ToString("h:mm tt") + "]: " + message + "\n");
      this.txtChatOutput.ScrollToCaret();
    }

    /// <summary>
    /// Colours by sender: office blue, home purple, any other red. The notifications below fire
    /// only for office messages.
    /// </summary>
    private void AddChatMessage(string sender, string message) {
      if (sender.Equals("office"))
        this.txtChatOutput.SelectionColor = Color.Blue;
      else if (sender.Equals("home"))
        this.txtChatOutput.SelectionColor = Color.Purple;
      else
        this.txtChatOutput.SelectionColor = Color.Red;

      // An empty sender skips the name and time prefix, so only the message text is appended.
      if (sender != string.Empty) {
        this.txtChatOutput.SelectionFont = new System.Drawing.Font(this.txtChatOutput.Font, System.Drawing.FontStyle.Bold);
        // Capitalises the first letter, so "office" is shown as "Office [3:05 PM]: ".
        this.txtChatOutput.AppendText(sender.Substring(0, 1).ToUpper() + sender.Substring(1, sender.Length - 1) + " [" + DateTime.Now.ToString("h:mm tt") + "]: ");
        this.txtChatOutput.SelectionFont = new System.Drawing.Font(this.txtChatOutput.Font, System.Drawing.FontStyle.Regular);
      }

      this.txtChatOutput.AppendText(message + "\n");
      this.txtChatOutput.ScrollToCaret();

      // optionally raise various notifications if the message originated from office
      if (sender.Equals("office")) {
        // sound notification
        if (Properties.Settings.Default.MessageSound) {
          // The sound player is shared with the motion, doorbell and call alerts, so any new alert
          // stops and disposes whichever sound is playing.
          if (this.sound != null) { this.sound.Stop(); this.sound.Dispose(); this.sound = null; }
          if (File.Exists(Properties.Settings.Default.MessageSoundFile)) {
            this.sound = new System.Media.SoundPlayer(Properties.Settings.Default.MessageSoundFile); this.sound.Play();
          }
        }

        // alert flash window
        if (Properties.Settings.Default.MessageFlash) {
          FlashWindow.Flash(this, (uint)Properties.Settings.Default.MessageFlashCount);
        }

        // focus window
        if (Properties.Settings.Default.MessageFocus) {
          if (this.WindowState == FormWindowState.Minimized)
            this.WindowState = FormWindowState.Normal;
          // Setting TopMost and clearing it again raises the window above others without leaving
          // it always on top.
          this.BringToFront();
          this.TopMost = true;
          this.TopMost = false;
          this.Focus();
        }
      }
    }
    #endregion

    #region Connection event handling

    /// <summary>
    /// Raised by the connection, possibly off the UI thread, so the message box is posted to the
    /// form rather than shown here.
    /// </summary>
    private void conn_ConnectionLost(object sender, EventArgs e) {
      ThreadSafeCall(this, "NotifyConnectionLost");
    }

    public void NotifyConnectionLost() {
      MessageBox.Show(this, "The connection was terminated.  This may be due to network problems, or the MEdiaSpace server was closed.", "Connection Lost", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// While connected without a call, video is sent at the slow rate; audio_CallConnected switches
    /// to the fast rate for the length of a call.
    /// </summary>
    private void conn_Connected(object sender, System.EventArgs e) {
      // lower the frame rate
      this.video.SetTransmitRate(Properties.Settings.Default.HomeFrameRateSlow);

      // notify user of successful connection
      AddSystemMessage(string.Format("Connected to Office at {0}.", this.conn.ConnectedIP));
      this.btnConnect.Image = Properties.Resources.connected;
      this.btnConnect.Text = "Disconnect";
      this.toolTip1.SetToolTip(this.btnConnect, "Now CONNECTED - click here to disconnect.");
      // The phone button is only enabled when Skype is available.
      this.btnPhone.Enabled = this.audio.IsAvailable;
      this.btnDocument.Enabled = true;
      this.btnDoorbell.Enabled = true;
      this.txtChatOutput.Enabled = true;
      this.txtChatInput.Enabled = true;
      this.btnRestart.Enabled = (Properties.Settings.Default.LastIP != string.Empty);

      // update button based on open/closed/status
      conn_DoorStatusChanged(this.conn.DoorStatus);
    }

    /// <summary>
    /// Every change goes through ThreadSafeCall because this can be raised off the UI thread. The
    /// transmit rate goes back to the fast setting used while disconnected.
    /// </summary>
    private void conn_Disconnected(bool expected) {
      // restore the frame rate
      this.video.SetTransmitRate(Properties.Settings.Default.HomeFrameRateFast);

      // notify user of disconnection
      ThreadSafeCall(this.pbIncoming, "Image", Properties.Resources.notconnected);
      ThreadSafeCall(this.btnConnect, "Image", Properties.Resources.disconnected);
      ThreadSafeCall(this.btnConnect, "Text", "Connect");
      ThreadSafeCall(this.toolTip1, "SetToolTip", this.btnConnect, "Now DISCONNECTED - click here to connect.");

      // disable the door triggering / doorbell ringing buttons
      ThreadSafeCall(this.btnDoor, "Enabled", false);
      ThreadSafeCall(this.btnPhone, "Enabled", false);
      ThreadSafeCall(this.btnDoorbell, "Enabled", false);
      ThreadSafeCall(this.btnDocument, "Enabled", false);

      ThreadSafeCall(this.txtChatOutput, "Enabled", false);
      ThreadSafeCall(this.txtChatInput, "Enabled", false);

      // Posted after the control updates above, so the message appears once they have been
      // applied.
      ThreadSafeCall(this, "AddSystemMessage", "Disconnected from Office.");
    }

    /// <summary>
    /// Lines from home are dropped because txtChatInput_KeyDown already shows them locally when
    /// they are typed.
    /// </summary>
    private void conn_ChatUpdated(string sender, string message) {
      if (sender.ToLower().Equals("home")) return;
      // Invoke, unlike BeginInvoke, blocks the connection thread until the line has been appended.
      this.Invoke(new ChatUpdatedHandler(AddChatMessage), new object[] { sender, message });
    }

    private void conn_OfficeSkypeUserUpdated(string username) {
      this.audio.TargetUsername = username;
      // Calling needs both a target account and a working Skype link; a null username disables the
      // button.
      ThreadSafeCall(this.btnPhone, "Enabled", this.audio.TargetUsername != null && this.audio.IsAvailable);
    }

    private void conn_FileTransferRequested(string path) {
      // Only one transfer can run at a time, so a second incoming request is refused through the
      // connection with a reason string.
      if (this.frmTransfer != null) {
        this.conn.CancelTransferRequest(path, "Receiver not ready for more files.");
      } else {
        ThreadSafeCall(this.btnDocument, "Enabled", false);

        this.frmTransfer = new FileTransferDialog(true);
        // Incoming files are received into the configured FileTransferFolder.
        this.frmTransfer.Transfer = new FileTransfer(this.conn, path, new DirectoryInfo(Properties.Settings.Default.FileTransferFolder));
        this.frmTransfer.FormClosed += new FormClosedEventHandler(frmTransfer_FormClosed);
        this.frmTransfer.Show();
      }
    }

    private void conn_DoorAvailableChanged(bool isavailable) {
      // Ignored while disconnected, so the door button stays disabled until a connection exists.
      if (this.conn.IsConnected) this.btnDoor.Enabled = isavailable;
    }

    /// <summary>
    /// A null status means unknown, false means open and true means closed; each sets the door
    /// button image and its tooltip.
    /// </summary>
    private void conn_DoorStatusChanged(bool? status) {
      if (!status.HasValue) {
        ThreadSafeCall(this.btnDoor, "Image", Properties.Resources.unknowndoor);
        ThreadSafeCall(this.toolTip1, "SetToolTip", this.btnDoor, "Door status could not be determined.");
      } else if (!status.Value) {
        ThreadSafeCall(this.btnDoor, "Image", Properties.Resources.open);
        ThreadSafeCall(this.toolTip1, "SetToolTip", this.btnDoor, "Door is currently OPEN - click here to close.");
      } else {
        ThreadSafeCall(this.btnDoor, "Image", Properties.Resources.closed);
        ThreadSafeCall(this.toolTip1, "SetToolTip", this.btnDoor, "Door is currently CLOSED - click here to open.");
      }
    }

    private void conn_MotionTriggered(bool istriggered) {
      // The connection also reports the trigger being released; only the rising edge raises
      // alerts.
      if (!istriggered) return;   // bounce untriggered notifications

      // optionally flash window
      if (Properties.Settings.Default.MotionSensorFlash) {
        FlashWindow.Flash(this, (uint)Properties.Settings.Default.MotionSensorFlashCount);
      }

      // optionally focus
      if (Properties.Settings.Default.MotionSensorFocus) {
        this.BringToFront();
        this.Focus();
      }

      // play sound
      if (Properties.Settings.Default.MotionSensorSound) {
        if (this.sound != null) { this.sound.Stop(); this.sound.Dispose(); this.sound = null; }
        if (File.Exists(Properties.Settings.Default.MotionSensorSoundFile)) {
          this.sound = new System.Media.SoundPlayer(Properties.Settings.Default.MotionSensorSoundFile); this.sound.Play();
        }
      }
    }

    /// <summary>
    /// Same handling as motion: only a trigger raises alerts, and the sound, flash and focus are
    /// each controlled by their own settings.
    /// </summary>
    private void conn_DoorbellTriggered(bool istriggered) {
      if (!istriggered) return;   // bounce untriggered notifications

      // play sound
      if (Properties.Settings.Default.DoorbellSound) {
        if (this.sound != null) { this.sound.Stop(); this.sound.Dispose(); this.sound = null; }
        if (File.Exists(Properties.Settings.Default.DoorbellSoundFile)) {
          this.sound = new System.Media.SoundPlayer(Properties.Settings.Default.DoorbellSoundFile); this.sound.Play();
        }
      }

      // optionally flash window
      if (Properties.Settings.Default.DoorbellFlash) {
        FlashWindow.Flash(this, (uint)Properties.Settings.Default.DoorbellFlashCount);
      }

      // optionally focus
      if (Properties.Settings.Default.DoorbellFocus) {
        if (this.WindowState == FormWindowState.Minimized)
          this.WindowState = FormWindowState.Normal;
        this.BringToFront();
        this.TopMost = true;
        this.TopMost = false;
        this.Focus();
      }
    }
    #endregion

    #region Video event handling

    /// <summary>
    /// The preview only uses locally captured frames while disconnected. The timestamp scales with
    /// the frame width over 160: a 320-pixel frame gives scale 2, a 14-point font and a 4,4 offset.
    /// </summary>
    private void video_LocalFrameReceived(object sender, Bitmap frame) {
      if (!conn.IsConnected) {
        using (Graphics g = Graphics.FromImage(frame)) {
          float scale = (((float)frame.Width) / 160.0F);
          using (Font font = new Font(FontFamily.GenericSansSerif, 7 * scale))
            g.DrawString(DateTime.Now.ToString("h:mm:ss"), font, Brushes.Orange, new PointF(2 * scale, 2 * scale));
        }
        this.pbOutgoing.Image = frame;
      }
    }

    /// <summary>
    /// While connected the preview shows the frames actually sent, stamped the same way as local
    /// frames.
    /// </summary>
    private void video_FrameTransmitted(object sender, Bitmap frame) {
      if (conn.IsConnected) {
        using (Graphics g = Graphics.FromImage(frame)) {
          float scale = (((float)frame.Width) / 160.0F);
          using (Font font = new Font(FontFamily.GenericSansSerif, 7 * scale))
            g.DrawString(DateTime.Now.ToString("h:mm:ss"), font, Brushes.Orange, new PointF(2 * scale, 2 * scale));
        }
        this.pbOutgoing.Image = frame;
      }
    }

    private void video_RemoteFrameReceived(object sender, Bitmap frame) {
      this.pbIncoming.Image = frame;
    }
    #endregion

    #region Skype event handling

    /// <summary>
    /// The one sound player shared by every alert in the form.
    /// </summary>
    private System.Media.SoundPlayer sound = null;
    /// <summary>
    /// The ring plays only when the configured file exists; no setting switches it off.
    /// </summary>
    private void audio_CallIncoming() {
      if (File.Exists(Properties.Settings.Default.CallSoundFile)) {
        if (this.sound != null) { this.sound.Stop(); this.sound.Dispose(); this.sound = null; }
        this.sound = new System.Media.SoundPlayer(Properties.Settings.Default.CallSoundFile); this.sound.Play();
      }
    }

    /// <summary>
    /// Runs when a call starts or ends. It swaps the button image between hang-up and call and
    /// moves video to the fast rate for a call and the slow rate after it. In both cases it
    /// releases the home phone lock taken by btnPhone_Click.
    /// </summary>
    private void audio_CallConnected(bool talking) {
      if (talking) {
        this.btnPhone.Image = Properties.Resources.hangup;
        this.video.SetTransmitRate(Properties.Settings.Default.HomeFrameRateFast);
      } else {
        this.btnPhone.Image = Properties.Resources.call;
        this.video.SetTransmitRate(Properties.Settings.Default.HomeFrameRateSlow);
      }

      this.conn.LockPhone("home", false);
    }

    private void audio_CallingAvailable(bool available) {
      ThreadSafeCall(this.btnPhone, "Enabled", this.audio.IsAvailable);
    }

    /// <summary>
    /// Phone lock handshake. btnPhone_Click asks for the home lock, and this confirmation starts
    /// the Skype call. A failed start releases the lock again. While the office holds the lock, the
    /// button is disabled.
    /// </summary>
    private void conn_PhoneLocked(string user, bool locked) {
      if (user.Equals("home") && locked) {
        try {
          this.audio.StartCall();
        } catch (System.Exception se) {
          this.conn.LockPhone("home", false);
          MessageBox.Show("Could not initiate call: " + se.Message, "Call Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      } else if (user.Equals("office")) {
        if (locked) {
          ThreadSafeCall(this.btnPhone, "Enabled", false);
        } else {
          ThreadSafeCall(this.btnPhone, "Enabled", true);
        }
      }
    }
    #endregion

    #region Settings event handling
    /// <summary>
    /// Forwards the live settings that matter to capture straight into the video manager; all other
    /// properties are ignored.
    /// </summary>
    private void Default_PropertyChanged(object sender, PropertyChangedEventArgs e) {
      if (e.PropertyName.Equals("HomeCaptureSize")) {
        this.video.SetFrameSize(Properties.Settings.Default.HomeCaptureSize);
      } else if (e.PropertyName.Equals("HomeCaptureRate")) {
        this.video.SetCaptureRate(Properties.Settings.Default.HomeCaptureRate);
      } else if (e.PropertyName.Equals("HomeProtocol")) {
        this.video.SetProtocol((VideoManager.Protocol)Properties.Settings.Default.HomeProtocol);
      } else if (e.PropertyName.Equals("HomeCompression")) {
        this.video.SetCompression(Properties.Settings.Default.HomeCompression);
      }
    }
    #endregion

    #region Connect button
    /// <summary>
    /// Toggles the connection. When disconnected it asks for an address; when connected it stops
    /// sending video and disconnects.
    /// </summary>
    private void btnConnect_Click(object sender, EventArgs e) {
      if (!conn.IsConnected) {
        ConnectDialog dlgconnect = new ConnectDialog();
        if (dlgconnect.ShowDialog() == DialogResult.OK) {
          ConnectingDialog dlgConnecting = new ConnectingDialog();
          // Connect runs on the UI thread, so Refresh paints the modeless progress dialog before
          // the form is tied up waiting.
          dlgConnecting.Show();
          dlgConnecting.Refresh();
          if (conn.Connect(dlgconnect.SelectedIP, Constants.OFFICE_PORT)) {
            // The address is saved, and video transmission started, only after a successful
            // connect.
            SaveConnectionSettings(dlgconnect.SelectedIP);

            this.video.StartTransmitting();
          } else {
            MessageBox.Show(this, "Timed out while attempting to connect to the specified server address.", "Connection Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          }
          dlgConnecting.Close();
        }
      } else {
        // Transmission is stopped before disconnecting.
        this.video.StopTransmitting();
        conn.Disconnect(true);
      }
    }
    #endregion

    #region Chat

    private void txtChatInput_KeyDown(object sender, KeyEventArgs e) {
      // Return sends the text unless it is blank or only whitespace; other keys pass through.
      if (e.KeyCode == Keys.Return && txtChatInput.Text.Trim() != string.Empty) {
        // add the message to the output
        AddChatMessage("home", txtChatInput.Text);

        // send the message to Office
        this.conn.SendChatMessage(this.txtChatInput.Text);

        // clear the input box
        this.txtChatInput.Text = "";
        // Marks the key handled and suppresses the key press so that Return does nothing further
        // in the text box after it is cleared.
        e.Handled = true;
        e.SuppressKeyPress = true;
      }
    }
    #endregion

    #region Phone
    private void btnPhone_Click(object sender, EventArgs e) {
      // With no target account, or during a call, the click hangs up and releases the home lock.
      // Otherwise it only asks for the lock, and conn_PhoneLocked starts the call once it is
      // granted.
      if (this.audio.IsTalking() || this.audio.TargetUsername == null) {
        // hang up current call
        this.audio.StopCall();
        this.conn.LockPhone("home", false);
      } else {
        // start a call
        this.conn.LockPhone("home", true);
      }
    }
    #endregion

    #region Settings
    /// <summary>
    /// The ControlPanel is modal, so the away overlay is reloaded after it closes in case the image
    /// setting changed.
    /// </summary>
    private void btnTools_Click(object sender, EventArgs e) {
      // launch tools dialog
      ControlPanel panel = new ControlPanel();
      panel.ShowDialog();
      panel = null;

      if (File.Exists(Properties.Settings.Default.HomeTimeoutImage)) {
        Image awayimg = this.video.AwayOverlay;
        // The new overlay is assigned before the old image is disposed, so the video manager never
        // holds a disposed image.
        video.AwayOverlay = Image.FromFile(Properties.Settings.Default.HomeTimeoutImage);
        if (awayimg != null) awayimg.Dispose();
        awayimg = null;
      }
    }
    #endregion

    #region File Transfer
    /// <summary>
    /// Sending uses the same single-dialog slot as receiving; the button is disabled while a
    /// transfer window is open.
    /// </summary>
    private void btnDocument_Click(object sender, EventArgs e) {
      OpenFileDialog fileDialog = new OpenFileDialog();
      fileDialog.Title = "Send file...";
      fileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
      if (fileDialog.ShowDialog() == DialogResult.OK) {
        if (this.frmTransfer != null) {
          MessageBox.Show(this, "Cannot start a new file transfer because the file transfer window is in use.", "File Transfer", MessageBoxButtons.OK, MessageBoxIcon.Information);
        } else {
          this.btnDocument.Enabled = false;

          this.frmTransfer = new FileTransferDialog(false);
          // Outgoing files are offered under the fixed "/filetransfer/" path.
          this.frmTransfer.Transfer = new FileTransfer(this.conn, "/filetransfer/", new FileInfo(fileDialog.FileName));
          this.frmTransfer.FormClosed += new FormClosedEventHandler(frmTransfer_FormClosed);
          this.frmTransfer.Show();
        }
      }
    }

    /// <summary>
    /// Clears the slot so a new send or receive can start, then re-enables the document button.
    /// </summary>
    private void frmTransfer_FormClosed(object sender, FormClosedEventArgs e) {
      this.frmTransfer.Dispose();
      this.frmTransfer = null;

      ThreadSafeCall(this.btnDocument, "Enabled", true);
    }
    #endregion

    #region Door triggering

    /// <summary>
    /// Door and doorbell clicks just forward a request to the office through the connection.
    /// </summary>
    private void btnDoor_Click(object sender, EventArgs e) {
      conn.TriggerDoor();
    }

    private void btnDoorbell_Click(object sender, EventArgs e) {
      conn.RingOfficeDoorbell();
    }

    #endregion

    #region Drag-and-drop functionality for the outgoing video preview

    /// <summary>
    /// Last mouse position during a drag, in pnlVideo client coordinates.
    /// </summary>
    private Point dragstart = new Point();
    private bool isdragging = false;

    private void pbOutgoing_MouseDown(object sender, MouseEventArgs e) {
      // Uses the screen cursor position converted to panel coordinates rather than e.Location,
      // because the picture box itself moves during the drag.
      this.dragstart = this.pnlVideo.PointToClient(MousePosition);
      this.isdragging = true;
    }

    /// <summary>
    /// Moves the preview by the mouse delta since the last move, clamped inside the video panel. No
    /// MouseUp handler is wired, so dragging ends on the first move made without the left button
    /// held.
    /// </summary>
    private void pbOutgoing_MouseMove(object sender, MouseEventArgs e) {
      if (this.isdragging) {
        if (e.Button == MouseButtons.Left) {
          Point drag = this.pnlVideo.PointToClient(MousePosition);
          // Example: with a 547-pixel panel and a 240-pixel preview, the left edge can be at most
          // 307, so a left of 300 dragged 20 pixels right stops at 307.
          this.pbOutgoing.Location = new Point(
            Math.Min(this.pnlVideo.Width - this.pbOutgoing.Width, Math.Max(0, this.pbOutgoing.Left + drag.X - this.dragstart.X)),
            Math.Min(this.pnlVideo.Height - this.pbOutgoing.Height, Math.Max(0, this.pbOutgoing.Top + drag.Y - this.dragstart.Y))
          );
          this.dragstart = drag;

          // Anchors the preview to the nearest horizontal and vertical edges, so that it keeps its
          // corner when the window is resized.
          if (this.pnlVideo.Width - this.pbOutgoing.Right < this.pbOutgoing.Left) {
            if (this.pnlVideo.Height - this.pbOutgoing.Bottom < this.pbOutgoing.Top) {
              this.pbOutgoing.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            } else {
              this.pbOutgoing.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            }
          } else {
            if (this.pnlVideo.Height - this.pbOutgoing.Bottom < this.pbOutgoing.Top) {
              this.pbOutgoing.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            } else {
              this.pbOutgoing.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            }
          }
        } else this.isdragging = false;
      }
    }
    #endregion

    #region Layout logic

    /// <summary>
    /// Fits the video panel to the incoming image's aspect ratio and gives the remaining height to
    /// chat. It also decides whether chat and the preview are shown. Minimised sizes are skipped.
    /// </summary>
    private void HomeWindow_SizeChanged(object sender, EventArgs e) {
      if (this.WindowState == FormWindowState.Minimized) return;
      bool outgrow = true, chatgrow = true, pipgrow = true;

      // pip visibility hysterisis
      pipgrow = (this.pbOutgoing.Width < this.pnlVideo.Width / 2 && this.pbOutgoing.Height < this.pnlVideo.Height / 2);

      // resize to fit space in client area
      if (this.pbIncoming.Image != null) {
        // Height the incoming picture needs at its current width: a 543-pixel width and a 320x240
        // image give 543*240/320 = 407.
        int reqh = this.pbIncoming.Width * this.pbIncoming.Image.Height / this.pbIncoming.Image.Width;
        // Continuing the example, a 610-high client area with a 22-pixel status strip gives
        // 610-22-407-44 = 137 pixels left for chat.
        int videospaceheight = this.ClientRectangle.Height - this.ssStatus.Height - reqh - 44;

        // Below 64 both flags are false, so the video panel takes all the height down to 8 pixels
        // above the bottom and chat is hidden. At 64 or more the video keeps reqh.
        if (videospaceheight < 134) outgrow = false;
        if (videospaceheight < 64) chatgrow = false;

        if (chatgrow) {
          // With 137 spare, chat becomes 137 high and its top lands at 610-22-4-137 = 447.
          pnlChat.Height = videospaceheight;     // chat gets remaining client height
          pnlChat.Top = this.ClientRectangle.Bottom - this.ssStatus.Height - 4 - pnlChat.Height;
        }

        if (!(chatgrow || outgrow))
          pnlVideo.Height = this.ClientRectangle.Bottom - this.pnlVideo.Top - 8;
        else
          pnlVideo.Height = reqh;
      }

      // inner panel layout
      this.pnlChat.Visible = chatgrow;
      // The preview is shown only while it is smaller than half the video panel in both width and
      // height.
      this.pbOutgoing.Visible = pipgrow;
      if (this.pbOutgoing.Visible) {
        // Clamps the preview back inside the resized panel, using the same bounds as dragging.
        this.pbOutgoing.Location = new Point(
          Math.Min(this.pnlVideo.Width - this.pbOutgoing.Width, Math.Max(0, this.pbOutgoing.Left)),
          Math.Min(this.pnlVideo.Height - this.pbOutgoing.Height, Math.Max(0, this.pbOutgoing.Top)));
      }
    }

    #endregion

    #region Privacy control handling

    /// <summary>
    /// Scroll changes the blinds live; the value is saved to settings only on MouseUp, so a drag is
    /// written once.
    /// </summary>
    private void tbBlinds_Scroll(object sender, EventArgs e) {
      this.video.PrivacyBlinds = this.tbBlinds.Value;
    }

    private void tbBlinds_MouseUp(object sender, MouseEventArgs e) {
      Properties.Settings.Default.PrivacyBlinds = this.tbBlinds.Value;
      Properties.Settings.Default.Save();
    }
    #endregion

    #region Remote restart functionality

    /// <summary>
    /// Asks the office machine to restart by opening a session channel to RESTARTPORT. Success
    /// means only that opening and updating the channel did not throw. The client is stopped and
    /// disposed on both paths.
    /// </summary>
    private bool RemoteRestart(string IP) {
      GT.Net.Client client = new GT.Net.Client(new DefaultClientConfiguration());
      client.Start();
      try {
        GT.Net.ISessionChannel channel = client.OpenSessionChannel(IP, RESTARTPORT.ToString(), 0, ChannelDeliveryRequirements.SessionLike);
        client.Update();
        client.Stop();
        client.Dispose();
        channel.Dispose();
        return true;
      } catch (Exception) {
        client.Stop();
        client.Dispose();
        return false;
      }
    }
    #endregion

    #region Motion sensor control

    /// <summary>
    /// Shows the motion and inactivity bars and starts the away timer whenever a kit attaches.
    /// </summary>
    private void ifkit_Attach(object sender, EventArgs e) {
      ThreadSafeCall(this.ssStatus, "Visible", true);
      this.tmrAway.Start();
    }

    /// <summary>
    /// Hides the status strip; tmrAway_Tick stops the timer by itself on its next tick once the kit
    /// is no longer attached.
    /// </summary>
    private void ifkit_Detach(object sender, EventArgs e) {
      ThreadSafeCall(this.ssStatus, "Visible", false);
      ThreadSafeCall(this.ssStatus, "Stop");
    }

    /// <summary>
    /// Digital input changes are received but cause no action.
    /// </summary>
    private void ifkit_InputChange(object sender, BitStateChangeEventArgs e) {
    }

    /// <summary>
    /// Only the analog sensor on the configured MotionSensorPort counts as motion.
    /// </summary>
    private void ifkit_SensorChange(object sender, IndexSensorChangeEventArgs e) {
      if (e.Index == Properties.Settings.Default.MotionSensorPort) {
        this.MotionChanged(e.Value);
      }
    }

    /// <summary>
    /// Seconds counted by tmrAway_Tick without motion; MotionChanged resets it.
    /// </summary>
    private int awayduration = 0;
    /// <summary>
    /// int.MinValue marks that no reading has arrived yet.
    /// </summary>
    private int lastmotionvalue = int.MinValue;

    private void MotionChanged(int value) {
      // The motion bar's maximum is 1000 and it shows 1000 minus the reading.
      ThreadSafeCall(this.pbMotion, "Value", (1000 - value));

      // The first reading only seeds the comparison, so it can never count as motion.
      if (lastmotionvalue == int.MinValue)
        lastmotionvalue = value;
      // Motion is a jump between consecutive readings larger than HomeMotionThreshold. With a
      // threshold of 20, 500 then 530 counts and 500 then 515 does not, so slow drift never
      // triggers.
      if (Math.Abs(lastmotionvalue - value) > Properties.Settings.Default.HomeMotionThreshold) {
        if (this.video.IsAway) {
          this.video.IsAway = false;
          // On return from away, the blinds can be set to a configured level on both the slider
          // and the video.
          if (Properties.Settings.Default.HomeCloseBlinds) {
            ThreadSafeCall(this.tbBlinds, "Value", Properties.Settings.Default.HomeCloseBlindsPercent);
            this.video.PrivacyBlinds = Properties.Settings.Default.HomeCloseBlindsPercent;
          }
        }
        // Any motion restarts the inactivity count, whether or not the user was away.
        awayduration = 0;
        ThreadSafeCall(this.pbInactivity, "Value", 0);
      }
      lastmotionvalue = value;
    }

    /// <summary>
    /// Uses the live connection's address, disconnecting first, or else the saved LastIP; with
    /// neither, nothing happens.
    /// </summary>
    private void btnRestart_Click(object sender, EventArgs e) {
      string IP = string.Empty;
      if (this.conn.IsConnected) {
        IP = this.conn.ConnectedIP;
        this.conn.Disconnect(true);
      } else if (Properties.Settings.Default.LastIP != string.Empty) {
        IP = Properties.Settings.Default.LastIP;
      }

      if (IP != string.Empty) {
        if (this.RemoteRestart(IP)) {
          MessageBox.Show("Your restart request was sent.  Please wait 10 seconds or more before attempting to reconnect.", "Restart Requested", MessageBoxButtons.OK, MessageBoxIcon.Information);
        } else {
          MessageBox.Show("Your restart request could not be completed.  This may mean that the target computer is unavailable, or the helper application is not running.", "Restart Failed", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
      }
    }

    /// <summary>
    /// Runs once a second. It stops itself when the kit is detached, does nothing while presence
    /// detection is off or the user is already away, and otherwise advances the inactivity count.
    /// </summary>
    private void tmrAway_Tick(object sender, EventArgs e) {
      if (!this.ifkit.Attached) {
        this.tmrAway.Stop();
        return;
      }
      if (!Properties.Settings.Default.HomePresence || this.video.IsAway) return;

      // The bar shows the percent of the timeout used: with a 300-second timeout, 150 seconds
      // shows 50.
      ThreadSafeCall(this.pbInactivity, "Value", (awayduration * 100) / Properties.Settings.Default.HomePresenceTimeout);
      // When the count reaches the timeout, the video is marked away and later ticks return early
      // until MotionChanged clears it.
      if (awayduration >= Properties.Settings.Default.HomePresenceTimeout) {
        this.video.IsAway = true;
      } else awayduration++;
    }

    /// <summary>
    /// Each click opens a new monitor window on the same interface kit.
    /// </summary>
    private void lblMotion_Click(object sender, EventArgs e) {
      PhidgetMonitor monitor = new PhidgetMonitor(this.ifkit);
      monitor.Show();
    }
    #endregion

    #region Backstops to ensure that this application doesn't die unless it is closed

    /// <summary>
    /// Stops the timer, kit, video, call and connection in that order.
    /// </summary>
    private void HomeWindow_FormClosed(object sender, FormClosedEventArgs e) {
      this.tmrAway.Stop();

      if (this.ifkit != null) {
        this.ifkit.Dispose();
        this.ifkit = null;
      }

      this.video.StopTransmitting();
      this.audio.StopCall();
      this.audio.Dispose();

      this.conn.Disconnect(true);
      this.conn.Dispose();

      // Killing the current process ends it at once, even if other threads are still running.
      System.Diagnostics.Process.GetCurrentProcess().Kill();
    }
    #endregion

    /// <summary>
    /// Double-clicking the incoming video sends a peek request to the office.
    /// </summary>
    private void pbIncoming_DoubleClick(object sender, EventArgs e) {
      this.conn.TriggerPeek();
    }

    private void HomeWindow_Activated(object sender, EventArgs e) {
    }
  }
}
