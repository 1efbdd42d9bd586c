namespace MEdiaSpaceObremex
{
    partial class CombinedForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.statusLabel = new System.Windows.Forms.Label();
            this.chatOutputBox = new System.Windows.Forms.TextBox();
            this.chatInputBox = new System.Windows.Forms.TextBox();
            this.outgoingPictureBox = new System.Windows.Forms.PictureBox();
            this.toolsButton = new System.Windows.Forms.Button();
            this.documentButton = new System.Windows.Forms.Button();
            this.incomingPictureBox = new System.Windows.Forms.PictureBox();
            this.phoneButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.outgoingPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.incomingPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // statusLabel
            // 
            this.statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusLabel.Font = new System.Drawing.Font("Gill Sans MT", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.statusLabel.Location = new System.Drawing.Point(12, 9);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(960, 45);
            this.statusLabel.TabIndex = 0;
            this.statusLabel.Text = "(not connected)";
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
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
            this.chatOutputBox.Size = new System.Drawing.Size(553, 99);
            this.chatOutputBox.TabIndex = 3;
            // 
            // chatInputBox
            // 
            this.chatInputBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chatInputBox.Location = new System.Drawing.Point(12, 900);
            this.chatInputBox.Name = "chatInputBox";
            this.chatInputBox.Size = new System.Drawing.Size(553, 20);
            this.chatInputBox.TabIndex = 5;
            this.chatInputBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.chatInputBox_KeyUp);
            // 
            // outgoingPictureBox
            // 
            this.outgoingPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.outgoingPictureBox.BackColor = System.Drawing.Color.Black;
            this.outgoingPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.outgoingPictureBox.Location = new System.Drawing.Point(712, 77);
            this.outgoingPictureBox.Name = "outgoingPictureBox";
            this.outgoingPictureBox.Size = new System.Drawing.Size(240, 180);
            this.outgoingPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.outgoingPictureBox.TabIndex = 8;
            this.outgoingPictureBox.TabStop = false;
            this.outgoingPictureBox.Click += new System.EventHandler(this.outgoingPictureBox_Click);
            // 
            // toolsButton
            // 
            this.toolsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.toolsButton.BackColor = System.Drawing.SystemColors.Control;
            this.toolsButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ButtonShadow;
            this.toolsButton.Image = global::MEdiaSpaceObremex.Properties.Resources.wrench_large;
            this.toolsButton.Location = new System.Drawing.Point(847, 795);
            this.toolsButton.Name = "toolsButton";
            this.toolsButton.Size = new System.Drawing.Size(125, 125);
            this.toolsButton.TabIndex = 2;
            this.toolsButton.UseVisualStyleBackColor = false;
            // 
            // documentButton
            // 
            this.documentButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.documentButton.BackColor = System.Drawing.SystemColors.Control;
            this.documentButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ButtonShadow;
            this.documentButton.Image = global::MEdiaSpaceObremex.Properties.Resources.document_large;
            this.documentButton.Location = new System.Drawing.Point(581, 795);
            this.documentButton.Name = "documentButton";
            this.documentButton.Size = new System.Drawing.Size(125, 125);
            this.documentButton.TabIndex = 4;
            this.documentButton.UseVisualStyleBackColor = false;
            // 
            // incomingPictureBox
            // 
            this.incomingPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.incomingPictureBox.BackColor = System.Drawing.Color.Black;
            this.incomingPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.incomingPictureBox.Location = new System.Drawing.Point(12, 57);
            this.incomingPictureBox.Name = "incomingPictureBox";
            this.incomingPictureBox.Size = new System.Drawing.Size(960, 720);
            this.incomingPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.incomingPictureBox.TabIndex = 0;
            this.incomingPictureBox.TabStop = false;
            // 
            // phoneButton
            // 
            this.phoneButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.phoneButton.BackColor = System.Drawing.SystemColors.Control;
            this.phoneButton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ButtonShadow;
            this.phoneButton.Image = global::MEdiaSpaceObremex.Properties.Resources.greenphone_large;
            this.phoneButton.Location = new System.Drawing.Point(716, 795);
            this.phoneButton.Name = "phoneButton";
            this.phoneButton.Size = new System.Drawing.Size(125, 125);
            this.phoneButton.TabIndex = 9;
            this.phoneButton.UseVisualStyleBackColor = false;
            this.phoneButton.Click += new System.EventHandler(this.phoneButton_Click);
            // 
            // CombinedForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSteelBlue;
            this.ClientSize = new System.Drawing.Size(984, 932);
            this.Controls.Add(this.phoneButton);
            this.Controls.Add(this.outgoingPictureBox);
            this.Controls.Add(this.chatInputBox);
            this.Controls.Add(this.toolsButton);
            this.Controls.Add(this.chatOutputBox);
            this.Controls.Add(this.documentButton);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.incomingPictureBox);
            this.MinimumSize = new System.Drawing.Size(992, 961);
            this.Name = "CombinedForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "MEdia Space (Obremex)";
            this.Load += new System.EventHandler(this.CombinedForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CombinedForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.outgoingPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.incomingPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox incomingPictureBox;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Button documentButton;
        private System.Windows.Forms.TextBox chatOutputBox;
        private System.Windows.Forms.Button toolsButton;
        private System.Windows.Forms.TextBox chatInputBox;
        private System.Windows.Forms.PictureBox outgoingPictureBox;
        private System.Windows.Forms.Button phoneButton;
    }
}
