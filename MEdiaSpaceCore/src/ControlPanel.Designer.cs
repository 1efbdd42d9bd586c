namespace MEdiaSpaceCore
{
    partial class ControlPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.homePrefs = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label17 = new System.Windows.Forms.Label();
            this.homeDoorbellFlashDelayField = new System.Windows.Forms.TextBox();
            this.homeDoorbellFlashButton = new System.Windows.Forms.CheckBox();
            this.homeDoorbellSoundSelectButton = new System.Windows.Forms.Button();
            this.homeDoorbellSoundField = new System.Windows.Forms.TextBox();
            this.homeDoorbellSoundButton = new System.Windows.Forms.CheckBox();
            this.homeDoorbellFocusButton = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.homeConnectOnStartupButton = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.motionSensorSensitivityCombo = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.homeMotionSensorFlashDelayField = new System.Windows.Forms.TextBox();
            this.homeMotionSensorFlashButton = new System.Windows.Forms.CheckBox();
            this.homeMotionSensorSoundSelectButton = new System.Windows.Forms.Button();
            this.homeMotionSensorSoundField = new System.Windows.Forms.TextBox();
            this.homeMotionSensorSoundButton = new System.Windows.Forms.CheckBox();
            this.homeMotionSensorFocusButton = new System.Windows.Forms.CheckBox();
            this.officePrefs = new System.Windows.Forms.TabPage();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.doorbellPortCombo = new System.Windows.Forms.ComboBox();
            this.motionSensorPortCombo = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.doorMotorPortCombo = new System.Windows.Forms.ComboBox();
            this.doorMotorDelayField = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.interfaceKitSerialField = new System.Windows.Forms.TextBox();
            this.interfaceKitSpecificRadio = new System.Windows.Forms.RadioButton();
            this.interfaceKitFirstRadio = new System.Windows.Forms.RadioButton();
            this.homeVideo = new System.Windows.Forms.TabPage();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.homeCaptureSize640x480Radio = new System.Windows.Forms.RadioButton();
            this.homeCaptureSize320x240Radio = new System.Windows.Forms.RadioButton();
            this.homeCaptureSize160x120Radio = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.homeCaptureRateField = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.homeFrameRateSlowField = new System.Windows.Forms.TextBox();
            this.homeJPEGRadio = new System.Windows.Forms.RadioButton();
            this.label13 = new System.Windows.Forms.Label();
            this.homeRawRadio = new System.Windows.Forms.RadioButton();
            this.label12 = new System.Windows.Forms.Label();
            this.homeCompressionPercent = new System.Windows.Forms.Label();
            this.homeFrameRateFastField = new System.Windows.Forms.TextBox();
            this.homeCompressionSlider = new System.Windows.Forms.TrackBar();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.officeVideo = new System.Windows.Forms.TabPage();
            this.label16 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.officeJPEGRadio = new System.Windows.Forms.RadioButton();
            this.label15 = new System.Windows.Forms.Label();
            this.officeRawRadio = new System.Windows.Forms.RadioButton();
            this.label14 = new System.Windows.Forms.Label();
            this.officeCompressionSlider = new System.Windows.Forms.TrackBar();
            this.officeFrameRateSlowField = new System.Windows.Forms.TextBox();
            this.officeFrameRateFastField = new System.Windows.Forms.TextBox();
            this.officeCompressionPercent = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.acceptButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.officeCaptureSize640x480Radio = new System.Windows.Forms.RadioButton();
            this.officeCaptureSize320x240Radio = new System.Windows.Forms.RadioButton();
            this.officeCaptureSize160x120Radio = new System.Windows.Forms.RadioButton();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.officeCaptureRateField = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.homePrefs.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.officePrefs.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.homeVideo.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.homeCompressionSlider)).BeginInit();
            this.officeVideo.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.officeCompressionSlider)).BeginInit();
            this.groupBox8.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.homePrefs);
            this.tabControl1.Controls.Add(this.officePrefs);
            this.tabControl1.Controls.Add(this.homeVideo);
            this.tabControl1.Controls.Add(this.officeVideo);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(369, 418);
            this.tabControl1.TabIndex = 2;
            // 
            // homePrefs
            // 
            this.homePrefs.Controls.Add(this.groupBox5);
            this.homePrefs.Controls.Add(this.groupBox4);
            this.homePrefs.Controls.Add(this.groupBox3);
            this.homePrefs.Location = new System.Drawing.Point(4, 22);
            this.homePrefs.Name = "homePrefs";
            this.homePrefs.Padding = new System.Windows.Forms.Padding(3);
            this.homePrefs.Size = new System.Drawing.Size(361, 392);
            this.homePrefs.TabIndex = 0;
            this.homePrefs.Text = "Preferences (Home)";
            this.homePrefs.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label17);
            this.groupBox5.Controls.Add(this.homeDoorbellFlashDelayField);
            this.groupBox5.Controls.Add(this.homeDoorbellFlashButton);
            this.groupBox5.Controls.Add(this.homeDoorbellSoundSelectButton);
            this.groupBox5.Controls.Add(this.homeDoorbellSoundField);
            this.groupBox5.Controls.Add(this.homeDoorbellSoundButton);
            this.groupBox5.Controls.Add(this.homeDoorbellFocusButton);
            this.groupBox5.Location = new System.Drawing.Point(3, 247);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(349, 90);
            this.groupBox5.TabIndex = 2;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Doorbell (Explicit)";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(194, 20);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(47, 13);
            this.label17.TabIndex = 6;
            this.label17.Text = "seconds";
            // 
            // homeDoorbellFlashDelayField
            // 
            this.homeDoorbellFlashDelayField.Location = new System.Drawing.Point(138, 17);
            this.homeDoorbellFlashDelayField.Name = "homeDoorbellFlashDelayField";
            this.homeDoorbellFlashDelayField.Size = new System.Drawing.Size(50, 20);
            this.homeDoorbellFlashDelayField.TabIndex = 12;
            this.homeDoorbellFlashDelayField.Text = "3";
            this.homeDoorbellFlashDelayField.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.homeDoorbellFlashDelayField.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.decimalField_KeyPress);
            // 
            // homeDoorbellFlashButton
            // 
            this.homeDoorbellFlashButton.AutoSize = true;
            this.homeDoorbellFlashButton.Checked = true;
            this.homeDoorbellFlashButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.homeDoorbellFlashButton.Location = new System.Drawing.Point(6, 19);
            this.homeDoorbellFlashButton.Name = "homeDoorbellFlashButton";
            this.homeDoorbellFlashButton.Size = new System.Drawing.Size(126, 17);
            this.homeDoorbellFlashButton.TabIndex = 11;
            this.homeDoorbellFlashButton.Text = "Flash background for";
            this.homeDoorbellFlashButton.UseVisualStyleBackColor = true;
            this.homeDoorbellFlashButton.CheckedChanged += new System.EventHandler(this.homeDoorbellFlashButton_CheckedChanged);
            // 
            // homeDoorbellSoundSelectButton
            // 
            this.homeDoorbellSoundSelectButton.Location = new System.Drawing.Point(268, 61);
            this.homeDoorbellSoundSelectButton.Name = "homeDoorbellSoundSelectButton";
            this.homeDoorbellSoundSelectButton.Size = new System.Drawing.Size(75, 23);
            this.homeDoorbellSoundSelectButton.TabIndex = 16;
            this.homeDoorbellSoundSelectButton.Text = "Browse";
            this.homeDoorbellSoundSelectButton.UseVisualStyleBackColor = true;
            this.homeDoorbellSoundSelectButton.Click += new System.EventHandler(this.homeDoorbellSoundSelectButton_Click);
            // 
            // homeDoorbellSoundField
            // 
            this.homeDoorbellSoundField.Location = new System.Drawing.Point(90, 63);
            this.homeDoorbellSoundField.Name = "homeDoorbellSoundField";
            this.homeDoorbellSoundField.ReadOnly = true;
            this.homeDoorbellSoundField.Size = new System.Drawing.Size(172, 20);
            this.homeDoorbellSoundField.TabIndex = 15;
            this.homeDoorbellSoundField.Text = "buzzer.wav";
            // 
            // homeDoorbellSoundButton
            // 
            this.homeDoorbellSoundButton.AutoSize = true;
            this.homeDoorbellSoundButton.Checked = true;
            this.homeDoorbellSoundButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.homeDoorbellSoundButton.Location = new System.Drawing.Point(6, 65);
            this.homeDoorbellSoundButton.Name = "homeDoorbellSoundButton";
            this.homeDoorbellSoundButton.Size = new System.Drawing.Size(78, 17);
            this.homeDoorbellSoundButton.TabIndex = 14;
            this.homeDoorbellSoundButton.Text = "Play sound";
            this.homeDoorbellSoundButton.UseVisualStyleBackColor = true;
            this.homeDoorbellSoundButton.CheckedChanged += new System.EventHandler(this.homeDoorbellSoundButton_CheckedChanged);
            // 
            // homeDoorbellFocusButton
            // 
            this.homeDoorbellFocusButton.AutoSize = true;
            this.homeDoorbellFocusButton.Checked = true;
            this.homeDoorbellFocusButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.homeDoorbellFocusButton.Location = new System.Drawing.Point(6, 42);
            this.homeDoorbellFocusButton.Name = "homeDoorbellFocusButton";
            this.homeDoorbellFocusButton.Size = new System.Drawing.Size(140, 17);
            this.homeDoorbellFocusButton.TabIndex = 13;
            this.homeDoorbellFocusButton.Text = "Bring application to front";
            this.homeDoorbellFocusButton.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.homeConnectOnStartupButton);
            this.groupBox4.Location = new System.Drawing.Point(6, 16);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(346, 80);
            this.groupBox4.TabIndex = 0;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "General Preferences";
            // 
            // homeConnectOnStartupButton
            // 
            this.homeConnectOnStartupButton.AutoSize = true;
            this.homeConnectOnStartupButton.Checked = true;
            this.homeConnectOnStartupButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.homeConnectOnStartupButton.Location = new System.Drawing.Point(6, 19);
            this.homeConnectOnStartupButton.Name = "homeConnectOnStartupButton";
            this.homeConnectOnStartupButton.Size = new System.Drawing.Size(166, 17);
            this.homeConnectOnStartupButton.TabIndex = 3;
            this.homeConnectOnStartupButton.Text = "Attempt to connect on startup";
            this.homeConnectOnStartupButton.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.motionSensorSensitivityCombo);
            this.groupBox3.Controls.Add(this.label19);
            this.groupBox3.Controls.Add(this.label18);
            this.groupBox3.Controls.Add(this.homeMotionSensorFlashDelayField);
            this.groupBox3.Controls.Add(this.homeMotionSensorFlashButton);
            this.groupBox3.Controls.Add(this.homeMotionSensorSoundSelectButton);
            this.groupBox3.Controls.Add(this.homeMotionSensorSoundField);
            this.groupBox3.Controls.Add(this.homeMotionSensorSoundButton);
            this.groupBox3.Controls.Add(this.homeMotionSensorFocusButton);
            this.groupBox3.Location = new System.Drawing.Point(3, 102);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(349, 129);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Motion Detection (Implicit)";
            // 
            // motionSensorSensitivityCombo
            // 
            this.motionSensorSensitivityCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.motionSensorSensitivityCombo.FormattingEnabled = true;
            this.motionSensorSensitivityCombo.Items.AddRange(new object[] {
            "Low",
            "Medium",
            "High"});
            this.motionSensorSensitivityCombo.Location = new System.Drawing.Point(97, 18);
            this.motionSensorSensitivityCombo.Name = "motionSensorSensitivityCombo";
            this.motionSensorSensitivityCombo.Size = new System.Drawing.Size(121, 21);
            this.motionSensorSensitivityCombo.TabIndex = 4;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(3, 21);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(88, 13);
            this.label19.TabIndex = 7;
            this.label19.Text = "Sensor sensitivity";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(194, 58);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(47, 13);
            this.label18.TabIndex = 6;
            this.label18.Text = "seconds";
            // 
            // homeMotionSensorFlashDelayField
            // 
            this.homeMotionSensorFlashDelayField.Location = new System.Drawing.Point(138, 55);
            this.homeMotionSensorFlashDelayField.Name = "homeMotionSensorFlashDelayField";
            this.homeMotionSensorFlashDelayField.Size = new System.Drawing.Size(50, 20);
            this.homeMotionSensorFlashDelayField.TabIndex = 6;
            this.homeMotionSensorFlashDelayField.Text = "3";
            this.homeMotionSensorFlashDelayField.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.homeMotionSensorFlashDelayField.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.decimalField_KeyPress);
            // 
            // homeMotionSensorFlashButton
            // 
            this.homeMotionSensorFlashButton.AutoSize = true;
            this.homeMotionSensorFlashButton.Checked = true;
            this.homeMotionSensorFlashButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.homeMotionSensorFlashButton.Location = new System.Drawing.Point(6, 57);
            this.homeMotionSensorFlashButton.Name = "homeMotionSensorFlashButton";
            this.homeMotionSensorFlashButton.Size = new System.Drawing.Size(126, 17);
            this.homeMotionSensorFlashButton.TabIndex = 5;
            this.homeMotionSensorFlashButton.Text = "Flash background for";
            this.homeMotionSensorFlashButton.UseVisualStyleBackColor = true;
            this.homeMotionSensorFlashButton.CheckedChanged += new System.EventHandler(this.homeMotionSensorFlashButton_CheckedChanged);
            // 
            // homeMotionSensorSoundSelectButton
            // 
            this.homeMotionSensorSoundSelectButton.Location = new System.Drawing.Point(268, 101);
            this.homeMotionSensorSoundSelectButton.Name = "homeMotionSensorSoundSelectButton";
            this.homeMotionSensorSoundSelectButton.Size = new System.Drawing.Size(75, 23);
            this.homeMotionSensorSoundSelectButton.TabIndex = 10;
            this.homeMotionSensorSoundSelectButton.Text = "Browse";
            this.homeMotionSensorSoundSelectButton.UseVisualStyleBackColor = true;
            this.homeMotionSensorSoundSelectButton.Click += new System.EventHandler(this.homeMotionSensorSoundSelectButton_Click);
            // 
            // homeMotionSensorSoundField
            // 
            this.homeMotionSensorSoundField.Location = new System.Drawing.Point(90, 103);
            this.homeMotionSensorSoundField.Name = "homeMotionSensorSoundField";
            this.homeMotionSensorSoundField.ReadOnly = true;
            this.homeMotionSensorSoundField.Size = new System.Drawing.Size(172, 20);
            this.homeMotionSensorSoundField.TabIndex = 9;
            this.homeMotionSensorSoundField.Text = "bubble.wav";
            // 
            // homeMotionSensorSoundButton
            // 
            this.homeMotionSensorSoundButton.AutoSize = true;
            this.homeMotionSensorSoundButton.Checked = true;
            this.homeMotionSensorSoundButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.homeMotionSensorSoundButton.Location = new System.Drawing.Point(6, 105);
            this.homeMotionSensorSoundButton.Name = "homeMotionSensorSoundButton";
            this.homeMotionSensorSoundButton.Size = new System.Drawing.Size(78, 17);
            this.homeMotionSensorSoundButton.TabIndex = 8;
            this.homeMotionSensorSoundButton.Text = "Play sound";
            this.homeMotionSensorSoundButton.UseVisualStyleBackColor = true;
            this.homeMotionSensorSoundButton.CheckedChanged += new System.EventHandler(this.homeMotionSensorSoundButton_CheckedChanged);
            // 
            // homeMotionSensorFocusButton
            // 
            this.homeMotionSensorFocusButton.AutoSize = true;
            this.homeMotionSensorFocusButton.Location = new System.Drawing.Point(6, 80);
            this.homeMotionSensorFocusButton.Name = "homeMotionSensorFocusButton";
            this.homeMotionSensorFocusButton.Size = new System.Drawing.Size(140, 17);
            this.homeMotionSensorFocusButton.TabIndex = 7;
            this.homeMotionSensorFocusButton.Text = "Bring application to front";
            this.homeMotionSensorFocusButton.UseVisualStyleBackColor = true;
            // 
            // officePrefs
            // 
            this.officePrefs.Controls.Add(this.groupBox6);
            this.officePrefs.Location = new System.Drawing.Point(4, 22);
            this.officePrefs.Name = "officePrefs";
            this.officePrefs.Size = new System.Drawing.Size(361, 392);
            this.officePrefs.TabIndex = 2;
            this.officePrefs.Text = "Preferences (Office)";
            this.officePrefs.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label11);
            this.groupBox6.Controls.Add(this.doorbellPortCombo);
            this.groupBox6.Controls.Add(this.motionSensorPortCombo);
            this.groupBox6.Controls.Add(this.label10);
            this.groupBox6.Controls.Add(this.label9);
            this.groupBox6.Controls.Add(this.doorMotorPortCombo);
            this.groupBox6.Controls.Add(this.doorMotorDelayField);
            this.groupBox6.Controls.Add(this.label5);
            this.groupBox6.Controls.Add(this.label4);
            this.groupBox6.Controls.Add(this.interfaceKitSerialField);
            this.groupBox6.Controls.Add(this.interfaceKitSpecificRadio);
            this.groupBox6.Controls.Add(this.interfaceKitFirstRadio);
            this.groupBox6.Location = new System.Drawing.Point(3, 13);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(355, 196);
            this.groupBox6.TabIndex = 0;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "SharedPhidgets Settings";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(179, 119);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(47, 13);
            this.label11.TabIndex = 12;
            this.label11.Text = "seconds";
            // 
            // doorbellPortCombo
            // 
            this.doorbellPortCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.doorbellPortCombo.FormattingEnabled = true;
            this.doorbellPortCombo.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7"});
            this.doorbellPortCombo.Location = new System.Drawing.Point(123, 169);
            this.doorbellPortCombo.Name = "doorbellPortCombo";
            this.doorbellPortCombo.Size = new System.Drawing.Size(50, 21);
            this.doorbellPortCombo.TabIndex = 23;
            // 
            // motionSensorPortCombo
            // 
            this.motionSensorPortCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.motionSensorPortCombo.FormattingEnabled = true;
            this.motionSensorPortCombo.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7"});
            this.motionSensorPortCombo.Location = new System.Drawing.Point(123, 142);
            this.motionSensorPortCombo.Name = "motionSensorPortCombo";
            this.motionSensorPortCombo.Size = new System.Drawing.Size(50, 21);
            this.motionSensorPortCombo.TabIndex = 22;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 172);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(72, 13);
            this.label10.TabIndex = 9;
            this.label10.Text = "Doorbell input";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 145);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(99, 13);
            this.label9.TabIndex = 8;
            this.label9.Text = "Motion sensor input";
            // 
            // doorMotorPortCombo
            // 
            this.doorMotorPortCombo.DisplayMember = "1";
            this.doorMotorPortCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.doorMotorPortCombo.FormattingEnabled = true;
            this.doorMotorPortCombo.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7"});
            this.doorMotorPortCombo.Location = new System.Drawing.Point(123, 89);
            this.doorMotorPortCombo.Name = "doorMotorPortCombo";
            this.doorMotorPortCombo.Size = new System.Drawing.Size(50, 21);
            this.doorMotorPortCombo.TabIndex = 20;
            // 
            // doorMotorDelayField
            // 
            this.doorMotorDelayField.Location = new System.Drawing.Point(123, 116);
            this.doorMotorDelayField.Name = "doorMotorDelayField";
            this.doorMotorDelayField.Size = new System.Drawing.Size(50, 20);
            this.doorMotorDelayField.TabIndex = 21;
            this.doorMotorDelayField.Text = "1.0";
            this.doorMotorDelayField.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.doorMotorDelayField.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.decimalField_KeyPress);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 119);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(114, 13);
            this.label5.TabIndex = 5;
            this.label5.Text = "Door motor edge delay";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 92);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(92, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Door motor output";
            // 
            // interfaceKitSerialField
            // 
            this.interfaceKitSerialField.Enabled = false;
            this.interfaceKitSerialField.Location = new System.Drawing.Point(239, 41);
            this.interfaceKitSerialField.Name = "interfaceKitSerialField";
            this.interfaceKitSerialField.Size = new System.Drawing.Size(80, 20);
            this.interfaceKitSerialField.TabIndex = 19;
            this.interfaceKitSerialField.Text = "31246";
            this.interfaceKitSerialField.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.interfaceKitSerialField.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numericField_KeyPress);
            // 
            // interfaceKitSpecificRadio
            // 
            this.interfaceKitSpecificRadio.AutoSize = true;
            this.interfaceKitSpecificRadio.Location = new System.Drawing.Point(6, 42);
            this.interfaceKitSpecificRadio.Name = "interfaceKitSpecificRadio";
            this.interfaceKitSpecificRadio.Size = new System.Drawing.Size(227, 17);
            this.interfaceKitSpecificRadio.TabIndex = 18;
            this.interfaceKitSpecificRadio.Text = "Use specific InterfaceKit with serial number";
            this.interfaceKitSpecificRadio.UseVisualStyleBackColor = true;
            this.interfaceKitSpecificRadio.CheckedChanged += new System.EventHandler(this.interfaceKit_RadioChanged);
            // 
            // interfaceKitFirstRadio
            // 
            this.interfaceKitFirstRadio.AutoSize = true;
            this.interfaceKitFirstRadio.Checked = true;
            this.interfaceKitFirstRadio.Location = new System.Drawing.Point(6, 19);
            this.interfaceKitFirstRadio.Name = "interfaceKitFirstRadio";
            this.interfaceKitFirstRadio.Size = new System.Drawing.Size(150, 17);
            this.interfaceKitFirstRadio.TabIndex = 17;
            this.interfaceKitFirstRadio.TabStop = true;
            this.interfaceKitFirstRadio.Text = "Use first InterfaceKit found";
            this.interfaceKitFirstRadio.UseVisualStyleBackColor = true;
            this.interfaceKitFirstRadio.CheckedChanged += new System.EventHandler(this.interfaceKit_RadioChanged);
            // 
            // homeVideo
            // 
            this.homeVideo.Controls.Add(this.groupBox7);
            this.homeVideo.Controls.Add(this.groupBox1);
            this.homeVideo.Location = new System.Drawing.Point(4, 22);
            this.homeVideo.Name = "homeVideo";
            this.homeVideo.Padding = new System.Windows.Forms.Padding(3);
            this.homeVideo.Size = new System.Drawing.Size(361, 392);
            this.homeVideo.TabIndex = 1;
            this.homeVideo.Text = "Video (Home)";
            this.homeVideo.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.homeCaptureSize640x480Radio);
            this.groupBox7.Controls.Add(this.homeCaptureSize320x240Radio);
            this.groupBox7.Controls.Add(this.homeCaptureSize160x120Radio);
            this.groupBox7.Controls.Add(this.label6);
            this.groupBox7.Controls.Add(this.label3);
            this.groupBox7.Controls.Add(this.homeCaptureRateField);
            this.groupBox7.Controls.Add(this.label20);
            this.groupBox7.Location = new System.Drawing.Point(6, 16);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(349, 130);
            this.groupBox7.TabIndex = 2;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Video Capture";
            // 
            // homeCaptureSize640x480Radio
            // 
            this.homeCaptureSize640x480Radio.AutoSize = true;
            this.homeCaptureSize640x480Radio.Location = new System.Drawing.Point(72, 69);
            this.homeCaptureSize640x480Radio.Name = "homeCaptureSize640x480Radio";
            this.homeCaptureSize640x480Radio.Size = new System.Drawing.Size(72, 17);
            this.homeCaptureSize640x480Radio.TabIndex = 1;
            this.homeCaptureSize640x480Radio.Text = "640 x 480";
            this.homeCaptureSize640x480Radio.UseVisualStyleBackColor = true;
            // 
            // homeCaptureSize320x240Radio
            // 
            this.homeCaptureSize320x240Radio.AutoSize = true;
            this.homeCaptureSize320x240Radio.Checked = true;
            this.homeCaptureSize320x240Radio.Location = new System.Drawing.Point(72, 46);
            this.homeCaptureSize320x240Radio.Name = "homeCaptureSize320x240Radio";
            this.homeCaptureSize320x240Radio.Size = new System.Drawing.Size(72, 17);
            this.homeCaptureSize320x240Radio.TabIndex = 1;
            this.homeCaptureSize320x240Radio.TabStop = true;
            this.homeCaptureSize320x240Radio.Text = "320 x 240";
            this.homeCaptureSize320x240Radio.UseVisualStyleBackColor = true;
            // 
            // homeCaptureSize160x120Radio
            // 
            this.homeCaptureSize160x120Radio.AutoSize = true;
            this.homeCaptureSize160x120Radio.Location = new System.Drawing.Point(72, 23);
            this.homeCaptureSize160x120Radio.Name = "homeCaptureSize160x120Radio";
            this.homeCaptureSize160x120Radio.Size = new System.Drawing.Size(66, 17);
            this.homeCaptureSize160x120Radio.TabIndex = 1;
            this.homeCaptureSize160x120Radio.Text = "160x120";
            this.homeCaptureSize160x120Radio.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 104);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(101, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Maximum frame rate";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 25);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(62, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Frame Size:";
            // 
            // homeCaptureRateField
            // 
            this.homeCaptureRateField.Location = new System.Drawing.Point(113, 101);
            this.homeCaptureRateField.Name = "homeCaptureRateField";
            this.homeCaptureRateField.Size = new System.Drawing.Size(50, 20);
            this.homeCaptureRateField.TabIndex = 27;
            this.homeCaptureRateField.Text = "10.0";
            this.homeCaptureRateField.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.homeCaptureRateField.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.decimalField_KeyPress);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(169, 104);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(21, 13);
            this.label20.TabIndex = 4;
            this.label20.Text = "fps";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.homeFrameRateSlowField);
            this.groupBox1.Controls.Add(this.homeJPEGRadio);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.homeRawRadio);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.homeCompressionPercent);
            this.groupBox1.Controls.Add(this.homeFrameRateFastField);
            this.groupBox1.Controls.Add(this.homeCompressionSlider);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(6, 152);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(349, 173);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Video Encoding";
            // 
            // homeFrameRateSlowField
            // 
            this.homeFrameRateSlowField.Location = new System.Drawing.Point(194, 142);
            this.homeFrameRateSlowField.Name = "homeFrameRateSlowField";
            this.homeFrameRateSlowField.Size = new System.Drawing.Size(50, 20);
            this.homeFrameRateSlowField.TabIndex = 28;
            this.homeFrameRateSlowField.Text = "0.333";
            this.homeFrameRateSlowField.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.homeFrameRateSlowField.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.decimalField_KeyPress);
            // 
            // homeJPEGRadio
            // 
            this.homeJPEGRadio.AutoSize = true;
            this.homeJPEGRadio.Checked = true;
            this.homeJPEGRadio.Location = new System.Drawing.Point(6, 42);
            this.homeJPEGRadio.Name = "homeJPEGRadio";
            this.homeJPEGRadio.Size = new System.Drawing.Size(115, 17);
            this.homeJPEGRadio.TabIndex = 25;
            this.homeJPEGRadio.TabStop = true;
            this.homeJPEGRadio.Text = "JPEG Compression";
            this.homeJPEGRadio.UseVisualStyleBackColor = true;
            this.homeJPEGRadio.CheckedChanged += new System.EventHandler(this.homeEncoding_RadioChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(250, 145);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(21, 13);
            this.label13.TabIndex = 8;
            this.label13.Text = "fps";
            // 
            // homeRawRadio
            // 
            this.homeRawRadio.AutoSize = true;
            this.homeRawRadio.Location = new System.Drawing.Point(6, 19);
            this.homeRawRadio.Name = "homeRawRadio";
            this.homeRawRadio.Size = new System.Drawing.Size(221, 17);
            this.homeRawRadio.TabIndex = 24;
            this.homeRawRadio.Text = "No Compression (Raw frames transmitted)";
            this.homeRawRadio.UseVisualStyleBackColor = true;
            this.homeRawRadio.CheckedChanged += new System.EventHandler(this.homeEncoding_RadioChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(93, 145);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(95, 13);
            this.label12.TabIndex = 7;
            this.label12.Text = "Ambient frame rate";
            // 
            // homeCompressionPercent
            // 
            this.homeCompressionPercent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.homeCompressionPercent.AutoSize = true;
            this.homeCompressionPercent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.homeCompressionPercent.Location = new System.Drawing.Point(313, 44);
            this.homeCompressionPercent.Name = "homeCompressionPercent";
            this.homeCompressionPercent.Size = new System.Drawing.Size(30, 13);
            this.homeCompressionPercent.TabIndex = 6;
            this.homeCompressionPercent.Text = "50%";
            this.homeCompressionPercent.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // homeFrameRateFastField
            // 
            this.homeFrameRateFastField.Location = new System.Drawing.Point(194, 116);
            this.homeFrameRateFastField.Name = "homeFrameRateFastField";
            this.homeFrameRateFastField.Size = new System.Drawing.Size(50, 20);
            this.homeFrameRateFastField.TabIndex = 27;
            this.homeFrameRateFastField.Text = "15.0";
            this.homeFrameRateFastField.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.homeFrameRateFastField.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.decimalField_KeyPress);
            // 
            // homeCompressionSlider
            // 
            this.homeCompressionSlider.Location = new System.Drawing.Point(24, 65);
            this.homeCompressionSlider.Maximum = 100;
            this.homeCompressionSlider.Name = "homeCompressionSlider";
            this.homeCompressionSlider.Size = new System.Drawing.Size(319, 45);
            this.homeCompressionSlider.TabIndex = 26;
            this.homeCompressionSlider.TickFrequency = 5;
            this.homeCompressionSlider.Value = 50;
            this.homeCompressionSlider.Scroll += new System.EventHandler(this.homeCompression_Scroll);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(250, 119);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(21, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "fps";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(69, 119);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(119, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Conversation frame rate";
            // 
            // officeVideo
            // 
            this.officeVideo.Controls.Add(this.groupBox8);
            this.officeVideo.Controls.Add(this.label16);
            this.officeVideo.Controls.Add(this.groupBox2);
            this.officeVideo.Location = new System.Drawing.Point(4, 22);
            this.officeVideo.Name = "officeVideo";
            this.officeVideo.Size = new System.Drawing.Size(361, 392);
            this.officeVideo.TabIndex = 3;
            this.officeVideo.Text = "Video (Office)";
            this.officeVideo.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(3, 362);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(0, 13);
            this.label16.TabIndex = 17;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.officeJPEGRadio);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.officeRawRadio);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.officeCompressionSlider);
            this.groupBox2.Controls.Add(this.officeFrameRateSlowField);
            this.groupBox2.Controls.Add(this.officeFrameRateFastField);
            this.groupBox2.Controls.Add(this.officeCompressionPercent);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Location = new System.Drawing.Point(6, 152);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(349, 173);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Video Encoding";
            // 
            // officeJPEGRadio
            // 
            this.officeJPEGRadio.AutoSize = true;
            this.officeJPEGRadio.Checked = true;
            this.officeJPEGRadio.Location = new System.Drawing.Point(6, 42);
            this.officeJPEGRadio.Name = "officeJPEGRadio";
            this.officeJPEGRadio.Size = new System.Drawing.Size(115, 17);
            this.officeJPEGRadio.TabIndex = 30;
            this.officeJPEGRadio.TabStop = true;
            this.officeJPEGRadio.Text = "JPEG Compression";
            this.officeJPEGRadio.UseVisualStyleBackColor = true;
            this.officeJPEGRadio.CheckedChanged += new System.EventHandler(this.officeEncoding_RadioChanged);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(93, 145);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(95, 13);
            this.label15.TabIndex = 16;
            this.label15.Text = "Ambient frame rate";
            // 
            // officeRawRadio
            // 
            this.officeRawRadio.AutoSize = true;
            this.officeRawRadio.Location = new System.Drawing.Point(6, 19);
            this.officeRawRadio.Name = "officeRawRadio";
            this.officeRawRadio.Size = new System.Drawing.Size(221, 17);
            this.officeRawRadio.TabIndex = 29;
            this.officeRawRadio.Text = "No Compression (Raw frames transmitted)";
            this.officeRawRadio.UseVisualStyleBackColor = true;
            this.officeRawRadio.CheckedChanged += new System.EventHandler(this.officeEncoding_RadioChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(250, 145);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(21, 13);
            this.label14.TabIndex = 15;
            this.label14.Text = "fps";
            // 
            // officeCompressionSlider
            // 
            this.officeCompressionSlider.Location = new System.Drawing.Point(24, 65);
            this.officeCompressionSlider.Maximum = 100;
            this.officeCompressionSlider.Name = "officeCompressionSlider";
            this.officeCompressionSlider.Size = new System.Drawing.Size(319, 45);
            this.officeCompressionSlider.TabIndex = 31;
            this.officeCompressionSlider.TickFrequency = 5;
            this.officeCompressionSlider.Value = 50;
            this.officeCompressionSlider.Scroll += new System.EventHandler(this.officeCompression_Scroll);
            // 
            // officeFrameRateSlowField
            // 
            this.officeFrameRateSlowField.Location = new System.Drawing.Point(194, 142);
            this.officeFrameRateSlowField.Name = "officeFrameRateSlowField";
            this.officeFrameRateSlowField.Size = new System.Drawing.Size(50, 20);
            this.officeFrameRateSlowField.TabIndex = 33;
            this.officeFrameRateSlowField.Text = "0.333";
            this.officeFrameRateSlowField.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.officeFrameRateSlowField.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.decimalField_KeyPress);
            // 
            // officeFrameRateFastField
            // 
            this.officeFrameRateFastField.Location = new System.Drawing.Point(194, 116);
            this.officeFrameRateFastField.Name = "officeFrameRateFastField";
            this.officeFrameRateFastField.Size = new System.Drawing.Size(50, 20);
            this.officeFrameRateFastField.TabIndex = 32;
            this.officeFrameRateFastField.Text = "15.0";
            this.officeFrameRateFastField.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.officeFrameRateFastField.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.decimalField_KeyPress);
            // 
            // officeCompressionPercent
            // 
            this.officeCompressionPercent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.officeCompressionPercent.AutoSize = true;
            this.officeCompressionPercent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.officeCompressionPercent.Location = new System.Drawing.Point(313, 44);
            this.officeCompressionPercent.Name = "officeCompressionPercent";
            this.officeCompressionPercent.Size = new System.Drawing.Size(30, 13);
            this.officeCompressionPercent.TabIndex = 13;
            this.officeCompressionPercent.Text = "50%";
            this.officeCompressionPercent.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(69, 119);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(119, 13);
            this.label8.TabIndex = 10;
            this.label8.Text = "Conversation frame rate";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(250, 119);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(21, 13);
            this.label7.TabIndex = 11;
            this.label7.Text = "fps";
            // 
            // acceptButton
            // 
            this.acceptButton.Location = new System.Drawing.Point(225, 436);
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.Size = new System.Drawing.Size(75, 23);
            this.acceptButton.TabIndex = 0;
            this.acceptButton.Text = "OK";
            this.acceptButton.UseVisualStyleBackColor = true;
            this.acceptButton.Click += new System.EventHandler(this.acceptButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(306, 436);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.officeCaptureSize640x480Radio);
            this.groupBox8.Controls.Add(this.officeCaptureSize320x240Radio);
            this.groupBox8.Controls.Add(this.officeCaptureSize160x120Radio);
            this.groupBox8.Controls.Add(this.label21);
            this.groupBox8.Controls.Add(this.label22);
            this.groupBox8.Controls.Add(this.officeCaptureRateField);
            this.groupBox8.Controls.Add(this.label23);
            this.groupBox8.Location = new System.Drawing.Point(6, 16);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(349, 130);
            this.groupBox8.TabIndex = 18;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Video Capture";
            // 
            // officeCaptureSize640x480Radio
            // 
            this.officeCaptureSize640x480Radio.AutoSize = true;
            this.officeCaptureSize640x480Radio.Location = new System.Drawing.Point(72, 69);
            this.officeCaptureSize640x480Radio.Name = "officeCaptureSize640x480Radio";
            this.officeCaptureSize640x480Radio.Size = new System.Drawing.Size(72, 17);
            this.officeCaptureSize640x480Radio.TabIndex = 1;
            this.officeCaptureSize640x480Radio.Text = "640 x 480";
            this.officeCaptureSize640x480Radio.UseVisualStyleBackColor = true;
            // 
            // officeCaptureSize320x240Radio
            // 
            this.officeCaptureSize320x240Radio.AutoSize = true;
            this.officeCaptureSize320x240Radio.Checked = true;
            this.officeCaptureSize320x240Radio.Location = new System.Drawing.Point(72, 46);
            this.officeCaptureSize320x240Radio.Name = "officeCaptureSize320x240Radio";
            this.officeCaptureSize320x240Radio.Size = new System.Drawing.Size(72, 17);
            this.officeCaptureSize320x240Radio.TabIndex = 1;
            this.officeCaptureSize320x240Radio.TabStop = true;
            this.officeCaptureSize320x240Radio.Text = "320 x 240";
            this.officeCaptureSize320x240Radio.UseVisualStyleBackColor = true;
            // 
            // officeCaptureSize160x120Radio
            // 
            this.officeCaptureSize160x120Radio.AutoSize = true;
            this.officeCaptureSize160x120Radio.Location = new System.Drawing.Point(72, 23);
            this.officeCaptureSize160x120Radio.Name = "officeCaptureSize160x120Radio";
            this.officeCaptureSize160x120Radio.Size = new System.Drawing.Size(66, 17);
            this.officeCaptureSize160x120Radio.TabIndex = 1;
            this.officeCaptureSize160x120Radio.Text = "160x120";
            this.officeCaptureSize160x120Radio.UseVisualStyleBackColor = true;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(6, 104);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(101, 13);
            this.label21.TabIndex = 0;
            this.label21.Text = "Maximum frame rate";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(6, 25);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(62, 13);
            this.label22.TabIndex = 0;
            this.label22.Text = "Frame Size:";
            // 
            // officeCaptureRateField
            // 
            this.officeCaptureRateField.Location = new System.Drawing.Point(113, 101);
            this.officeCaptureRateField.Name = "officeCaptureRateField";
            this.officeCaptureRateField.Size = new System.Drawing.Size(50, 20);
            this.officeCaptureRateField.TabIndex = 27;
            this.officeCaptureRateField.Text = "10.0";
            this.officeCaptureRateField.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(169, 104);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(21, 13);
            this.label23.TabIndex = 4;
            this.label23.Text = "fps";
            // 
            // ControlPanel
            // 
            this.AcceptButton = this.acceptButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(392, 471);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.acceptButton);
            this.Controls.Add(this.tabControl1);
            this.Name = "ControlPanel";
            this.Text = "MEdia Space Settings";
            this.Load += new System.EventHandler(this.ControlPanel_Load);
            this.tabControl1.ResumeLayout(false);
            this.homePrefs.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.officePrefs.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.homeVideo.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.homeCompressionSlider)).EndInit();
            this.officeVideo.ResumeLayout(false);
            this.officeVideo.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.officeCompressionSlider)).EndInit();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage homePrefs;
        private System.Windows.Forms.TabPage homeVideo;
        private System.Windows.Forms.Button acceptButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.TabPage officePrefs;
        private System.Windows.Forms.TabPage officeVideo;
        private System.Windows.Forms.Label homeCompressionPercent;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TrackBar homeCompressionSlider;
        private System.Windows.Forms.TextBox homeFrameRateFastField;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton homeJPEGRadio;
        private System.Windows.Forms.RadioButton homeRawRadio;
        private System.Windows.Forms.Label officeCompressionPercent;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TrackBar officeCompressionSlider;
        private System.Windows.Forms.TextBox officeFrameRateFastField;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton officeJPEGRadio;
        private System.Windows.Forms.RadioButton officeRawRadio;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button homeMotionSensorSoundSelectButton;
        private System.Windows.Forms.TextBox homeMotionSensorSoundField;
        private System.Windows.Forms.CheckBox homeMotionSensorSoundButton;
        private System.Windows.Forms.CheckBox homeMotionSensorFocusButton;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox homeMotionSensorFlashButton;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.CheckBox homeDoorbellFlashButton;
        private System.Windows.Forms.Button homeDoorbellSoundSelectButton;
        private System.Windows.Forms.TextBox homeDoorbellSoundField;
        private System.Windows.Forms.CheckBox homeDoorbellSoundButton;
        private System.Windows.Forms.CheckBox homeDoorbellFocusButton;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.RadioButton interfaceKitSpecificRadio;
        private System.Windows.Forms.RadioButton interfaceKitFirstRadio;
        private System.Windows.Forms.ComboBox doorMotorPortCombo;
        private System.Windows.Forms.TextBox doorMotorDelayField;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox interfaceKitSerialField;
        private System.Windows.Forms.ComboBox doorbellPortCombo;
        private System.Windows.Forms.ComboBox motionSensorPortCombo;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox homeConnectOnStartupButton;
        private System.Windows.Forms.TextBox homeFrameRateSlowField;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox officeFrameRateSlowField;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox homeDoorbellFlashDelayField;
        private System.Windows.Forms.ComboBox motionSensorSensitivityCombo;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox homeMotionSensorFlashDelayField;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton homeCaptureSize640x480Radio;
        private System.Windows.Forms.RadioButton homeCaptureSize320x240Radio;
        private System.Windows.Forms.RadioButton homeCaptureSize160x120Radio;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox homeCaptureRateField;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.RadioButton officeCaptureSize640x480Radio;
        private System.Windows.Forms.RadioButton officeCaptureSize320x240Radio;
        private System.Windows.Forms.RadioButton officeCaptureSize160x120Radio;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox officeCaptureRateField;
        private System.Windows.Forms.Label label23;
    }
}
