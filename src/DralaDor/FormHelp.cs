namespace DralaDor
{
    using System;
    using System.Drawing;
    using System.Security.Cryptography;
    using System.Security.Cryptography.Pkcs;
    using System.Security.Cryptography.X509Certificates;
    using System.Windows.Forms;
    using static DralaDor.CryptoUtils;
    using static DralaDor.CryptoUtils.CertUtils;

    /// <summary>
    /// Help popup UI class.
    /// </summary>
    public class FormHelp : Form
    {
        /// <summary>
        /// Public so the caller can set the help text; the form is AutoSize and grows to fit the
        /// label.
        /// </summary>
        public Label lblHelp;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Load form (Initializes)
        /// </summary>
        public FormHelp()
        {
            // StartPosition is Manual, so the form opens at whatever Location is set before it is
            // shown.
            InitializeComponent();
        }

        /// <summary>
        /// KeyPress event handler.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">Events arguments.</param>
        private void FormHelp_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPreview routes Escape to the form first.
            if (e.KeyChar == (char)Keys.Escape)
                Close();
        } // FormHelp_KeyPress

        /// <summary>
        /// Form click event handler.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">Events arguments.</param>
        private void FormHelp_Click(object sender, EventArgs e)
        {
            // Clicking the popup or its label, pressing Escape, or losing focus all close it.
            Close();
        } // FormHelp_Click

        /// <summary>
        /// Help label click event handler.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">Events arguments.</param>
        private void lblHelp_Click(object sender, EventArgs e)
        {
            Close();
        } // lblHelp_Click

        /// <summary>
        /// Form deactivate event handler.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">Events arguments.</param>
        private void FormHelp_Deactivate(object sender, EventArgs e)
        {
            // Deactivate fires when focus moves elsewhere, so a click outside the popup closes it.
            Close();
        } // FormHelp_Deactivate

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer support method.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblHelp = new Label();
            this.SuspendLayout();
            // 
            // lblHelp
            // 
            this.lblHelp.AutoSize = true;
            this.lblHelp.Location = new Point(5, 5);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new Size(0, 13);
            this.lblHelp.TabIndex = 0;
            this.lblHelp.Click += new EventHandler(this.lblHelp_Click);
            // 
            // FormHelp
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoValidate = AutoValidate.Disable;
            this.BackColor = SystemColors.Info;
            this.BackgroundImageLayout = ImageLayout.None;
            this.ClientSize = new Size(150, 50);
            this.Controls.Add(this.lblHelp);
            this.FormBorderStyle = FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHelp";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "FormHelp";
            this.Deactivate += new EventHandler(this.FormHelp_Deactivate);
            this.Click += new EventHandler(this.FormHelp_Click);
            this.KeyPress += new KeyPressEventHandler(this.FormHelp_KeyPress);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    } // public class FormHelp : Form

} // namespace DralaDor
