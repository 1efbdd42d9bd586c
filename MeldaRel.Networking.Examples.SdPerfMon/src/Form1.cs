using System;
using System.Drawing;
using System.Windows.Forms;

using MeldaRel.Networking;

namespace MeldaRel.Networking.Examples.SdPerfMon
{
	// This program measures the round-trip time between this pc and the
	// server. It also measures the network traffic caused by data exchanges
	// between this pc and the server, as well as between all the observing
	// clients on the server and the server.

	public class Form1 : System.Windows.Forms.Form
	{
		// variables for timing and statistics autocollection
		private long outTotalPackets = 0;
		private long outTotalBytes = 0;
		private long outRatePackets = 0;
		private long outRateBytes = 0;
		private long inTotalPackets = 0;
		private long inTotalBytes = 0;
		/// <summary>
		/// Sums of latency and jitter in whole milliseconds over the current second; rateTimer_Tick
		/// divides them by inRatePackets to get averages.
		/// </summary>
		private long inRateLatency = 0;
		private long inRateJitter = 0;
		private long inRatePackets = 0;
		private long inRateBytes = 0;
		/// <summary>
		/// Number of sendTimer ticks left before the next packet is sent; it is reset to 0 on open,
		/// so the first tick sends at once.
		/// </summary>
		private int countdown = 0;

		// variables for jitter and latency calcultions
		private DateTime prevSend = DateTime.Now;
		private DateTime prevRecv = DateTime.Now;
		/// <summary>
		/// Payload buffer reused for every packet; it is only reallocated when the packet size
		/// slider changes.
		/// </summary>
		private byte[] data = new byte[1];
		private string myKey = string.Empty;
#region SharedDictionary, Timers, Controls, etc...
		private SharedDictionary sharedDictionary1;
		private Subscription subscription1;
		private System.Windows.Forms.TrackBar intervalTrackBar;
		private System.Windows.Forms.TrackBar packetSizeTrackBar;
		private System.Windows.Forms.Label intervalLabel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label packetSizeLabel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ListView outgoingListView;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ListView incomingListView;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.Timer sendTimer;
		private System.Windows.Forms.Timer rateTimer;
		private System.ComponentModel.IContainer components;
#endregion

		/// <summary>
		/// Structure for measuring latency and jitter.
		/// All components needed to be serializeable here.
		/// </summary>
		[Serializable()]
		private class Packet
		{
			public DateTime Sent;
			public DateTime Received;
			public TimeSpan Delay;
			public TimeSpan Jitter;
			public byte[] Payload = null;

			/// <summary>
			/// Sent is stamped on the sending side and Delay is the gap since that side's previous
			/// send; prevSend is passed by ref so the form's field moves forward with each packet.
			/// </summary>
			public Packet(byte[] payload, ref DateTime prevSend)
			{
				Sent = DateTime.Now;
				Delay = Sent - prevSend;
				prevSend = Sent;
				Payload = payload;
			}

			public void Receive(ref DateTime prevRecv)
			{
				Received = DateTime.Now;
				// Jitter is the receive gap minus the send gap: packets sent 1000 ms apart and
				// received at 50 ms and 1080 ms give 1030 - 1000 = 30 ms.
				Jitter = Received - prevRecv - Delay;
				prevRecv = Received;
			}

