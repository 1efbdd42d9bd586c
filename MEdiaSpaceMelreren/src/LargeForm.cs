using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MEdiaSpaceMelreren.Properties;
using MEdiaSpaceCore;

namespace MEdiaSpaceMelreren {
    /// <summary>
    /// The largest window, with 64-pixel buttons, a chat input line and a document button.
    /// Minimizing switches to the medium form. No maximize handler is attached, and closing it
    /// shuts the controller down.
    /// </summary>
    internal sealed class LargeForm : CustomForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Picture box for displaying the incoming video broadcast.
        /// </summary>
        private System.Windows.Forms.PictureBox incomingPictureBox;

        /// <summary>
        /// Picture box for displaying the outgoing video broadcast.
        /// </summary>
        private System.Windows.Forms.PictureBox outgoingPictureBox;

        /// <summary>
        /// Button for opening the door.
        /// </summary>
        private System.Windows.Forms.Button doorButton;

        /// <summary>
        /// Button for launching a remote drawing.
        /// </summary>
        private System.Windows.Forms.Button documentButton;

        /// <summary>
        /// Button for opening the tools menu.
        /// </summary>
        private System.Windows.Forms.Button toolsButton;

        /// <summary>
        /// Text box for displaying chat messages.
        /// </summary>
        private System.Windows.Forms.TextBox chatOutputBox;

        /// <summary>
        /// Text box for inputting chat messages.
        /// </summary>
        private System.Windows.Forms.TextBox chatInputBox;

        /// <summary>
        /// Button for connecting/disconnecting to the space client.
        /// </summary>
        private System.Windows.Forms.Button connectButton;

        /// <summary>
        /// Button for making/disconnecting a call.
        /// </summary>
        private System.Windows.Forms.Button phoneButton;

        public LargeForm() {
            // Unlike MediumForm, this constructor does not call FormController.Initialize.
            InitializeComponent();
        }

        private void LargeForm_Load(object sender, EventArgs e) {
            // Attached in Load, so events raised before the form has loaded reach no handler.
            this.FormMinimized += new CustomForm.FormMinimizedEventHandler(LargeForm_FormMinimized);
            this.FormClosed += new FormClosedEventHandler(LargeForm_FormClosed);
        }

        private bool LargeForm_FormMinimized(object sender, EventArgs e) {
            FormController.SwitchToMedium();
            return false;
        }

        private void LargeForm_FormClosed(object sender, EventArgs e) {
            FormController.Shutdown();
        }

        private void connectButton_Click(object sender, EventArgs e) {
            FormController.OnConnectClicked();
        }

        private void doorButton_Click(object sender, EventArgs e) {
            FormController.OnDoorClicked();
        }

        private void chatInputBox_KeyUp(object sender, KeyEventArgs e) {
            // Return sends whatever the box holds, an empty string included, and then clears it.
            // KeyUp fires once per release, so holding Return sends once rather than once per key
            // repeat.
            if (e.KeyCode == Keys.Return) {
                FormController.OnMessageEntered(chatInputBox.Text);
                chatInputBox.Text = "";
            }
        }

        private void documentButton_Click(object sender, EventArgs e) {
            FormController.OnDocumentClicked();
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
            // Same rule as MediumForm: connected shows the disconnect image. The images here are
            // the full-size ones, not the _small set.
            if (connected) {
                connectButton.Image = Resources.disconnect;
            } else {
                connectButton.Image = Resources.connect;
            }
        }

        /// <summary>
        /// Handles a method call to enable or disable the button.
        /// </summary>
        /// <param name="enabled">true to enable it, false to disable it</param>
        public void setDoorEnabled(bool enabled) {
            // This method starts with a lowercase s, unlike MediumForm's SetDoorEnabled, so
            // callers must use each form's own spelling.
            EnableControl(doorButton, enabled);
        }

