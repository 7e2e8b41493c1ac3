/*
 * Lets the user pick a file, or takes one handed over through Vars.Sys, and obtains a time-stamp
 * for it from the server in Vars.Sys.TsaServer. Generation hashes the whole file with SHA-1,
 * builds a BouncyCastle time-stamp request and saves it beside the file with ".tsq" appended. It
 * then POSTs the request and checks the reply's content type, its match to the request and its
 * token. Only a reply that passes every check is saved with ".tsr" appended. On load the captions
 * are set first, then the fields are cleared, and only then is a handed-over file stamped at once.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Net; // for web connection

using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.Math;

namespace DralaDor
{
	/// <summary>
	/// Summary description for Form6.
	/// </summary>
	public class Form6 : Form
	{ // TimeStamp
		private GroupBox	grpTsaRequest;
		private Button		btnCancel;
		private Button		btnGenerate;
		private Label		lblFile;
		private Label		lblTsaReqFile;
		private Label		lblTsaResp;
		/// <summary>
		/// The txt* controls are read-only Labels; the text of txtFile is the full path that
		/// generation reads, and an empty text means no file is chosen.
		/// </summary>
		private Label		txtFile;
		private Label		txtTsaReqFile;
		private Label		txtTsaResp;
		private Button		btnGetFile;
		private LinkLabel	lnkTsHelp;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private Container components = null;

		public Form6()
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form6));
			this.grpTsaRequest = new System.Windows.Forms.GroupBox();
			this.lnkTsHelp = new System.Windows.Forms.LinkLabel();
			this.lblTsaResp = new System.Windows.Forms.Label();
			this.lblTsaReqFile = new System.Windows.Forms.Label();
			this.lblFile = new System.Windows.Forms.Label();
			this.txtTsaResp = new System.Windows.Forms.Label();
			this.txtTsaReqFile = new System.Windows.Forms.Label();
			this.txtFile = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnGenerate = new System.Windows.Forms.Button();
			this.btnGetFile = new System.Windows.Forms.Button();
			this.grpTsaRequest.SuspendLayout();
			this.SuspendLayout();
			//
			// grpTsaRequest
			//
			this.grpTsaRequest.Controls.Add(this.lnkTsHelp);
			this.grpTsaRequest.Controls.Add(this.lblTsaResp);
			this.grpTsaRequest.Controls.Add(this.lblTsaReqFile);
			this.grpTsaRequest.Controls.Add(this.lblFile);
			this.grpTsaRequest.Controls.Add(this.txtTsaResp);
			this.grpTsaRequest.Controls.Add(this.txtTsaReqFile);
			this.grpTsaRequest.Controls.Add(this.txtFile);
			this.grpTsaRequest.Location = new System.Drawing.Point(8, 0);
			this.grpTsaRequest.Name = "grpTsaRequest";
			this.grpTsaRequest.Size = new System.Drawing.Size(608, 160);
			this.grpTsaRequest.TabIndex = 0;
			this.grpTsaRequest.TabStop = false;
			//
			// lnkTsHelp
			//
			this.lnkTsHelp.AutoSize = true;
			this.lnkTsHelp.Location = new System.Drawing.Point(8, 139);
			this.lnkTsHelp.Name = "lnkTsHelp";
			this.lnkTsHelp.Size = new System.Drawing.Size(144, 13);
			this.lnkTsHelp.TabIndex = 14;
			this.lnkTsHelp.TabStop = true;
			this.lnkTsHelp.Text = "Информация за TimeStamp";
			this.lnkTsHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkTsHelp_LinkClicked);
			//
			// lblTsaResp
			//
			this.lblTsaResp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblTsaResp.Location = new System.Drawing.Point(8, 112);
			this.lblTsaResp.Name = "lblTsaResp";
			this.lblTsaResp.Size = new System.Drawing.Size(168, 16);
			this.lblTsaResp.TabIndex = 3;
			this.lblTsaResp.Text = "Име на TimeStamp отговора:";
			//
			// lblTsaReqFile
			//
			this.lblTsaReqFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblTsaReqFile.Location = new System.Drawing.Point(8, 64);
			this.lblTsaReqFile.Name = "lblTsaReqFile";
			this.lblTsaReqFile.Size = new System.Drawing.Size(168, 16);
			this.lblTsaReqFile.TabIndex = 2;
			this.lblTsaReqFile.Text = "Име на TimeStamp заявката:";
			//
			// lblFile
			//
			this.lblFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblFile.Location = new System.Drawing.Point(8, 16);
			this.lblFile.Name = "lblFile";
			this.lblFile.Size = new System.Drawing.Size(168, 16);
			this.lblFile.TabIndex = 1;
			this.lblFile.Text = "Избран файл:";
			//
			// txtTsaResp
			//
			this.txtTsaResp.BackColor = System.Drawing.SystemColors.Control;
			this.txtTsaResp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.txtTsaResp.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.txtTsaResp.Location = new System.Drawing.Point(176, 112);
			this.txtTsaResp.Name = "txtTsaResp";
			this.txtTsaResp.Size = new System.Drawing.Size(424, 40);
			this.txtTsaResp.TabIndex = 13;
			//
			// txtTsaReqFile
			//
			this.txtTsaReqFile.BackColor = System.Drawing.SystemColors.Control;
			this.txtTsaReqFile.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.txtTsaReqFile.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.txtTsaReqFile.Location = new System.Drawing.Point(176, 64);
			this.txtTsaReqFile.Name = "txtTsaReqFile";
			this.txtTsaReqFile.Size = new System.Drawing.Size(424, 40);
			this.txtTsaReqFile.TabIndex = 12;
			//
			// txtFile
			//
			this.txtFile.BackColor = System.Drawing.SystemColors.Control;
			this.txtFile.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.txtFile.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.txtFile.Location = new System.Drawing.Point(176, 16);
			this.txtFile.Name = "txtFile";
			this.txtFile.Size = new System.Drawing.Size(424, 40);
			this.txtFile.TabIndex = 11;
			//
			// btnCancel
			//
			this.btnCancel.CausesValidation = false;
			this.btnCancel.FlatStyle = FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(504, 168);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(112, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Затвори";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			//
			// btnGenerate
			//
			this.btnGenerate.CausesValidation = false;
			this.btnGenerate.FlatStyle = FlatStyle.Flat;
			this.btnGenerate.Location = new System.Drawing.Point(128, 168);
			this.btnGenerate.Name = "btnGenerate";
			this.btnGenerate.Size = new System.Drawing.Size(112, 23);
			this.btnGenerate.TabIndex = 4;
			this.btnGenerate.Text = "Timestamp";
			this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
			//
			// btnGetFile
			//
			this.btnGetFile.CausesValidation = false;
			this.btnGetFile.FlatStyle = FlatStyle.Flat;
			this.btnGetFile.Location = new System.Drawing.Point(8, 168);
			this.btnGetFile.Name = "btnGetFile";
			this.btnGetFile.Size = new System.Drawing.Size(112, 23);
			this.btnGetFile.TabIndex = 5;
			this.btnGetFile.Text = "Зареди файл";
			this.btnGetFile.Click += new System.EventHandler(this.btnGetFile_Click);
			//
			// Form6
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(624, 199);
			this.Controls.Add(this.btnGetFile);
			this.Controls.Add(this.btnGenerate);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.grpTsaRequest);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Name = "Form6";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.Form6_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Form6_KeyPress);
			this.grpTsaRequest.ResumeLayout(false);
			this.grpTsaRequest.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
		private void Form6_Load(object sender, System.EventArgs e) {
			this.Text = "Dorrinix - Tool";
			FormLangSet();	// set form language
			FormReset();	// reset form's visual elements
			// autostart if file is given in command line
			if (Vars.Sys.FileFromCmdLine != null || Vars.Sys.SignedFileToTS != null) {
				// After this call, FileFromCmdLine stays set, so the handed-over file stays the
				// only input and choosing another file is blocked.
				btnGenerate_Click(this, EventArgs.Empty);	// PerformClick does nothing while the form is hidden
				btnGetFile.Enabled = false;
			}
		}

		private void Form6_KeyPress(object sender, KeyPressEventArgs e)
		{
			// KeyPreview lets the form see Esc before the focused control does.
			if (e.KeyChar == (char)Keys.Escape) {
				this.Close();
			}
		}


		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void btnGetFile_Click(object sender, EventArgs e)
		{
			string fn;
			string fp;
			FormReset();

			using (FileDialog fd = new OpenFileDialog()) {
				fd.FileName = "";
				fd.Filter = "All Files (*.*)|*.*";
				switch (Vars.Sys.LangIndex){
					case 0://bg
						fd.Title = "Dorrinix - Tool, Файл за удостоверяване...";
						break;
					case 1://en
						fd.Title = "Dorrinix - Tool, File for TimeStamping...";
						break;
				}
				fd.ShowDialog();
				// A cancelled dialog leaves FileName empty, so the fields stay as FormReset left
				// them.
				if (fd.FileName == "") return;

				fn = Utils.GetFileNameFromPath(fd.FileName);
				fp = Utils.GetPathNoFileName(fd.FileName);
			}

			// The path is rebuilt from its directory and name parts and becomes the input path for
			// btnGenerate_Click.
			txtFile.Text = fp + fn;
			this.Text = fn + ", Dorrinix - Tool";
		}

		private void btnGenerate_Click(object sender, EventArgs e)
		{
			// In manual mode nothing happens until a file has been loaded.
			if ( (Vars.Sys.FileFromCmdLine == null) && (Vars.Sys.SignedFileToTS == null) ) {
				if (txtFile.Text == "") return;
			} else {	// Autostart and set GUI
				if (Vars.Sys.SignedFileToTS != null) {	// clicked from verify tab
					txtFile.Text = Utils.GetPathNoFileName(Vars.Sys.SignedFileToTS) + Utils.GetFileNameFromPath(Vars.Sys.SignedFileToTS);
				} else {	// clicked from console (as a result from command line)
					txtFile.Text = Utils.GetPathNoFileName(Vars.Sys.FileFromCmdLine) + Utils.GetFileNameFromPath(Vars.Sys.FileFromCmdLine);
				}
				// SignedFileToTS is used up by this one run, while FileFromCmdLine stays set and
				// the button is disabled instead.
				Vars.Sys.SignedFileToTS = null;

				btnGenerate.Enabled = false;
			}


			byte[] buf8192 = null;	// reading buffer
			byte[] sha1Arr = null;

			// If the read fails, the method returns without a message.
			if (!FileHelper.FileRead(txtFile.Text, ref buf8192)) {
				buf8192 = null;
				return;
			}

			sha1Arr = null;
			CryptoUtils.Common.HashSHA1(ref buf8192, ref sha1Arr);
			buf8192 = null;

			TimeStampRequestGenerator reqGen = new TimeStampRequestGenerator();
			reqGen.SetCertReq(true);	// the reply carries the TSA certificate, which verification needs
			// The nonce is the fixed value 100, so each request from this form carries the same
			// nonce; reqData is reused below both for the POST body and to rebuild the request for
			// Validate.
			TimeStampRequest request = reqGen.Generate(TspAlgorithms.Sha1, sha1Arr, BigInteger.ValueOf(100));
			byte[] reqData = request.GetEncoded();
			sha1Arr = null;
			reqGen = null;
			request = null;

			// The name is the full path plus ".tsq", for example C:\docs\a.pdf becomes
			// C:\docs\a.pdf.tsq.
			if (!FileHelper.FileWrite(txtFile.Text + ".tsq", ref reqData)) {	// write TS request file
				reqData = null;
				return;
			} else {
				txtTsaReqFile.Text = txtFile.Text + ".tsq";
			}

			HttpWebRequest con = (HttpWebRequest)WebRequest.Create(Vars.Sys.TsaServer);
			con.Method="POST";
			con.Headers.Add(HttpRequestHeader.Authorization, "Basic " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("TSA_USER" + ":" + "TSA_PASSWORD")));
			con.ContentType = "application/timestamp-query";
			con.ContentLength = reqData.Length;
			// This sets TLS 1.2 for the whole process, and it must happen before the request
			// stream opens.
			System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

			TimeStampResponse response = null;
			HttpWebResponse con_resp = null;
			byte[] data = null;
			bool correctContentType = true; // correct content type and content of response from server

			try {
				using ( Stream requestStream = con.GetRequestStream()) {
					requestStream.Write(reqData, 0, reqData.Length);
					// The response is fetched only after the whole body has been written.
					con_resp = (HttpWebResponse)con.GetResponse();

					// The comparison ignores case but needs an exact match, so a value carrying
					// parameters such as a charset counts as invalid.
					if (con_resp.ContentType.ToLower() != "application/timestamp-reply".ToLower()) {
						correctContentType = false;
					} else {
						using (Stream stemp = new System.IO.BufferedStream(con_resp.GetResponseStream())) {
							response = new TimeStampResponse(stemp);
							// A reply for another request throws here too; a rejected reply or one that a
							// trusted TSA did not sign is an invalid reply.
							response.Validate(new TimeStampRequest(reqData));
							// A reply with no token, such as a rejection, or a token that
							// TimeStampTokenIsValid refuses clears the flag; despite its name, the
							// flag covers every check.
							if (response.TimeStampToken == null || !CryptoUtils.Common.TimeStampTokenIsValid(response.TimeStampToken)) {
								correctContentType = false;
							} else {
								data = response.GetEncoded();
							}
						}
					}
				}
			} catch (Exception ex) {
				// After an exception, correctContentType is still true and data is still null, so
				// the method ends at the data null check with no second message; a LangIndex other
				// than 0 or 1 shows nothing.
				switch (Vars.Sys.LangIndex){
					case 0:
						MessageBox.Show("Процеса е прекратен неочаквано, причина:\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						break;
					case 1:
						MessageBox.Show("Process is terminated:\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						break;
				}
			} finally {
				// The response is closed on success, on a failed check and on an exception alike.
				if (con_resp != null) { con_resp.Close(); }
				con_resp = null;
				reqData = null;
				con = null;
			}

			if (correctContentType == false) {
				switch (Vars.Sys.LangIndex){
					case 0:
						MessageBox.Show("Невалиден TimeStamp отговор.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						break;
					case 1:
						MessageBox.Show("Invalid TimeStamp response.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						break;
				}
				return;
			}

			if (data == null) return;

			// If the ".tsr" file cannot be written, the field stays empty and no message is shown.
			if ( FileHelper.FileWrite(txtFile.Text + ".tsr", ref data) ) { // save TimeStamp response (reply)
				txtTsaResp.Text = txtFile.Text + ".tsr";
				switch (Vars.Sys.LangIndex){
					case 0:
						MessageBox.Show("Процесът завърши успешно.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Information);
						break;
					case 1:
						MessageBox.Show("Operation complete.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Information);
						break;
				}
			}

			data = null;
		}

		private void lnkTsHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			FormHelp fh = new FormHelp();
			switch (Vars.Sys.LangIndex) {
				case 0://bg
					fh.lblHelp.Text = "TimeStamp удостоверява дата и час на представяне на хеш-идентификатор " +
						"\nна подписан електронен документ. Удостоверението за време има сериен номер, " +
						"\nсертифицира точната дата и час, в който клиентският електронен документ е " + 
						"\nрегистриран в TimeStamp сървъра на Доставчика.";
					break;
				case 1://en
					fh.lblHelp.Text = "TimeStamp certifies the date and time of hash identificator of a signed " +
						"\ndocument. The time certificate has a serial number, certified precise date " +
						"\nand time when the client's electronic document is registered with the TimeStamp " +
						"\nserver of the CA.";
					break;
			}
			// The help window opens 30 pixels right of and 100 pixels below this form's top-left
			// corner.
			int gx = this.Location.X + 30;
			int gy = this.Location.Y + 100;
			fh.Location = new Point(gx, gy);
			fh.ShowDialog();
			// A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
			fh.Dispose();
			fh = null;
		}

		/// <summary>
		/// Clearing txtFile puts manual generation back into its "no file chosen" state.
		/// </summary>
		private void FormReset() {
			txtFile.Text = "";
			txtTsaReqFile.Text = "";
			txtTsaResp.Text = "";
		}

		private void FormLangSet()
		{
			switch (Vars.Sys.LangIndex) {
				case 0://bg
					grpTsaRequest.Text = " Генериране на TimeStamp: ";
					lblFile.Text = "Избран файл:";
					lblTsaReqFile.Text = "Име на TimeStamp заявката:";
					lblTsaResp.Text = "Име на TimeStamp отговора:";
					lnkTsHelp.Text = "Информация за TimeStamp";
					btnGetFile.Text = "Зареди файл";
					btnGenerate.Text = "TimeStamp";
					btnCancel.Text = "Затвори";
					break;
				case 1://en
					grpTsaRequest.Text = " TimeStamp Generate: ";
					lblFile.Text = "Selected file:";
					lblTsaReqFile.Text = "TimeStamp request file:";
					lblTsaResp.Text = "TimeStamp response file:";
					lnkTsHelp.Text = "Help info for TimeStamp";
					btnGetFile.Text = "Load file";
					btnGenerate.Text = "TimeStamp";
					btnCancel.Text = "Close";
					break;
				// An unsupported language index closes the form.
				default:
					this.Close();
					break;
			}
		}
	}
}
