/*
 * Shows an About box: Load appends Vars.Sys.ProgVersion to the designer's version text, a link
 * starts a browser process, and Esc closes the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace DralaDor
{
	/// <summary>
	/// Summary description for Form7.
	/// </summary>
	public class Form7 : Form
	{ // About
		private GroupBox	grpText;
		private Label		lblVersion;
		private LinkLabel	lnklblPageVisit;

		private PictureBox	pctBox;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		public Form7()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form7));
			this.pctBox = new System.Windows.Forms.PictureBox();
			this.grpText = new System.Windows.Forms.GroupBox();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lnklblPageVisit = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.pctBox)).BeginInit();
			this.grpText.SuspendLayout();
			this.SuspendLayout();
			//
			// pctBox
			//
			this.pctBox.BorderStyle = BorderStyle.Fixed3D;
			this.pctBox.Image = ((System.Drawing.Image)(resources.GetObject("pctBox.Image")));
			this.pctBox.Location = new System.Drawing.Point(8, 8);
			this.pctBox.Name = "pctBox";
			this.pctBox.Size = new System.Drawing.Size(111, 56);
			this.pctBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pctBox.TabIndex = 3;
			this.pctBox.TabStop = false;
			//
			// grpText
			//
			this.grpText.Controls.Add(this.lblVersion);
			this.grpText.Controls.Add(this.lnklblPageVisit);
			this.grpText.Location = new System.Drawing.Point(125, 3);
			this.grpText.Name = "grpText";
			this.grpText.Size = new System.Drawing.Size(182, 61);
			this.grpText.TabIndex = 2;
			this.grpText.TabStop = false;
			//
			// lblVersion
			//
			this.lblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.lblVersion.Location = new System.Drawing.Point(6, 16);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(171, 16);
			this.lblVersion.TabIndex = 2;
			this.lblVersion.Text = "Dorrinix - Tool, ver.: ";
			this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// lnklblPageVisit
			//
			this.lnklblPageVisit.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.lnklblPageVisit.Location = new System.Drawing.Point(6, 32);
			this.lnklblPageVisit.Name = "lnklblPageVisit";
			this.lnklblPageVisit.Size = new System.Drawing.Size(171, 16);
			this.lnklblPageVisit.TabIndex = 3;
			this.lnklblPageVisit.TabStop = true;
			this.lnklblPageVisit.Text = "https://www.dorrinix.example/";
			this.lnklblPageVisit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lnklblPageVisit.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnklblPageVisit_LinkClicked);
			//
			// Form7
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(314, 71);
			this.Controls.Add(this.pctBox);
			this.Controls.Add(this.grpText);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form7";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.Form7_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Form7_KeyPress);
			((System.ComponentModel.ISupportInitialize)(this.pctBox)).EndInit();
			this.grpText.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		private void Form7_Load(object sender, System.EventArgs e) {
			this.Text = "Dorrinix - Tool";
			// The version is appended to the designer text, so it appears once for each new
			// instance.
			lblVersion.Text += Vars.Sys.ProgVersion;
		}	// end Form7_Load



		private void Form7_KeyPress(object sender, KeyPressEventArgs e)
		{
			// KeyPreview delivers Esc to the form first.
			if (e.KeyChar == (char)Keys.Escape) {
				this.Close();
			}
		}


		private void lnklblPageVisit_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try {
				System.Diagnostics.Process p = new System.Diagnostics.Process();
				// The browser is started by its executable name, and any failure to start it is
				// swallowed by the empty catch, so the click does nothing visible.
				p.StartInfo.FileName = "iexplore.exe";
				p.StartInfo.Arguments = "https://dorrinix.example/";
				p.Start();
				p.Dispose();
				p = null;
			}
			catch {/* ignore error, do nothing */}
		}
	}
}