        /// <summary>
        /// Handles a method call to set the big app button's enabled status.
        /// </summary>
        /// <param name="enabled">indicates whether the button should be enabled</param>
        public void SetUIEnabled(bool enabled) {
            // The document and tools buttons always share one enabled state.
            EnableControl(documentButton, enabled);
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
                phoneButton.Image = Resources.redphone;
            } else {
                phoneButton.Image = Resources.greenphone;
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
            // A null image skips the flip but is still passed on to the picture box.
            if (image != null) {
                // RotateFlip mirrors the caller's Image in place. A frame object passed twice
                // would be flipped back, so each call needs a new Image.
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
            // The whole log is rebuilt on every message and is only emptied by ClearChatSpool. For
            // sender "A" and message "hi", this appends "A: hi" and a line break.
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
			this.outgoingPictureBox = new System.Windows.Forms.PictureBox();
			this.doorButton = new System.Windows.Forms.Button();
			this.documentButton = new System.Windows.Forms.Button();
			this.toolsButton = new System.Windows.Forms.Button();
			this.chatOutputBox = new System.Windows.Forms.TextBox();
			this.chatInputBox = new System.Windows.Forms.TextBox();
			this.connectButton = new System.Windows.Forms.Button();
			this.phoneButton = new System.Windows.Forms.Button();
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
			this.incomingPictureBox.Location = new System.Drawing.Point(12, 92);
			this.incomingPictureBox.Name = "incomingPictureBox";
			this.incomingPictureBox.Size = new System.Drawing.Size(800, 600);
			this.incomingPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.incomingPictureBox.TabIndex = 0;
			this.incomingPictureBox.TabStop = false;
			// 
			// outgoingPictureBox
			// 
			this.outgoingPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.outgoingPictureBox.BackColor = System.Drawing.Color.Black;
			this.outgoingPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.outgoingPictureBox.Location = new System.Drawing.Point(557, 107);
			this.outgoingPictureBox.Name = "outgoingPictureBox";
			this.outgoingPictureBox.Size = new System.Drawing.Size(240, 180);
			this.outgoingPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.outgoingPictureBox.TabIndex = 1;
			this.outgoingPictureBox.TabStop = false;
			// 
			// doorButton
			// 
			this.doorButton.Enabled = false;
			this.doorButton.Image = global::MEdiaSpaceMelreren.Properties.Resources.door;
			this.doorButton.Location = new System.Drawing.Point(82, 12);
			this.doorButton.Name = "doorButton";
			this.doorButton.Size = new System.Drawing.Size(64, 64);
			this.doorButton.TabIndex = 2;
			this.doorButton.UseVisualStyleBackColor = true;
			this.doorButton.Click += new System.EventHandler(this.doorButton_Click);
			// 
			// documentButton
			// 
			this.documentButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.documentButton.Enabled = false;
			this.documentButton.Image = global::MEdiaSpaceMelreren.Properties.Resources.document;
			this.documentButton.Location = new System.Drawing.Point(678, 708);
			this.documentButton.Name = "documentButton";
			this.documentButton.Size = new System.Drawing.Size(64, 64);
			this.documentButton.TabIndex = 4;
			this.documentButton.UseVisualStyleBackColor = true;
			this.documentButton.Click += new System.EventHandler(this.documentButton_Click);
			// 
			// toolsButton
			// 
			this.toolsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.toolsButton.Enabled = false;
			this.toolsButton.Image = global::MEdiaSpaceMelreren.Properties.Resources.wrench;
			this.toolsButton.Location = new System.Drawing.Point(748, 778);
			this.toolsButton.Name = "toolsButton";
			this.toolsButton.Size = new System.Drawing.Size(64, 64);
			this.toolsButton.TabIndex = 6;
			this.toolsButton.UseVisualStyleBackColor = true;
			this.toolsButton.Click += new System.EventHandler(this.toolsButton_Click);
			// 
			// chatOutputBox
			// 
			this.chatOutputBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.chatOutputBox.Location = new System.Drawing.Point(12, 708);
			this.chatOutputBox.Multiline = true;
			this.chatOutputBox.Name = "chatOutputBox";
			this.chatOutputBox.ReadOnly = true;
			this.chatOutputBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.chatOutputBox.Size = new System.Drawing.Size(650, 108);
			this.chatOutputBox.TabIndex = 7;
			this.chatOutputBox.TabStop = false;
			// 
			// chatInputBox
			// 
			this.chatInputBox.AcceptsReturn = true;
			this.chatInputBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.chatInputBox.Location = new System.Drawing.Point(12, 822);
			this.chatInputBox.Name = "chatInputBox";
			this.chatInputBox.Size = new System.Drawing.Size(650, 20);
			this.chatInputBox.TabIndex = 3;
			this.chatInputBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.chatInputBox_KeyUp);
			// 
			// connectButton
			// 
			this.connectButton.Image = global::MEdiaSpaceMelreren.Properties.Resources.connect;
			this.connectButton.Location = new System.Drawing.Point(12, 12);
			this.connectButton.Name = "connectButton";
			this.connectButton.Size = new System.Drawing.Size(64, 64);
			this.connectButton.TabIndex = 1;
			this.connectButton.UseVisualStyleBackColor = true;
			this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
			// 
			// phoneButton
			// 
			this.phoneButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.phoneButton.Enabled = false;
			this.phoneButton.Image = global::MEdiaSpaceMelreren.Properties.Resources.greenphone;
			this.phoneButton.Location = new System.Drawing.Point(748, 708);
			this.phoneButton.Name = "phoneButton";
			this.phoneButton.Size = new System.Drawing.Size(64, 64);
			this.phoneButton.TabIndex = 5;
			this.phoneButton.UseVisualStyleBackColor = true;
			this.phoneButton.Click += new System.EventHandler(this.phoneButton_Click);
			// 
			// LargeForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.LightSteelBlue;
			this.ClientSize = new System.Drawing.Size(824, 854);
			this.Controls.Add(this.phoneButton);
			this.Controls.Add(this.connectButton);
			this.Controls.Add(this.chatInputBox);
			this.Controls.Add(this.chatOutputBox);
			this.Controls.Add(this.toolsButton);
			this.Controls.Add(this.documentButton);
			this.Controls.Add(this.doorButton);
			this.Controls.Add(this.outgoingPictureBox);
			this.Controls.Add(this.incomingPictureBox);
			this.MinimumSize = new System.Drawing.Size(832, 883);
			this.Name = "LargeForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "MEdia Space (Melreren)";
			this.Load += new System.EventHandler(this.LargeForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.incomingPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.outgoingPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
        #endregion
    }
}
