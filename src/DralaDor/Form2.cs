/*
 * A WinForms dialog that signs a file with a certificate chosen from the My certificate store,
 * writing an attached .p7m or detached .p7s file next to the source. On load, LoadCertsFromStore
 * fills dt with a placeholder row (Id -1) followed by one row per certificate, and binds the combo
 * box to it, so combo index and row index match. The Sign button checks the selection and the
 * file, fetches the certificate again by its Id, checks that the store still matches dt, signs,
 * writes, and can then open Form6 after setting Vars.Sys.SignedFileToTS. The certificate link
 * writes the chosen certificate to a temp file and opens it in a separate process, which a later
 * click or closing the form kills.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data;

namespace DralaDor {
	public class Form2 : System.Windows.Forms.Form {

		private System.Windows.Forms.ComboBox cmboCertSelect;
		private System.Windows.Forms.Label lblCertSerialNumber;
		private System.Windows.Forms.Label lblCertDN;
		private System.Windows.Forms.Label lblCertValidPeriod;
		private System.Windows.Forms.Label txtCertSerialNumber;
		private System.Windows.Forms.Label txtCertDN;
		private System.Windows.Forms.Label txtCertValidPeriod;
		private System.Windows.Forms.GroupBox grpbGetCert;
		private System.Windows.Forms.Button btnSign;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.LinkLabel lnkCertView;
		private System.Windows.Forms.CheckBox chkTS;
		private System.Windows.Forms.RadioButton rdoSignAttached;
		private System.Windows.Forms.GroupBox grpSignatureType;
		private System.Windows.Forms.RadioButton rdoSignDetached;
		private System.Windows.Forms.Label lblCertSelect;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Handle to the process that shows the certificate temp file; it is kept so the next link
		/// click or Form2_Closing can kill it and delete the file.
		/// </summary>
		private System.Diagnostics.Process certViewProc = null;

		/// <summary>
		/// Raw bytes of the certificate last opened through the link; filled by
		/// GetSelvaliaCertFromStore and cleared on close.
		/// </summary>
		private byte[] certBytes = null;

		/// <summary>
		/// Backing table for the combo box, built in LoadCertsFromStore; row 0 is the empty
		/// placeholder. It is also passed by ref to CertStoreIsChanged for the store check.
		/// </summary>
		private DataTable dt = new DataTable();

		public Form2() {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

#region Windows Form Designer generated code
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form2));
			this.cmboCertSelect = new System.Windows.Forms.ComboBox();
			this.grpbGetCert = new System.Windows.Forms.GroupBox();
			this.chkTS = new System.Windows.Forms.CheckBox();
			this.lnkCertView = new System.Windows.Forms.LinkLabel();
			this.txtCertValidPeriod = new System.Windows.Forms.Label();
			this.txtCertDN = new System.Windows.Forms.Label();
			this.txtCertSerialNumber = new System.Windows.Forms.Label();
			this.lblCertValidPeriod = new System.Windows.Forms.Label();
			this.lblCertDN = new System.Windows.Forms.Label();
			this.lblCertSerialNumber = new System.Windows.Forms.Label();
			this.lblCertSelect = new System.Windows.Forms.Label();
			this.btnSign = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.rdoSignAttached = new System.Windows.Forms.RadioButton();
			this.rdoSignDetached = new System.Windows.Forms.RadioButton();
			this.grpSignatureType = new System.Windows.Forms.GroupBox();
			this.grpbGetCert.SuspendLayout();
			this.grpSignatureType.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmboCertSelect
			// 
			this.cmboCertSelect.CausesValidation = false;
			this.cmboCertSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmboCertSelect.Location = new System.Drawing.Point(165, 38);
			this.cmboCertSelect.Name = "cmboCertSelect";
			this.cmboCertSelect.Size = new System.Drawing.Size(347, 21);
			this.cmboCertSelect.TabIndex = 7;
			this.cmboCertSelect.SelectedIndexChanged += new System.EventHandler(this.cmboCertSelect_SelectedIndexChanged);
			// 
			// grpbGetCert
			// 
			this.grpbGetCert.CausesValidation = false;
			this.grpbGetCert.Controls.Add(this.chkTS);
			this.grpbGetCert.Controls.Add(this.lnkCertView);
			this.grpbGetCert.Controls.Add(this.txtCertValidPeriod);
			this.grpbGetCert.Controls.Add(this.txtCertDN);
			this.grpbGetCert.Controls.Add(this.txtCertSerialNumber);
			this.grpbGetCert.Controls.Add(this.lblCertValidPeriod);
			this.grpbGetCert.Controls.Add(this.lblCertDN);
			this.grpbGetCert.Controls.Add(this.lblCertSerialNumber);
			this.grpbGetCert.Controls.Add(this.lblCertSelect);
			this.grpbGetCert.Controls.Add(this.cmboCertSelect);
			this.grpbGetCert.Location = new System.Drawing.Point(8, 54);
			this.grpbGetCert.Name = "grpbGetCert";
			this.grpbGetCert.Size = new System.Drawing.Size(518, 360);
			this.grpbGetCert.TabIndex = 4;
			this.grpbGetCert.TabStop = false;
			this.grpbGetCert.Text = "Подписване:";
			// 
			// chkTS
			// 
			this.chkTS.Location = new System.Drawing.Point(165, 16);
			this.chkTS.Name = "chkTS";
			this.chkTS.Size = new System.Drawing.Size(307, 16);
			this.chkTS.TabIndex = 5;
			this.chkTS.Text = "Подпиши и завери с Timestamp";
			// 
			// lnkCertView
			// 
			this.lnkCertView.CausesValidation = false;
			this.lnkCertView.Location = new System.Drawing.Point(8, 335);
			this.lnkCertView.Name = "lnkCertView";
			this.lnkCertView.Size = new System.Drawing.Size(128, 16);
			this.lnkCertView.TabIndex = 14;
			this.lnkCertView.TabStop = true;
			this.lnkCertView.Text = "Виж Удостоверението";
			this.lnkCertView.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lnkCertView.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCertView_LinkClicked);
			// 
			// txtCertValidPeriod
			// 
			this.txtCertValidPeriod.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.txtCertValidPeriod.CausesValidation = false;
			this.txtCertValidPeriod.Location = new System.Drawing.Point(165, 63);
			this.txtCertValidPeriod.Name = "txtCertValidPeriod";
			this.txtCertValidPeriod.Size = new System.Drawing.Size(347, 20);
			this.txtCertValidPeriod.TabIndex = 9;
			this.txtCertValidPeriod.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtCertDN
			// 
			this.txtCertDN.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.txtCertDN.CausesValidation = false;
			this.txtCertDN.Location = new System.Drawing.Point(165, 111);
			this.txtCertDN.Name = "txtCertDN";
			this.txtCertDN.Size = new System.Drawing.Size(347, 240);
			this.txtCertDN.TabIndex = 13;
			// 
			// txtCertSerialNumber
			// 
			this.txtCertSerialNumber.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.txtCertSerialNumber.CausesValidation = false;
			this.txtCertSerialNumber.Location = new System.Drawing.Point(165, 87);
			this.txtCertSerialNumber.Name = "txtCertSerialNumber";
			this.txtCertSerialNumber.Size = new System.Drawing.Size(347, 20);
			this.txtCertSerialNumber.TabIndex = 11;
			this.txtCertSerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblCertValidPeriod
			// 
			this.lblCertValidPeriod.CausesValidation = false;
			this.lblCertValidPeriod.Location = new System.Drawing.Point(8, 63);
			this.lblCertValidPeriod.Name = "lblCertValidPeriod";
			this.lblCertValidPeriod.Size = new System.Drawing.Size(151, 16);
			this.lblCertValidPeriod.TabIndex = 8;
			this.lblCertValidPeriod.Text = "Период на валидност:";
			// 
			// lblCertDN
			// 
			this.lblCertDN.CausesValidation = false;
			this.lblCertDN.Location = new System.Drawing.Point(8, 111);
			this.lblCertDN.Name = "lblCertDN";
			this.lblCertDN.Size = new System.Drawing.Size(151, 16);
			this.lblCertDN.TabIndex = 12;
			this.lblCertDN.Text = "Публича част:";
			// 
			// lblCertSerialNumber
			// 
			this.lblCertSerialNumber.CausesValidation = false;
			this.lblCertSerialNumber.Location = new System.Drawing.Point(8, 87);
			this.lblCertSerialNumber.Name = "lblCertSerialNumber";
			this.lblCertSerialNumber.Size = new System.Drawing.Size(151, 16);
			this.lblCertSerialNumber.TabIndex = 10;
			this.lblCertSerialNumber.Text = "Сериен номер:";
			// 
			// lblCertSelect
			// 
			this.lblCertSelect.CausesValidation = false;
			this.lblCertSelect.Location = new System.Drawing.Point(8, 38);
			this.lblCertSelect.Name = "lblCertSelect";
			this.lblCertSelect.Size = new System.Drawing.Size(151, 21);
			this.lblCertSelect.TabIndex = 6;
			this.lblCertSelect.Text = "Изберете удостоверение:";
			this.lblCertSelect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnSign
			// 
			this.btnSign.CausesValidation = false;
			this.btnSign.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSign.Location = new System.Drawing.Point(8, 420);
			this.btnSign.Name = "btnSign";
			this.btnSign.Size = new System.Drawing.Size(110, 23);
			this.btnSign.TabIndex = 15;
			this.btnSign.Text = "Подпиши";
			this.btnSign.Click += new System.EventHandler(this.btnSign_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.CausesValidation = false;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(416, 420);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(110, 23);
			this.btnCancel.TabIndex = 16;
			this.btnCancel.Text = "Затвори";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// rdoSignAttached
			// 
			this.rdoSignAttached.AutoSize = true;
			this.rdoSignAttached.CausesValidation = false;
			this.rdoSignAttached.Location = new System.Drawing.Point(165, 17);
			this.rdoSignAttached.Name = "rdoSignAttached";
			this.rdoSignAttached.Size = new System.Drawing.Size(133, 17);
			this.rdoSignAttached.TabIndex = 2;
			this.rdoSignAttached.TabStop = true;
			this.rdoSignAttached.Text = "Вграден подпис *p7m";
			this.rdoSignAttached.UseVisualStyleBackColor = true;
			// 
			// rdoSignDetached
			// 
			this.rdoSignDetached.AutoSize = true;
			this.rdoSignDetached.CausesValidation = false;
			this.rdoSignDetached.Location = new System.Drawing.Point(347, 17);
			this.rdoSignDetached.Name = "rdoSignDetached";
			this.rdoSignDetached.Size = new System.Drawing.Size(145, 17);
			this.rdoSignDetached.TabIndex = 3;
			this.rdoSignDetached.TabStop = true;
			this.rdoSignDetached.Text = "Отделен от подпис *p7s";
			this.rdoSignDetached.UseVisualStyleBackColor = true;
			// 
			// grpSignatureType
			// 
			this.grpSignatureType.Controls.Add(this.rdoSignDetached);
			this.grpSignatureType.Controls.Add(this.rdoSignAttached);
			this.grpSignatureType.Location = new System.Drawing.Point(8, 1);
			this.grpSignatureType.Name = "grpSignatureType";
			this.grpSignatureType.Size = new System.Drawing.Size(518, 47);
			this.grpSignatureType.TabIndex = 0;
			this.grpSignatureType.TabStop = false;
			this.grpSignatureType.Text = "Начин на подписване:";
			// 
			// Form2
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(533, 451);
			this.Controls.Add(this.grpSignatureType);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSign);
			this.Controls.Add(this.grpbGetCert);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Name = "Form2";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form2_Closing);
			this.Load += new System.EventHandler(this.Form2_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Form2_KeyPress);
			this.grpbGetCert.ResumeLayout(false);
			this.grpSignatureType.ResumeLayout(false);
			this.grpSignatureType.PerformLayout();
			this.ResumeLayout(false);
		}
#endregion

		/// <summary>
		/// FormLangSet runs first, and its default branch closes the form for an unknown LangIndex.
		/// A failed or empty store read also closes the dialog before any default is set.
		/// </summary>
		private void Form2_Load(object sender, System.EventArgs e) {
			this.Text = "Dorrinix - Tool";
			FormLangSet();
			//Check certificate's store for new/valid certificates
			if(!LoadCertsFromStore()) {
				Close();
			} else {
				rdoSignAttached.Checked = true;
				// Index 0 is the placeholder row with Id -1, so Sign refuses to run until the user
				// picks a real certificate.
				if (cmboCertSelect.Items.Count > 0) cmboCertSelect.SelectedIndex = 0;
				if (Vars.Sys.FileFromCmdLine != null) this.Text = Utils.GetFileNameFromPath(Vars.Sys.FileFromCmdLine) + ", Dorrinix - Tool";
			}
		}

		private void Form2_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			// KeyPreview is set so the form gets Escape before any child control does.
			if (e.KeyChar == (char)Keys.Escape) Close();
		}

		/// <summary>
		/// Kill is wrapped in try because the viewer may already have exited. The temp file is only
		/// deleted when a viewer process was started.
		/// </summary>
		private void Form2_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			if (dt != null) dt.Dispose();
			dt = null;
			certBytes = null;
			//close certificate preview app
			if(certViewProc != null) {
				try {
					certViewProc.Kill();
				} catch {}
				certViewProc.Dispose();
				certViewProc = null;
				//delete cert view temp file
				try {System.IO.File.Delete(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);} catch {}
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e) {
			Close();
		}

		/// <summary>
		/// Runs the whole signing flow and returns early at each failed check; most failures after
		/// the file is read close the whole dialog.
		/// </summary>
		private void btnSign_Click(object sender, System.EventArgs e) {
			//no selected certtificate?
			if(cmboCertSelect.SelectedIndex < 0) return;
			//Is selected certificates
			if(((int)cmboCertSelect.SelectedValue) == -1) {
				// Like every message below, only LangIndex 0 and 1 show text; any other value
				// shows nothing and just follows the same path.
				switch (Vars.Sys.LangIndex) {
					case 0:
						System.Windows.Forms.MessageBox.Show("Не сте избрали удостоверение.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
						break;
					case 1:
						System.Windows.Forms.MessageBox.Show("No selected certificate", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
						break;
				}
				return;
			}
			string fileUserName;
			string fileUserPath;
			string fileUserName_dest;
			long fileUserLenght;
			byte[] fileBytes;
			//select file to signing
			if(Vars.Sys.FileFromCmdLine == null) {
				System.Windows.Forms.FileDialog openFile = new System.Windows.Forms.OpenFileDialog();
				openFile.FileName = "";
				switch(Vars.Sys.LangIndex) {
					case 0:
						openFile.Title = "Dorrinix - Tool, Файл за подписване...";
						break;
					case 1:
						openFile.Title = "Dorrinix - Tool, File for signing...";
						break;
				}
				openFile.Filter = "All Files (*.*)|*.*";
				openFile.CheckFileExists = true;
				//ShowDialog
				openFile.ShowDialog();
				if(openFile.FileName == "") return;
				fileUserName = Utils.GetFileNameFromPath(openFile.FileName);
				fileUserPath = Utils.GetPathNoFileName(openFile.FileName);
				openFile.Dispose();
				openFile = null;
			} else {
				fileUserName = Utils.GetFileNameFromPath(Vars.Sys.FileFromCmdLine);
				fileUserPath = Utils.GetPathNoFileName(Vars.Sys.FileFromCmdLine);
				// In command-line mode the Sign button is disabled after the first use.
				btnSign.Enabled = false;
			}
			this.Text = fileUserName + ", Dorrinix - Tool";
			//make destination file name with extension
			if(rdoSignDetached.Checked) {
				fileUserName_dest = fileUserPath + fileUserName + ".p7s";
			} else {
				fileUserName_dest = fileUserPath + fileUserName + ".p7m";
			}
			//some dest file(selected path to file by fileUserPath+fileUserName) exist?
			if(FileHelper.FileExist(fileUserName_dest)) {
				System.Windows.Forms.DialogResult messageRetVal = System.Windows.Forms.DialogResult.None;
				switch (Vars.Sys.LangIndex) {
					case 0:
						messageRetVal = System.Windows.Forms.MessageBox.Show("Файлът \"%file%\" вече съществува,\nискате ли да презапишете съдържанието на предишния файл?".Replace("%file%", fileUserName_dest), "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
						break;
					case 1:
						messageRetVal = System.Windows.Forms.MessageBox.Show("File \"%file%\" already exist. Do you want to replace it?".Replace("%file%", fileUserName_dest), "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
						break;
				}
				// Only an explicit No stops here; with an unknown LangIndex the result stays None
				// and the existing file is overwritten.
				if(messageRetVal == System.Windows.Forms.DialogResult.No) {
					fileUserName = null;
					fileUserPath = null;
					return;
				}
			}
			//GetFileLenght
			fileUserLenght = 0;
			// The length is checked before reading, so oversized files are never loaded; a length
			// of 0 is rejected as an empty file.
			FileHelper.GetFileLenght(fileUserPath + fileUserName, ref fileUserLenght);
			if(fileUserLenght > Vars.Sys.MaxBytesFileLenght) {
				switch (Vars.Sys.LangIndex) {
					case 0:
						System.Windows.Forms.MessageBox.Show("Подписването е прекратено, причина: Файлът е прекалено голям.\nМаксималната големина на файл за подписване е 91MB.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
						break;
					case 1:
						System.Windows.Forms.MessageBox.Show("File for sing is to large. Max file lenght is 91MB.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
						break;
				}
				return;
			}
			if(fileUserLenght < 1)	{
				switch (Vars.Sys.LangIndex) {
					case 0:
						System.Windows.Forms.MessageBox.Show("Грешка: Файлът избран от Вас е празен.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
						break;
					case 1:
						System.Windows.Forms.MessageBox.Show("Error, file is empty.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
						break;
				}
				return;
			}
			//FileRead and signing
			fileBytes = null;
			// When the read fails, this method returns with no message of its own.
			if(!FileHelper.FileRead(fileUserPath + fileUserName, ref fileBytes)) {
				fileBytes = null;
				fileUserPath = null;
				fileUserName = null;
				return;
			}
			//get user certificate from store
			X509Certificate2 selectePriKeyCertificate = new X509Certificate2();
			// The certificate is fetched again by its Id rather than taken from dt, so the
			// signature uses the store's current object.
			if (!CryptoUtils.CertUtils.GetSelvaliaCertFromStore((int)cmboCertSelect.SelectedValue, ref selectePriKeyCertificate, CryptoUtils.CertUtils.CertificateStoreSelector.My)) selectePriKeyCertificate = null;
			if (selectePriKeyCertificate == null) return;
			//check if selected cert is exist in certificates store, if not - abort signing
			if(CryptoUtils.CertUtils.CertStoreIsChanged(ref selectePriKeyCertificate, cmboCertSelect.SelectedIndex, ref dt)) {
				selectePriKeyCertificate.Reset();
				selectePriKeyCertificate = null;
				Close();
				return;
			}
			//Sign data
			if(!CryptoUtils.SignatureUtils.Sign(selectePriKeyCertificate, ref fileBytes, rdoSignDetached.Checked)) {
				selectePriKeyCertificate = null;
				fileBytes = null;
				Close();
				return;
			}
			selectePriKeyCertificate.Reset();
			selectePriKeyCertificate = null;
			//Write file to destination
			if(FileHelper.FileWrite(fileUserName_dest, ref fileBytes)) {
				fileBytes = null;
				System.GC.Collect();
				switch (Vars.Sys.LangIndex) {
					case 0:
						System.Windows.Forms.MessageBox.Show("Файлът е подписан: " + fileUserName_dest, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
						break;
					case 1:
						System.Windows.Forms.MessageBox.Show("File is signed: " + fileUserName_dest, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
						break;
				}
			} else {
				//not written - nothing to timestamp
				Close();
				return;
			}
			fileBytes = null;
			//send signature file for TS
			if(!chkTS.Checked) {
				Close();
				return;
			}
			// The output path is passed through the shared Vars.Sys.SignedFileToTS, so it must be
			// set before Form6 is shown modally.
			Vars.Sys.SignedFileToTS = fileUserName_dest;
			Form6 frmProgress = new Form6();
			frmProgress.StartPosition = FormStartPosition.CenterParent;
			frmProgress.ShowDialog();
			frmProgress.Dispose();
			frmProgress = null;
			Close();
		}

		/// <summary>
		/// Fills the three detail labels from the dt row with the same index as the combo
		/// selection.
		/// </summary>
		private void cmboCertSelect_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (cmboCertSelect.SelectedIndex < 0) return;
			// This relies on combo index and dt row index being the same, which holds because the
			// combo box is bound straight to dt.
			txtCertSerialNumber.Text = dt.Rows[cmboCertSelect.SelectedIndex].ItemArray[(int)Utils.DataTableColumn.SerialNumber].ToString();
			txtCertDN.Text = dt.Rows[cmboCertSelect.SelectedIndex].ItemArray[(int)Utils.DataTableColumn.Subject].ToString();
			txtCertValidPeriod.Text = dt.Rows[cmboCertSelect.SelectedIndex].ItemArray[(int)Utils.DataTableColumn.ValidFromTo].ToString();
		}

		/// <summary>
		/// Any earlier viewer is removed first, so only one temp certificate file and process exist
		/// at a time.
		/// </summary>
		private void lnkCertView_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			//close and delete certificate wiew from last click
			if(certViewProc != null) {
				FileHelper.FileDelete(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);
				try {
					if(!certViewProc.HasExited) certViewProc.Kill();
				} catch {
				} finally {
					certViewProc.Dispose();
					certViewProc = null;
				}
			}
			// The certificate is looked up by the Id of the selected row, the same key that
			// btnSign_Click uses.
			if (!CryptoUtils.CertUtils.GetSelvaliaCertFromStore((int)cmboCertSelect.SelectedValue, ref certBytes, CryptoUtils.CertUtils.CertificateStoreSelector.My)) certBytes = null;
			if (certBytes == null) return;
			X509Certificate2 x509lastClickCert = new X509Certificate2(certBytes);
			//check if selected cert is exist in certificates store, if not - abort
			if(CryptoUtils.CertUtils.CertStoreIsChanged(ref x509lastClickCert, cmboCertSelect.SelectedIndex, ref dt)) {
				x509lastClickCert.Reset();
				x509lastClickCert = null;
				Close();
				return;
			}
			x509lastClickCert.Reset();
			x509lastClickCert = null;
			//try write certificate to temp file
			try {
				// A false result from FileWrite returns with no message; only exceptions from the
				// write or the process start reach the catch block.
				if(!FileHelper.FileWrite(Vars.Sys.TempPath + Vars.Sys.CertViewTempName, ref certBytes)) return;
				//load cert to windows associated app
				certViewProc = Process.Start(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);
			} catch(Exception ex) {
				switch (Vars.Sys.LangIndex) {
					case 0:
						System.Windows.Forms.MessageBox.Show("Грешка при опит да бъде записан файл, причина:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
						break;
					case 1:
						System.Windows.Forms.MessageBox.Show("Write file error:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
						break;
				}
			}
		}

		/// <summary>
		/// Returns false when the store read fails (that method shows its own message) or finds no
		/// certificates; otherwise it builds dt and binds the combo box.
		/// </summary>
		private bool LoadCertsFromStore() {
			bool retVal = true;
			//load certs
			CryptoUtils.CertUtils.CertStoreHelper CSH = new CryptoUtils.CertUtils.CertStoreHelper();
			if(!CSH.ReadCertStore(CryptoUtils.CertUtils.CertFilter.AllCertificates, CryptoUtils.CertUtils.CertificateStoreSelector.My)) {
				//error msg is in read method
				retVal = false;
			}else if(CSH.CertsCount == 0) {
				retVal = false;
				//Няма налично удостоверение
				switch (Vars.Sys.LangIndex) {
					case 0:
						System.Windows.Forms.MessageBox.Show("Няма намерени удостоверения издадени от Dorrinix", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
						break;
					case 1:
						System.Windows.Forms.MessageBox.Show("Not foundet Dorrinix certificates.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
						break;
				}
			}else {
				Utils.GetCertTable(ref dt);
				System.Data.DataRow dr = null;
				string certSubject = null;
				//add empty record
				dr = dt.NewRow();
				dr[(int)Utils.DataTableColumn.Id] = -1; 
				dr[(int)Utils.DataTableColumn.DisplayName] = ""; 
				dr[(int)Utils.DataTableColumn.SerialNumber] = "";
				dr[(int)Utils.DataTableColumn.Subject] = "";
				dr[(int)Utils.DataTableColumn.ValidFromTo] = "";
				dr[(int)Utils.DataTableColumn.Issuer] = "";
				dt.Rows.Add(dr);
				// Id stores the position i in the helper's list, and that value is what
				// SelectedValue later passes to GetSelvaliaCertFromStore.
				for (int i = 0; i < CSH.CertsCount; i++) {
					certSubject = CSH.GetCertificate(i).Subject;
					dr = dt.NewRow();
					dr[(int)Utils.DataTableColumn.Id] = i;
					// DisplayName is the CN part of the subject cut at the next comma. The Subject
					// column puts one attribute on each line, so "CN=Test, O=Org" shows as two
					// lines in txtCertDN.
					dr[(int)Utils.DataTableColumn.DisplayName] = Utils.GetValueFromString("CN=", ref certSubject, ",");
					dr[(int)Utils.DataTableColumn.SerialNumber] = CSH.GetCertificate(i).SerialNumber;
					dr[(int)Utils.DataTableColumn.Subject] = certSubject.Replace(", ", "\r\n");
					// Both dates are converted to UTC and tagged "(GMT)", so the shown period does
					// not depend on the local time zone.
					dr[(int)Utils.DataTableColumn.ValidFromTo] = CSH.GetCertificate(i).NotBefore.ToUniversalTime().ToString() + " (GMT) / " + CSH.GetCertificate(i).NotAfter.ToUniversalTime().ToString() + " (GMT)";
					dr[(int)Utils.DataTableColumn.Issuer] = CSH.GetCertificate(i).Issuer;
					dt.Rows.Add(dr);
					dr = null;
				}
				CSH.Dispose();
				CSH = null;
				// Items is cleared before DataSource is set, because a bound combo box cannot hold
				// its own item list.
				cmboCertSelect.Items.Clear();
				cmboCertSelect.DataSource = dt;
				cmboCertSelect.DisplayMember = dt.Columns[(int)Utils.DataTableColumn.DisplayName].ColumnName;
				cmboCertSelect.ValueMember = dt.Columns[(int)Utils.DataTableColumn.Id].ColumnName;
				// Selects the placeholder row, which raises SelectedIndexChanged and fills the
				// labels with empty text.
				cmboCertSelect.SelectedIndex = 0;
			}
			return retVal;
		}

		/// <summary>
		/// Sets every visible caption for LangIndex 0 or 1; any other value closes the form.
		/// </summary>
		private void FormLangSet () {
			switch (Vars.Sys.LangIndex) {
				case 0:
					//Bgr
					this.grpSignatureType.Text = "Начин на подписване:";
					rdoSignAttached.Text = "Вграден подпис *p7m";
					rdoSignDetached.Text = "Отделен от подпис *p7s";
					this.grpbGetCert.Text = " Подписване: ";
					lblCertSelect.Text = "Изберете удостоверение:";
					lblCertValidPeriod.Text = "Период на валидност:";
					lblCertSerialNumber.Text = "Сериен номер:";
					lblCertDN.Text = "Публична част:";
					lnkCertView.Text = "Виж Удостоверението:";
					btnSign.Text = "Подпиши";
					btnCancel.Text = "Затвори";
					chkTS.Text = "Подпиши и завери с Timestamp";
					break;
				case 1:
					//En
					this.grpSignatureType.Text = "Sinature type:";
					rdoSignAttached.Text = "Attached signature *p7m";
					rdoSignDetached.Text = "Detached signature *p7s";
					this.grpbGetCert.Text = " Signing: ";
					lblCertSelect.Text = "Choose certificate:";
					lblCertValidPeriod.Text = "Period validity:";
					lblCertSerialNumber.Text = "Serial Number:";
					lblCertDN.Text = "Subject name:";
					lnkCertView.Text = "Certificate:";
					btnSign.Text = "Sign";
					btnCancel.Text = "Close";
					chkTS.Text = "Sign with TimeStamp";
					break;
				default:
					Close();
					break;
			}
		}
	}
}
