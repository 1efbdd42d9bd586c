using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MEdiaSpaceMelreren.Properties;
using MEdiaSpaceCore;

namespace MEdiaSpaceMelreren {
    /// <summary>
    /// The mid-size window, with 32-pixel buttons and a chat log but no chat input. Minimizing
    /// switches to the small form, maximizing to the large one, and closing it shuts the controller
    /// down.
    /// </summary>
    internal sealed class MediumForm : CustomForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Picture box for displaying the incoming video broadcast.
        /// </summary>
        private System.Windows.Forms.PictureBox incomingPictureBox;

        /// <summary>
        /// Button for opening the door.
        /// </summary>
        private System.Windows.Forms.Button doorButton;

        /// <summary>
        /// Button for opening the tools menu.
        /// </summary>
        private System.Windows.Forms.Button toolsButton;

        /// <summary>
        /// Text box for displaying chat messages.
        /// </summary>
        private System.Windows.Forms.TextBox chatOutputBox;

        /// <summary>
        /// Picture box for displaying the outgoing video broadcast.
        /// </summary>
        private System.Windows.Forms.PictureBox outgoingPictureBox;

        /// <summary>
        /// Button for making/disconnecting a call.
        /// </summary>
        private System.Windows.Forms.Button phoneButton;

        /// <summary>
        /// Button for connecting/disconnecting to the space client.
        /// </summary>
        private System.Windows.Forms.Button connectButton;

        public MediumForm() {
            InitializeComponent();
            // Of the two forms shown, only this one passes itself to FormController.Initialize. It
            // runs after InitializeComponent, so every control already exists if the controller
            // uses this form straight away.
            FormController.Initialize(this);
        }

        private void MediumForm_Load(object sender, EventArgs e) {
            // These handlers are attached in Load rather than in the constructor, so none of them
            // runs for events raised before the form has loaded.
            this.FormMinimized += new CustomForm.FormMinimizedEventHandler(MediumForm_FormMinimized);
            this.FormMaximized += new CustomForm.FormMaximizedEventHandler(MediumForm_FormMaximized);
            this.FormClosed += new FormClosedEventHandler(MediumForm_FormClosed);
        }

        private bool MediumForm_FormMinimized(object sender, EventArgs e) {
            FormController.SwitchToSmall();
            return false;
        }

        private bool MediumForm_FormMaximized(object sender, EventArgs e) {
            FormController.SwitchToLarge();
            return false;
        }

        private void MediumForm_FormClosed(object sender, EventArgs e) {
            FormController.Shutdown();
        }

        private void connectButton_Click(object sender, EventArgs e) {
            FormController.OnConnectClicked();
        }

        private void doorButton_Click(object sender, EventArgs e) {
            FormController.OnDoorClicked();
        }

        private void phoneButton_Click(object sender, EventArgs e) {
            FormController.OnPhoneClicked();
        }
        
        private void toolsButton_Click(object sender, EventArgs e) {
            FormController.OnToolsClicked();
        }

        /// <summary>
        /// Handles a call to set the connect/disconnect button.
        /// </summary>
        /// <param name="connected">true to set the connection to disconnect, false to set it to connect</param>
        public void SetConnected(bool connected) {
            // A connected link shows the disconnect image, so the button always offers the
            // opposite of the current state.
            if (connected) {
                connectButton.Image = Resources.disconnect_small;
            } else {
                connectButton.Image = Resources.connect_small;
            }
        }

        /// <summary>
        /// Handles a method call to enable or disable the button.
        /// </summary>
        /// <param name="enabled">true to enable it, false to disable it</param>
        public void SetDoorEnabled(bool enabled) {
            EnableControl(doorButton, enabled);
        }

        /// <summary>
        /// Handles a method call to set the installations tools button's enabled status.
        /// </summary>
        /// <param name="enabled">indicates whether the button should be enabled</param>
        public void SetUIEnabled(bool enabled) {
            EnableControl(toolsButton, enabled);
        }

        /// <summary>
        /// Handles a method call to enable or disable the phone button.
        /// </summary>
        /// <param name="disabled">true to disable the button, false to enable it</param>
        public void SetCallDisabled(bool disabled) {
            // The flag is inverted: true disables the button.
            EnableControl(phoneButton, !disabled);
        }

        /// <summary>
        /// Handles a method call to change the phone button color.
        /// </summary>
        /// <param name="talking">true to change the phone color to red, 
        /// false to change it to green</param>
        public void SetCallStatus(bool talking) {
            if (talking) {
                phoneButton.Image = Resources.redphone_small;
            } else {
                phoneButton.Image = Resources.greenphone_small;
            }
        }

        /// <summary>
        /// Handles a method call from the motion detector; the reading is not displayed.
        /// </summary>
        /// <param name="value">the reading from the sensor</param>
        public void SetMotionDetection(int value, DateTime timestamp) {
        }

        /// <summary>
        /// Handles a method call to update the remote video picture box.
        /// </summary>
        /// <param name="image">the image to display</param>
        public void SetRemoteImage(Image image) {
            DisplayImageInPictureBox(incomingPictureBox, image);
        }

        /// <summary>
        /// Handles a method call to update the local video picture box.
        /// </summary>
        /// <param name="image">the image to display</param>
        public void SetLocalImage(Image image) {
            // A null image skips the flip but is still handed to the picture box.
            if (image != null) {
                // RotateFlip mirrors the caller's Image in place, so the local view reads like a
                // mirror. Each frame must be a new Image, because passing the same object twice
                // would flip it back.
                image.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }

            DisplayImageInPictureBox(outgoingPictureBox, image);
        }

        /// <summary>
        /// Handles a method call to clear the chat spool.
        /// </summary>
        public void ClearChatSpool() {
            DisplayTextInControl(chatOutputBox, "");
        }

