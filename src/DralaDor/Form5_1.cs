/*
 * A read-only dialog that lays out labelled text boxes for the fields of a timestamp response:
 * policy and hash OIDs, hash name, message in Base64 and hex, serial number, time and issuer. The
 * form never writes those text boxes, so their public fields must be filled from outside. On Load
 * it sets a fixed title and replaces the label texts by language. Escape or the single button
 * closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DralaDor
{
	public class Form5_1 : System.Windows.Forms.Form
	{
		#region Public UI Items
		public System.Windows.Forms.GroupBox grpTSAresp;
		/// <summary>
		/// Read-only boxes for values set by other code; the multiline ones scroll vertically for
		/// long values.
		/// </summary>
		public System.Windows.Forms.TextBox txtIssuer;
		public System.Windows.Forms.TextBox txtTimeStamp;
		public System.Windows.Forms.TextBox txtSerNum;
		public System.Windows.Forms.TextBox txtMsgHex;
		public System.Windows.Forms.TextBox txtMsgBase64;
		public System.Windows.Forms.TextBox txtHashAlgName;
		public System.Windows.Forms.TextBox txtHashOID;
		public System.Windows.Forms.TextBox txtPolicyID;
		public System.Windows.Forms.Label lblIssuer;
		public System.Windows.Forms.Label lblTimeStamp;
		public System.Windows.Forms.Label lblSerNum;
		public System.Windows.Forms.Label lblMsgHex;
		public System.Windows.Forms.Label lblMsgBase64;
		public System.Windows.Forms.Label lblHashAlgName;
		public System.Windows.Forms.Label lblHashOID;
		public System.Windows.Forms.Label lblPolicyID;
		#endregion

		#region private UI Items
		private System.Windows.Forms.Button btnCancel;
		#endregion

		#region private variables
		private System.ComponentModel.Container components = null;
		#endregion

		/// <summary>
		/// The designer label texts set here are all replaced during Load by FormLangSet.
		/// </summary>
		public Form5_1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the components container is freed here; child controls are disposed by the base
			// Form.
			if( disposing )
			{
				if (components != null) 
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form5_1));
			grpTSAresp = new System.Windows.Forms.GroupBox();
			txtIssuer = new System.Windows.Forms.TextBox();
			txtTimeStamp = new System.Windows.Forms.TextBox();
			txtSerNum = new System.Windows.Forms.TextBox();
			txtMsgHex = new System.Windows.Forms.TextBox();
			txtMsgBase64 = new System.Windows.Forms.TextBox();
			txtHashAlgName = new System.Windows.Forms.TextBox();
			txtHashOID = new System.Windows.Forms.TextBox();
			txtPolicyID = new System.Windows.Forms.TextBox();
			lblIssuer = new System.Windows.Forms.Label();
			lblTimeStamp = new System.Windows.Forms.Label();
			lblSerNum = new System.Windows.Forms.Label();
			lblMsgHex = new System.Windows.Forms.Label();
			lblMsgBase64 = new System.Windows.Forms.Label();
			lblHashAlgName = new System.Windows.Forms.Label();
			lblHashOID = new System.Windows.Forms.Label();
			lblPolicyID = new System.Windows.Forms.Label();
			btnCancel = new System.Windows.Forms.Button();
			grpTSAresp.SuspendLayout();
			this.SuspendLayout();
				// 
				// grpTSAresp
				// 
				grpTSAresp.CausesValidation = false;
				grpTSAresp.Controls.Add(txtIssuer);
				grpTSAresp.Controls.Add(txtTimeStamp);
				grpTSAresp.Controls.Add(txtSerNum);
				grpTSAresp.Controls.Add(txtMsgHex);
				grpTSAresp.Controls.Add(txtMsgBase64);
				grpTSAresp.Controls.Add(txtHashAlgName);
				grpTSAresp.Controls.Add(txtHashOID);
				grpTSAresp.Controls.Add(txtPolicyID);
				grpTSAresp.Controls.Add(lblIssuer);
				grpTSAresp.Controls.Add(lblTimeStamp);
				grpTSAresp.Controls.Add(lblSerNum);
				grpTSAresp.Controls.Add(lblMsgHex);
				grpTSAresp.Controls.Add(lblMsgBase64);
				grpTSAresp.Controls.Add(lblHashAlgName);
				grpTSAresp.Controls.Add(lblHashOID);
				grpTSAresp.Controls.Add(lblPolicyID);
				grpTSAresp.Location = new System.Drawing.Point(8, 1);
			grpTSAresp.Name = "grpTSAresp";
			grpTSAresp.Size = new System.Drawing.Size(608, 287);
			grpTSAresp.TabIndex = 5;
			grpTSAresp.TabStop = false;
				// 
				// txtIssuer
				// 
				txtIssuer.BackColor = System.Drawing.SystemColors.Window;
				txtIssuer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				txtIssuer.CausesValidation = false;
				txtIssuer.Location = new System.Drawing.Point(152, 234);
				txtIssuer.MaxLength = 0;
				txtIssuer.Multiline = true;
				txtIssuer.Name = "txtIssuer";
				txtIssuer.ReadOnly = true;
				txtIssuer.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
				txtIssuer.Size = new System.Drawing.Size(448, 43);
			txtIssuer.TabIndex = 19;
				// 
				// txtTimeStamp
				// 
				txtTimeStamp.BackColor = System.Drawing.SystemColors.Window;
				txtTimeStamp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				txtTimeStamp.CausesValidation = false;
				txtTimeStamp.Location = new System.Drawing.Point(152, 208);
				txtTimeStamp.MaxLength = 0;
				txtTimeStamp.Name = "txtTimeStamp";
				txtTimeStamp.ReadOnly = true;
				txtTimeStamp.Size = new System.Drawing.Size(448, 20);
			txtTimeStamp.TabIndex = 16;
				// 
				// txtSerNum
				// 
				txtSerNum.BackColor = System.Drawing.SystemColors.Window;
				txtSerNum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				txtSerNum.CausesValidation = false;
				txtSerNum.Location = new System.Drawing.Point(152, 184);
				txtSerNum.MaxLength = 0;
				txtSerNum.Name = "txtSerNum";
				txtSerNum.ReadOnly = true;
				txtSerNum.Size = new System.Drawing.Size(448, 20);
			txtSerNum.TabIndex = 15;
				// 
				// txtMsgHex
				// 
				txtMsgHex.BackColor = System.Drawing.SystemColors.Window;
				txtMsgHex.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				txtMsgHex.CausesValidation = false;
				txtMsgHex.Location = new System.Drawing.Point(152, 136);
				txtMsgHex.MaxLength = 0;
				txtMsgHex.Multiline = true;
				txtMsgHex.Name = "txtMsgHex";
				txtMsgHex.ReadOnly = true;
				txtMsgHex.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
				txtMsgHex.Size = new System.Drawing.Size(448, 43);
			txtMsgHex.TabIndex = 14;
				// 
				// txtMsgBase64
				// 
				txtMsgBase64.BackColor = System.Drawing.SystemColors.Window;
				txtMsgBase64.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				txtMsgBase64.CausesValidation = false;
				txtMsgBase64.Location = new System.Drawing.Point(152, 88);
				txtMsgBase64.MaxLength = 0;
				txtMsgBase64.Multiline = true;
				txtMsgBase64.Name = "txtMsgBase64";
				txtMsgBase64.ReadOnly = true;
				txtMsgBase64.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
				txtMsgBase64.Size = new System.Drawing.Size(448, 43);
			txtMsgBase64.TabIndex = 13;
				// 
				// txtHashAlgName
				// 
				txtHashAlgName.BackColor = System.Drawing.SystemColors.Window;
				txtHashAlgName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				txtHashAlgName.CausesValidation = false;
				txtHashAlgName.Location = new System.Drawing.Point(152, 64);
				txtHashAlgName.MaxLength = 0;
				txtHashAlgName.Name = "txtHashAlgName";
				txtHashAlgName.ReadOnly = true;
				txtHashAlgName.Size = new System.Drawing.Size(448, 20);
			txtHashAlgName.TabIndex = 12;
				// 
				// txtHashOID
				// 
				txtHashOID.BackColor = System.Drawing.SystemColors.Window;
				txtHashOID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				txtHashOID.CausesValidation = false;
				txtHashOID.Location = new System.Drawing.Point(152, 40);
				txtHashOID.MaxLength = 0;
				txtHashOID.Name = "txtHashOID";
				txtHashOID.ReadOnly = true;
				txtHashOID.Size = new System.Drawing.Size(448, 20);
			txtHashOID.TabIndex = 11;
				// 
				// txtPolicyID
				// 
				txtPolicyID.BackColor = System.Drawing.SystemColors.Window;
				txtPolicyID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				txtPolicyID.CausesValidation = false;
				txtPolicyID.Location = new System.Drawing.Point(152, 16);
				txtPolicyID.MaxLength = 0;
				txtPolicyID.Name = "txtPolicyID";
				txtPolicyID.ReadOnly = true;
				txtPolicyID.Size = new System.Drawing.Size(448, 20);
			txtPolicyID.TabIndex = 10;
				// 
				// lblIssuer
				// 
				lblIssuer.CausesValidation = false;
				lblIssuer.Location = new System.Drawing.Point(8, 234);
				lblIssuer.Name = "lblIssuer";
				lblIssuer.Size = new System.Drawing.Size(144, 16);
			lblIssuer.TabIndex = 9;
			lblIssuer.Text = "TS Certificate Issuer:";
			lblIssuer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// lblTimeStamp
				// 
				lblTimeStamp.CausesValidation = false;
				lblTimeStamp.Location = new System.Drawing.Point(8, 208);
				lblTimeStamp.Name = "lblTimeStamp";
				lblTimeStamp.Size = new System.Drawing.Size(144, 16);
			lblTimeStamp.TabIndex = 6;
			lblTimeStamp.Text = "Time stamp:";
			lblTimeStamp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// lblSerNum
				// 
				lblSerNum.CausesValidation = false;
				lblSerNum.Location = new System.Drawing.Point(8, 184);
				lblSerNum.Name = "lblSerNum";
				lblSerNum.Size = new System.Drawing.Size(144, 16);
			lblSerNum.TabIndex = 5;
			lblSerNum.Text = "Serial number:";
			lblSerNum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// lblMsgHex
				// 
				lblMsgHex.CausesValidation = false;
				lblMsgHex.Location = new System.Drawing.Point(8, 136);
				lblMsgHex.Name = "lblMsgHex";
				lblMsgHex.Size = new System.Drawing.Size(144, 16);
			lblMsgHex.TabIndex = 4;
			lblMsgHex.Text = "Message data in HEX:";
			lblMsgHex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// lblMsgBase64
				// 
				lblMsgBase64.CausesValidation = false;
				lblMsgBase64.Location = new System.Drawing.Point(8, 88);
				lblMsgBase64.Name = "lblMsgBase64";
				lblMsgBase64.Size = new System.Drawing.Size(144, 16);
			lblMsgBase64.TabIndex = 3;
			lblMsgBase64.Text = "Message data in Base64:";
			lblMsgBase64.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// lblHashAlgName
				// 
				lblHashAlgName.CausesValidation = false;
				lblHashAlgName.Location = new System.Drawing.Point(8, 64);
				lblHashAlgName.Name = "lblHashAlgName";
				lblHashAlgName.Size = new System.Drawing.Size(144, 16);
			lblHashAlgName.TabIndex = 2;
			lblHashAlgName.Text = "Hash Algorithm Name:";
			lblHashAlgName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// lblHashOID
				// 
				lblHashOID.CausesValidation = false;
				lblHashOID.Location = new System.Drawing.Point(8, 40);
				lblHashOID.Name = "lblHashOID";
				lblHashOID.Size = new System.Drawing.Size(144, 16);
			lblHashOID.TabIndex = 1;
			lblHashOID.Text = "Hash Algorithm OID:";
			lblHashOID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// lblPolicyID
				// 
				lblPolicyID.CausesValidation = false;
				lblPolicyID.Location = new System.Drawing.Point(8, 16);
				lblPolicyID.Name = "lblPolicyID";
				lblPolicyID.Size = new System.Drawing.Size(144, 16);
			lblPolicyID.TabIndex = 0;
			lblPolicyID.Text = "Policy OID:";
			lblPolicyID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// btnCancel
				// 
				btnCancel.CausesValidation = false;
				btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
				btnCancel.Location = new System.Drawing.Point(256, 294);
				btnCancel.Name = "btnCancel";
				btnCancel.Size = new System.Drawing.Size(112, 23);
			btnCancel.TabIndex = 6;
			btnCancel.Text = "Затвори";
			btnCancel.Click += new System.EventHandler(btnClose_Click);
				// 
				// Form5_1
				// 
				AutoScaleBaseSize = new System.Drawing.Size(5, 13);
				ClientSize = new System.Drawing.Size(624, 323);
				this.Controls.Add(btnCancel);
				this.Controls.Add(grpTSAresp);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
				Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			KeyPreview = true;
			MaximizeBox = false;
			MinimizeBox = false;
				this.Name = "Form5_1";
				StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
				Load += new System.EventHandler(Form5_1_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(Form5_1_KeyPress);
			grpTSAresp.ResumeLayout(false);
			grpTSAresp.PerformLayout();
			this.ResumeLayout(false);
				}
		#endregion

		#region Form Events
		private void Form5_1_Load(object sender, EventArgs e)
		{
			this.Text = "Dorrinix - Tool";
			// The language must be chosen on Load, after InitializeComponent, or the designer
			// texts would stay.
			FormLangSet();
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}
		#endregion

		#region Form Local Functions


		/// <summary>
		/// This receives Escape even while a text box has focus because KeyPreview is set to true.
		/// </summary>
		private void Form5_1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == (char) Keys.Escape) Close();
		}

		private void FormLangSet()
		{
			// LangIndex 0 gives Bulgarian and 1 gives English; both branches set the same nine
			// captions.
			switch(Vars.Sys.LangIndex)
			{
				case 0: //------------- BULGARIAN
					grpTSAresp.Text = " Проверка на TimeStamp отговор: ";
					lblPolicyID.Text = "Политика OID:";
					lblHashOID.Text = "Хеш алг. OID:";
					lblHashAlgName.Text = "Име на хеш алг.:";
					lblMsgBase64.Text = "Съобщение в Base64:";
					lblMsgHex.Text = "Съобщение в шестн. вид:";
					lblSerNum.Text = "Сериен номер:";
					lblTimeStamp.Text = "Заверено време:";
					lblIssuer.Text = "Информация за издателя:";
					btnCancel.Text = "Затвори";
					break;

				case 1: //-------------- ENGLISH
					grpTSAresp.Text = " Verification of TimeStamp response: ";
					lblPolicyID.Text = "Policy OID:";
					lblHashOID.Text = "Hash Algorithm OID:";
					lblHashAlgName.Text = "Hash Algorithm Name:";
					lblMsgBase64.Text = "Message data in Base64:";
					lblMsgHex.Text = "Message data in HEX:";
					lblSerNum.Text = "Serial Number:";
					lblTimeStamp.Text = "TimeStamp:";
					lblIssuer.Text = "Issuer details:";
					btnCancel.Text = "Close";
					break;

				default:
					// Any other index closes the form while it is still loading.
					this.Close();
					break;
			}
		}
		#endregion
	}
}
