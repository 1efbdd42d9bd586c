using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MEdiaSpaceCore;

namespace MEdiaSpaceMelreren {
    /// <summary>
    /// The smallest window, showing only the incoming video. Maximizing switches back to the
    /// medium form, and closing it shuts the controller down.
    /// </summary>
    internal sealed class SmallForm : CustomForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Picture box for displaying the incoming video broadcast.
        /// </summary>
        private System.Windows.Forms.PictureBox incomingPictureBox;

        public SmallForm() {
            InitializeComponent();
        }

        private void SmallForm_Load(object sender, EventArgs e) {
            this.FormMaximized += new CustomForm.FormMaximizedEventHandler(SmallForm_FormMaximized);
            this.FormClosed += new FormClosedEventHandler(SmallForm_FormClosed);
        }

        private bool SmallForm_FormMaximized(object sender, EventArgs e) {
            FormController.SwitchToMedium();
            return false;
        }

        private void SmallForm_FormClosed(object sender, EventArgs e) {
            FormController.Shutdown();
        }

        /// <summary>
        /// Handles a call to show the connection state; the small form has no connect button.
        /// </summary>
        /// <param name="connected">true when connected</param>
        public void SetConnected(bool connected) {
        }

        /// <summary>
        /// Handles a method call to show the call status; the small form has no phone button.
        /// </summary>
        /// <param name="talking">true while a call runs</param>
        public void SetCallStatus(bool talking) {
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
			((System.ComponentModel.ISupportInitialize)(this.incomingPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// incomingPictureBox
			// 
			this.incomingPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.incomingPictureBox.BackColor = System.Drawing.Color.Black;
			this.incomingPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.incomingPictureBox.Location = new System.Drawing.Point(12, 12);
			this.incomingPictureBox.Name = "incomingPictureBox";
			this.incomingPictureBox.Size = new System.Drawing.Size(160, 120);
			this.incomingPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.incomingPictureBox.TabIndex = 0;
			this.incomingPictureBox.TabStop = false;
			// 
			// SmallForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.LightSteelBlue;
			this.ClientSize = new System.Drawing.Size(184, 144);
			this.Controls.Add(this.incomingPictureBox);
			this.Name = "SmallForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "MEdia Space (Melreren)";
			this.Load += new System.EventHandler(this.SmallForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.incomingPictureBox)).EndInit();
			this.ResumeLayout(false);
		}
        #endregion
    }
}