        /// <summary>
        /// Handles a method call to add text to the chat spool.
        /// </summary>
        /// <param name="sender">the sender of the chat message</param>
        /// <param name="message">the chat message</param>
        public void AddChatMessage(string sender, string message) {
            // The whole log is rebuilt from the box's current text, so it grows with every message
            // until ClearChatSpool empties it. For sender "A" and message "hi", this appends "A:
            // hi" and a line break.
            DisplayTextInControl(chatOutputBox, chatOutputBox.Text + sender + ": " + message + Environment.NewLine);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if( disposing ) {
                if( components != null ) {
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
        private void InitializeComponent() {
			this.incomingPictureBox = new System.Windows.Forms.PictureBox();
			this.doorButton = new System.Windows.Forms.Button();
			this.toolsButton = new System.Windows.Forms.Button();
			this.chatOutputBox = new System.Windows.Forms.TextBox();
			this.outgoingPictureBox = new System.Windows.Forms.PictureBox();
			this.phoneButton = new System.Windows.Forms.Button();
			this.connectButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.incomingPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.outgoingPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// incomingPictureBox
			// 
			this.incomingPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.incomingPictureBox.BackColor = System.Drawing.Color.Black;
			this.incomingPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.incomingPictureBox.Location = new System.Drawing.Point(12, 50);
			this.incomingPictureBox.Name = "incomingPictureBox";
			this.incomingPictureBox.Size = new System.Drawing.Size(320, 240);
			this.incomingPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.incomingPictureBox.TabIndex = 0;
			this.incomingPictureBox.TabStop = false;
			// 
			// doorButton
			// 
			this.doorButton.Enabled = false;
			this.doorButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ButtonShadow;
			this.doorButton.Image = global::MEdiaSpaceMelreren.Properties.Resources.door_small;
			this.doorButton.Location = new System.Drawing.Point(50, 12);
			this.doorButton.Name = "doorButton";
			this.doorButton.Size = new System.Drawing.Size(32, 32);
			this.doorButton.TabIndex = 2;
			this.doorButton.UseVisualStyleBackColor = true;
			this.doorButton.Click += new System.EventHandler(this.doorButton_Click);
			// 
			// toolsButton
			// 
			this.toolsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.toolsButton.Enabled = false;
			this.toolsButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ButtonShadow;
			this.toolsButton.Image = global::MEdiaSpaceMelreren.Properties.Resources.wrench_small;
			this.toolsButton.Location = new System.Drawing.Point(300, 296);
			this.toolsButton.Name = "toolsButton";
			this.toolsButton.Size = new System.Drawing.Size(32, 32);
			this.toolsButton.TabIndex = 4;
			this.toolsButton.UseVisualStyleBackColor = true;
			this.toolsButton.Click += new System.EventHandler(this.toolsButton_Click);
			// 
			// chatOutputBox
			// 
			this.chatOutputBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.chatOutputBox.Location = new System.Drawing.Point(12, 296);
			this.chatOutputBox.Multiline = true;
			this.chatOutputBox.Name = "chatOutputBox";
			this.chatOutputBox.ReadOnly = true;
			this.chatOutputBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.chatOutputBox.Size = new System.Drawing.Size(234, 32);
			this.chatOutputBox.TabIndex = 6;
			this.chatOutputBox.TabStop = false;
			// 
			// outgoingPictureBox
			// 
			this.outgoingPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.outgoingPictureBox.BackColor = System.Drawing.Color.Black;
			this.outgoingPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.outgoingPictureBox.Location = new System.Drawing.Point(242, 60);
			this.outgoingPictureBox.Name = "outgoingPictureBox";
			this.outgoingPictureBox.Size = new System.Drawing.Size(80, 60);
			this.outgoingPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.outgoingPictureBox.TabIndex = 7;
			this.outgoingPictureBox.TabStop = false;
			// 
			// phoneButton
			// 
			this.phoneButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.phoneButton.Enabled = false;
			this.phoneButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ButtonShadow;
			this.phoneButton.Image = global::MEdiaSpaceMelreren.Properties.Resources.greenphone_small;
			this.phoneButton.Location = new System.Drawing.Point(262, 296);
			this.phoneButton.Name = "phoneButton";
			this.phoneButton.Size = new System.Drawing.Size(32, 32);
			this.phoneButton.TabIndex = 3;
			this.phoneButton.UseVisualStyleBackColor = true;
			this.phoneButton.Click += new System.EventHandler(this.phoneButton_Click);
			// 
			// connectButton
			// 
			this.connectButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ButtonShadow;
			this.connectButton.Image = global::MEdiaSpaceMelreren.Properties.Resources.connect_small;
			this.connectButton.Location = new System.Drawing.Point(12, 12);
			this.connectButton.Name = "connectButton";
			this.connectButton.Size = new System.Drawing.Size(32, 32);
			this.connectButton.TabIndex = 1;
			this.connectButton.UseVisualStyleBackColor = true;
			this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
			// 
			// MediumForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.LightSteelBlue;
			this.ClientSize = new System.Drawing.Size(344, 340);
			this.Controls.Add(this.connectButton);
			this.Controls.Add(this.phoneButton);
			this.Controls.Add(this.outgoingPictureBox);
			this.Controls.Add(this.chatOutputBox);
			this.Controls.Add(this.toolsButton);
			this.Controls.Add(this.doorButton);
			this.Controls.Add(this.incomingPictureBox);
			this.MinimumSize = new System.Drawing.Size(352, 369);
			this.Name = "MediumForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "MEdia Space (Melreren)";
			this.Load += new System.EventHandler(this.MediumForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.incomingPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.outgoingPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        #endregion
    }
}