			public TimeSpan Latency
			{
				// Received comes from the receiving side's clock and Sent from the sender's, so
				// the result depends on both clocks.
				get { return Received - Sent; }
			}
		}

	
		public Form1()
		{
			InitializeComponent();

		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
																													   "Packets",
																													   "0",
																													   "0"}, -1);
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
																													   "Bytes",
																													   "0",
																													   "0"}, -1);
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] {
																													   "Packets",
																													   "0",
																													   "0"}, -1);
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new string[] {
																													   "Bytes",
																													   "0",
																													   "0"}, -1);
			System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem(new string[] {
																													   "Latency",
																													   "N/A",
																													   "0"}, -1);
			System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem(new string[] {
																													   "Jitter",
																													   "N/A",
																													   "0"}, -1);
			this.sharedDictionary1 = new MeldaRel.Networking.SharedDictionary(this.components);
			this.subscription1 = new MeldaRel.Networking.Subscription(this.components);
			this.intervalTrackBar = new System.Windows.Forms.TrackBar();
			this.packetSizeTrackBar = new System.Windows.Forms.TrackBar();
			this.intervalLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.packetSizeLabel = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.outgoingListView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.incomingListView = new System.Windows.Forms.ListView();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.sendTimer = new System.Windows.Forms.Timer(this.components);
			this.rateTimer = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.subscription1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.intervalTrackBar)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.packetSizeTrackBar)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// sharedDictionary1
			// 
			this.sharedDictionary1.SynchronizingObject = this;
			this.sharedDictionary1.Disconnected += new System.EventHandler<MeldaRel.Networking.DisconnectedEventArgs>(this.sharedDictionary1_Disconnected);
			this.sharedDictionary1.Opened += new System.EventHandler(this.sharedDictionary1_Opened);
			// 
			// subscription1
			// 
			this.subscription1.Dictionary = this.sharedDictionary1;
			this.subscription1.Pattern = "/packet";
			this.subscription1.Notified += new MeldaRel.Networking.SubscriptionEventHandler(this.subscription1_Notified);
			// 
			// intervalTrackBar
			// 
			this.intervalTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.intervalTrackBar.LargeChange = 500;
			this.intervalTrackBar.Location = new System.Drawing.Point(80, 16);
			this.intervalTrackBar.Maximum = 5000;
			this.intervalTrackBar.Minimum = 100;
			this.intervalTrackBar.Name = "intervalTrackBar";
			this.intervalTrackBar.Size = new System.Drawing.Size(208, 42);
			this.intervalTrackBar.SmallChange = 100;
			this.intervalTrackBar.TabIndex = 0;
			this.intervalTrackBar.TickFrequency = 500;
			this.intervalTrackBar.Value = 5000;
			this.intervalTrackBar.ValueChanged += new System.EventHandler(this.intervalTrackBar_ValueChanged);
			// 
			// packetSizeTrackBar
			// 
			this.packetSizeTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.packetSizeTrackBar.LargeChange = 500;
			this.packetSizeTrackBar.Location = new System.Drawing.Point(80, 72);
			this.packetSizeTrackBar.Maximum = 5000;
			this.packetSizeTrackBar.Minimum = 100;
			this.packetSizeTrackBar.Name = "packetSizeTrackBar";
			this.packetSizeTrackBar.Size = new System.Drawing.Size(208, 42);
			this.packetSizeTrackBar.SmallChange = 100;
			this.packetSizeTrackBar.TabIndex = 1;
			this.packetSizeTrackBar.TickFrequency = 500;
			this.packetSizeTrackBar.Value = 100;
			this.packetSizeTrackBar.ValueChanged += new System.EventHandler(this.packetSizeTrackBar_ValueChanged);
			// 
			// intervalLabel
			// 
			this.intervalLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.intervalLabel.Location = new System.Drawing.Point(288, 24);
			this.intervalLabel.Name = "intervalLabel";
			this.intervalLabel.Size = new System.Drawing.Size(48, 23);
			this.intervalLabel.TabIndex = 2;
			this.intervalLabel.Text = "5000 ms";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(45, 16);
			this.label1.TabIndex = 3;
			this.label1.Text = "Interval:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(8, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(67, 16);
			this.label2.TabIndex = 4;
			this.label2.Text = "Packet Size:";
			// 
			// packetSizeLabel
			// 
			this.packetSizeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.packetSizeLabel.Location = new System.Drawing.Point(288, 72);
			this.packetSizeLabel.Name = "packetSizeLabel";
			this.packetSizeLabel.Size = new System.Drawing.Size(64, 23);
			this.packetSizeLabel.TabIndex = 5;
			this.packetSizeLabel.Text = "100 bytes";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.outgoingListView);
			this.groupBox1.Location = new System.Drawing.Point(80, 128);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(200, 80);
			this.groupBox1.TabIndex = 6;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Outgoing";
			// 
			// outgoingListView
			// 
			this.outgoingListView.BackColor = System.Drawing.SystemColors.Control;
			this.outgoingListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.outgoingListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								this.columnHeader1,
																								this.columnHeader2,
																								this.columnHeader3});
			this.outgoingListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.outgoingListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.outgoingListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							 listViewItem1,
																							 listViewItem2});
			this.outgoingListView.Location = new System.Drawing.Point(3, 16);
			this.outgoingListView.Name = "outgoingListView";
			this.outgoingListView.Size = new System.Drawing.Size(194, 61);
			this.outgoingListView.TabIndex = 0;
			this.outgoingListView.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "";
			this.columnHeader1.Width = 47;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Total";
			this.columnHeader2.Width = 73;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Rate";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.incomingListView);
			this.groupBox2.Location = new System.Drawing.Point(80, 216);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(200, 104);
			this.groupBox2.TabIndex = 7;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Incoming";
			// 
			// incomingListView
			// 
			this.incomingListView.BackColor = System.Drawing.SystemColors.Control;
			this.incomingListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.incomingListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								this.columnHeader4,
																								this.columnHeader5,
																								this.columnHeader6});
			this.incomingListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.incomingListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.incomingListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							 listViewItem3,
																							 listViewItem4,
																							 listViewItem5,
																							 listViewItem6});
			this.incomingListView.Location = new System.Drawing.Point(3, 16);
			this.incomingListView.Name = "incomingListView";
			this.incomingListView.Size = new System.Drawing.Size(194, 85);
			this.incomingListView.TabIndex = 1;
			this.incomingListView.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "";
			this.columnHeader4.Width = 47;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Total";
			this.columnHeader5.Width = 73;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Rate";
			// 
			// sendTimer
			// 
			this.sendTimer.Tick += new System.EventHandler(this.sendTimer_Tick);
			// 
			// rateTimer
			// 
			this.rateTimer.Enabled = true;
			this.rateTimer.Interval = 1000;
			this.rateTimer.Tick += new System.EventHandler(this.rateTimer_Tick);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(362, 335);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.packetSizeLabel);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.intervalLabel);
			this.Controls.Add(this.packetSizeTrackBar);
			this.Controls.Add(this.intervalTrackBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "Form1";
			this.Text = "Shared Dictionary Performance Meter";
			this.Load += new System.EventHandler(this.Form1_Load);
			((System.ComponentModel.ISupportInitialize)(this.subscription1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.intervalTrackBar)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.packetSizeTrackBar)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}

		private void sharedDictionary1_Opened(object sender, System.EventArgs e)
		{
			// Only act as a server and send packets if we are a direct connection
			if (ConnectionType.Direct == sharedDictionary1.ConnectionType)
			{
				// Reset stats
				outRateBytes = 0;  
				outRatePackets = 0;  
				inRateBytes = 0; 
				inRatePackets = 0; 
				outTotalBytes = 0;  
				outTotalPackets = 0;  
				inTotalBytes = 0;  
				inTotalPackets = 0; 
				countdown = 0; 
				inRateJitter = 0; 
				inRateLatency = 0; 
				prevRecv = DateTime.Now;  
				prevSend = DateTime.Now; 

				// start timers
				sendTimer.Enabled = true;
			}
			else
			{
				// observer and gateway connections should use subscrption path that 
				// observes all traffic
				subscription1.Pattern = "/*"; 
			}
		}

		private void sharedDictionary1_Disconnected(object sender, MeldaRel.Networking.DisconnectedEventArgs e)
		{
			sendTimer.Enabled = false;
			// Sending stops before the troubleshooter is shown, and Retry is set to false so the
			// form closes instead of reconnecting.
			global::MeldaRel.Networking.Troubleshooter.Show(this, sharedDictionary1, e);
			e.Retry = false;
			Close();
		}

		private void rateTimer_Tick(object sender, System.EventArgs e)
		{
			incomingListView.BeginUpdate();
			outgoingListView.BeginUpdate();

			outgoingListView.Items[0].SubItems[1].Text = outTotalPackets.ToString();
			outgoingListView.Items[0].SubItems[2].Text = outRatePackets.ToString();
			outgoingListView.Items[1].SubItems[1].Text = outTotalBytes.ToString();
			outgoingListView.Items[1].SubItems[2].Text = outRateBytes.ToString();

			incomingListView.Items[0].SubItems[1].Text = inTotalPackets.ToString();
			incomingListView.Items[0].SubItems[2].Text = inRatePackets.ToString();
			incomingListView.Items[1].SubItems[1].Text = inTotalBytes.ToString();
			incomingListView.Items[1].SubItems[2].Text = inRateBytes.ToString();
			// The average is the latency sum divided by the packets received this second, for
			// example 150 ms over 3 packets gives 50; with no packets it shows 0 and never divides
			// by zero.
			incomingListView.Items[2].SubItems[2].Text = (0 == inRatePackets ? "0" : (inRateLatency / inRatePackets).ToString());
			incomingListView.Items[3].SubItems[2].Text = (0 == inRatePackets ? "0" : (inRateJitter / inRatePackets).ToString());

			// Only the rate counters are cleared, so each rateTimer interval of 1000 ms reports
			// per-second values while the totals keep growing.
			inRateJitter = 0;
			inRateLatency = 0;
			outRatePackets = 0;
			outRateBytes = 0;
			inRatePackets = 0;
			inRateBytes = 0;

			incomingListView.EndUpdate();
			outgoingListView.EndUpdate();
		}

		private void sendTimer_Tick(object sender, System.EventArgs e)
		{
			if (--countdown <= 0)
			{
				// The send timer's Interval is never set, so it keeps the WinForms default of 100
				// ms; a 5000 ms slider value then gives 50 ticks between sends.
				countdown = intervalTrackBar.Value / sendTimer.Interval;   
				if (data.Length != packetSizeTrackBar.Value) 
					data = new byte[packetSizeTrackBar.Value]; 
				// The packet is written under the subscription path itself, so this client's own
				// subscription is notified of it and counts it as outgoing.
				sharedDictionary1[subscription1.Pattern] = new Packet(data, ref prevSend);
			}
		}

		private void subscription1_Notified(object sender, SubscriptionEventArgs e)
		{
			// Only changes that carry a value are counted; other notification reasons and null
			// values are ignored.
			if 
				((SubscriptionNotification.Changed != e.Reason) ||
				(null == e.Value))
			{
				return; 
			}
			
			// For a gateway: we don't send ping packets or track latency and 
			// jitter since that would cause a loop (ie forever increasing 
			// latency) and would require inconsistent time synchronization. 
			// Therefore, this connection type simply relays packets.
			if 
				((ConnectionType.Gateway == sharedDictionary1.ConnectionType) &&
				(e.Sender != sharedDictionary1.Id))
			{ 
				// The gateway writes other senders' packets back to the same path, and its own
				// rewrites fall through to the statistics below.
				sharedDictionary1[e.Path] = e.Value;
				return; 
			}

			Packet p = e.Value as Packet;

			if (e.Sender == sharedDictionary1.Id)
			{
				// Update send statistics
				outRatePackets++;
				outTotalPackets++; 
				outRateBytes += p.Payload.Length;
				outTotalBytes += p.Payload.Length;
			}
			else
			{
				// Update receive statistics
				p.Receive(ref prevRecv); 
				inRateBytes += p.Payload.Length;
				inRatePackets++;
				inTotalBytes += p.Payload.Length;
				inTotalPackets++;
				inRateLatency += (long)p.Latency.TotalMilliseconds;
				inRateJitter += (long)p.Jitter.TotalMilliseconds; 
			}
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			subscription1.Pattern = string.Format("/{0}", sharedDictionary1.Id); 

			// set server data
			sharedDictionary1[subscription1.Pattern + ".transient"] = sharedDictionary1.Id; 
			// Both entries are keyed from the Id-based pattern and are written before the URL is
			// set and Open is called.
			sharedDictionary1[subscription1.Pattern + ".nostore"] = true; 

			// The prompt receives this default by ref and can change it; cancelling closes the
			// form without opening the dictionary.
			string url = "tcp://server.example:23";
			if 
				(DialogResult.OK != UrlPrompt.Show(ref url))
			{
				this.Close();
				return;
			}
			sharedDictionary1.Url = url;
			sharedDictionary1.Open();
		}

		private void intervalTrackBar_ValueChanged(object sender, System.EventArgs e)
		{
			intervalLabel.Text = string.Format("{0} ms", intervalTrackBar.Value);
		}

		private void packetSizeTrackBar_ValueChanged(object sender, System.EventArgs e)
		{
			packetSizeLabel.Text = string.Format("{0} bytes", packetSizeTrackBar.Value);
		}
	}
}
