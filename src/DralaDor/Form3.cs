/*
 * Lets the user pick a .p7s or .p7m file, verifies it through CryptoUtils, and shows each signer's
 * certificate details, validity, chain-build result and revocation text, one signer at a time.
 * btnCheckFile_Click reads the file into binaryBuffer and decides whether the content is detached.
 * It then verifies the signature, fills signerCert and signersCount, precomputes one revocation
 * text per signer into checkCerts, and draws position 0 through FormCertInfo. The Prev and Next
 * buttons move signersPosition and redraw. The static file fields are readable by other code
 * through the static properties, and Form3_Closing clears them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;


namespace DralaDor
{
	public class Form3 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnEncode;
		private System.Windows.Forms.Button btnCheckFile;
		private System.Windows.Forms.Label lblFileName;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblSerNum;
		private System.Windows.Forms.Label lblPeriod;
		private System.Windows.Forms.Label lblDN;
		private System.Windows.Forms.Label lblResFileName;
		private System.Windows.Forms.Label lblResSerNum;
		private System.Windows.Forms.Label lblResPeriod;
		private System.Windows.Forms.Label lblResDN;
		private System.Windows.Forms.Label lblSignature;
		private System.Windows.Forms.Label lblResSignature;
		private System.Windows.Forms.GroupBox grpCommon;
		private System.Windows.Forms.GroupBox grpCert;
		private System.Windows.Forms.Label lblCertValid;
		private System.Windows.Forms.Label lblResCertValid;
		private System.Windows.Forms.LinkLabel lnkCertView;
		private System.Windows.Forms.Label txtCheckChain;
		private System.Windows.Forms.Label lblCheckChain;
		private System.Windows.Forms.Button btnRun;
		private System.Windows.Forms.Button btnSignerNext;
		private System.Windows.Forms.Button btnSignerPrev;
		private System.Windows.Forms.Label lblResSignersCount;
		private System.Windows.Forms.Label lblSignersCount;
		private System.Windows.Forms.Button btnSign;
		/// <summary>
		/// Set through CloseForm by other code. btnSign_Click resets it to false before showing
		/// Form3_1 and closes this form if it comes back true.
		/// </summary>
		private static bool closeForm;
		/// <summary>
		/// True when the loaded signature carries no content. It is set only in btnCheckFile_Click
		/// and decides whether Save, Preview and verification use the embedded buffer or the
		/// sibling content file.
		/// </summary>
		private static bool SignatureIsDetached;
		/// <summary>
		/// Used as a plain prefix by concatenation (FilePath + FileName), so any separator has to
		/// come from Utils.GetPathNoFileName.
		/// </summary>
		private static String FilePath;
		private static String FileName;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Viewer opened on the certificate temp file, kept so a later click or closing the form
		/// can end it and remove the file.
		/// </summary>
		private Process certViewProc = null;
		/// <summary>
		/// Raw bytes of the loaded signature file. For an embedded signature they remain after
		/// verification and are what Save and Preview write out.
		/// </summary>
		private byte[] binaryBuffer = null;
		/// <summary>
		/// Scratch holder for certificate DER bytes, reused by the revocation loop, by FormCertInfo
		/// and for the viewer temp file.
		/// </summary>
		private byte[] CertView = null;
		private int signersCount = 0;
		private int signersPosition = 0;
		/// <summary>
		/// One verification text per signer, indexed like signerCert and filled once per load, so
		/// paging never repeats the CRL check.
		/// </summary>
		private string[] checkCerts = null;
		private X509Certificate2[] signerCert = null;

		public Form3()
		{
			InitializeComponent();
		}

		public static bool CloseForm
		{
			set { closeForm = value; }
		}

		public static bool SignatureDetached
		{
			get { return SignatureIsDetached; }
		}

		public static String FileSignedPath
		{
			get { return FilePath; }
			set { FilePath = value; }
		}

		public static String FileSignedName
		{
			get { return FileName; }
			set { FileName = value; }
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form3));
			this.btnEncode = new System.Windows.Forms.Button();
			this.btnCheckFile = new System.Windows.Forms.Button();
			this.grpCommon = new System.Windows.Forms.GroupBox();
			this.lblResSignature = new System.Windows.Forms.Label();
			this.lblSignature = new System.Windows.Forms.Label();
			this.lblResFileName = new System.Windows.Forms.Label();
			this.lblFileName = new System.Windows.Forms.Label();
			this.grpCert = new System.Windows.Forms.GroupBox();
			this.lblSignersCount = new System.Windows.Forms.Label();
			this.btnSignerNext = new System.Windows.Forms.Button();
			this.btnSignerPrev = new System.Windows.Forms.Button();
			this.lblResSignersCount = new System.Windows.Forms.Label();
			this.txtCheckChain = new System.Windows.Forms.Label();
			this.lblCheckChain = new System.Windows.Forms.Label();
			this.lnkCertView = new System.Windows.Forms.LinkLabel();
			this.lblResCertValid = new System.Windows.Forms.Label();
			this.lblCertValid = new System.Windows.Forms.Label();
			this.lblResDN = new System.Windows.Forms.Label();
			this.lblResPeriod = new System.Windows.Forms.Label();
			this.lblResSerNum = new System.Windows.Forms.Label();
			this.lblDN = new System.Windows.Forms.Label();
			this.lblPeriod = new System.Windows.Forms.Label();
			this.lblSerNum = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnRun = new System.Windows.Forms.Button();
			this.btnSign = new System.Windows.Forms.Button();
			this.grpCommon.SuspendLayout();
			this.grpCert.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnEncode
			// 
			this.btnEncode.CausesValidation = false;
			this.btnEncode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnEncode.Location = new System.Drawing.Point(124, 486);
			this.btnEncode.Name = "btnEncode";
			this.btnEncode.Size = new System.Drawing.Size(70, 23);
			this.btnEncode.TabIndex = 2;
			this.btnEncode.Text = "Запис";
			this.btnEncode.Click += new System.EventHandler(this.btnEncode_Click);
			// 
			// btnCheckFile
			// 
			this.btnCheckFile.CausesValidation = false;
			this.btnCheckFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCheckFile.Location = new System.Drawing.Point(8, 486);
			this.btnCheckFile.Name = "btnCheckFile";
			this.btnCheckFile.Size = new System.Drawing.Size(110, 23);
			this.btnCheckFile.TabIndex = 3;
			this.btnCheckFile.Text = "Подписан файл";
			this.btnCheckFile.Click += new System.EventHandler(this.btnCheckFile_Click);
			// 
			// grpCommon
			// 
			this.grpCommon.CausesValidation = false;
			this.grpCommon.Controls.Add(this.lblResSignature);
			this.grpCommon.Controls.Add(this.lblSignature);
			this.grpCommon.Controls.Add(this.lblResFileName);
			this.grpCommon.Controls.Add(this.lblFileName);
			this.grpCommon.Location = new System.Drawing.Point(8, 406);
			this.grpCommon.Name = "grpCommon";
			this.grpCommon.Size = new System.Drawing.Size(528, 72);
			this.grpCommon.TabIndex = 4;
			this.grpCommon.TabStop = false;
			this.grpCommon.Text = " Информация за подписания файл: ";
			// 
			// lblResSignature
			// 
			this.lblResSignature.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblResSignature.CausesValidation = false;
			this.lblResSignature.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.lblResSignature.Location = new System.Drawing.Point(177, 40);
			this.lblResSignature.Name = "lblResSignature";
			this.lblResSignature.Size = new System.Drawing.Size(344, 20);
			this.lblResSignature.TabIndex = 3;
			this.lblResSignature.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblSignature
			// 
			this.lblSignature.CausesValidation = false;
			this.lblSignature.Location = new System.Drawing.Point(8, 40);
			this.lblSignature.Name = "lblSignature";
			this.lblSignature.Size = new System.Drawing.Size(163, 20);
			this.lblSignature.TabIndex = 2;
			this.lblSignature.Text = "Проверка:";
			this.lblSignature.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblResFileName
			// 
			this.lblResFileName.BackColor = System.Drawing.SystemColors.Control;
			this.lblResFileName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblResFileName.CausesValidation = false;
			this.lblResFileName.Location = new System.Drawing.Point(177, 16);
			this.lblResFileName.Name = "lblResFileName";
			this.lblResFileName.Size = new System.Drawing.Size(344, 20);
			this.lblResFileName.TabIndex = 1;
			this.lblResFileName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblFileName
			// 
			this.lblFileName.CausesValidation = false;
			this.lblFileName.Location = new System.Drawing.Point(8, 16);
			this.lblFileName.Name = "lblFileName";
			this.lblFileName.Size = new System.Drawing.Size(163, 20);
			this.lblFileName.TabIndex = 0;
			this.lblFileName.Text = "Зареденият файл е:";
			this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// grpCert
			// 
			this.grpCert.CausesValidation = false;
			this.grpCert.Controls.Add(this.lblSignersCount);
			this.grpCert.Controls.Add(this.btnSignerNext);
			this.grpCert.Controls.Add(this.btnSignerPrev);
			this.grpCert.Controls.Add(this.lblResSignersCount);
			this.grpCert.Controls.Add(this.txtCheckChain);
			this.grpCert.Controls.Add(this.lblCheckChain);
			this.grpCert.Controls.Add(this.lnkCertView);
			this.grpCert.Controls.Add(this.lblResCertValid);
			this.grpCert.Controls.Add(this.lblCertValid);
			this.grpCert.Controls.Add(this.lblResDN);
			this.grpCert.Controls.Add(this.lblResPeriod);
			this.grpCert.Controls.Add(this.lblResSerNum);
			this.grpCert.Controls.Add(this.lblDN);
			this.grpCert.Controls.Add(this.lblPeriod);
			this.grpCert.Controls.Add(this.lblSerNum);
			this.grpCert.Location = new System.Drawing.Point(8, 0);
			this.grpCert.Name = "grpCert";
			this.grpCert.Size = new System.Drawing.Size(528, 400);
			this.grpCert.TabIndex = 5;
			this.grpCert.TabStop = false;
			this.grpCert.Text = " Информация за удостоверението:  ";
			// 
			// lblSignersCount
			// 
			this.lblSignersCount.CausesValidation = false;
			this.lblSignersCount.Location = new System.Drawing.Point(8, 367);
			this.lblSignersCount.Name = "lblSignersCount";
			this.lblSignersCount.Size = new System.Drawing.Size(163, 23);
			this.lblSignersCount.TabIndex = 32;
			this.lblSignersCount.Text = "Брой подписали:";
			this.lblSignersCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnSignerNext
			// 
			this.btnSignerNext.CausesValidation = false;
			this.btnSignerNext.Enabled = false;
			this.btnSignerNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSignerNext.Location = new System.Drawing.Point(421, 367);
			this.btnSignerNext.Name = "btnSignerNext";
			this.btnSignerNext.Size = new System.Drawing.Size(100, 23);
			this.btnSignerNext.TabIndex = 31;
			this.btnSignerNext.Text = ">";
			this.btnSignerNext.UseVisualStyleBackColor = true;
			this.btnSignerNext.Click += new System.EventHandler(this.btnSignerNext_Click);
			// 
			// btnSignerPrev
			// 
			this.btnSignerPrev.CausesValidation = false;
			this.btnSignerPrev.Enabled = false;
			this.btnSignerPrev.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSignerPrev.Location = new System.Drawing.Point(177, 367);
			this.btnSignerPrev.Name = "btnSignerPrev";
			this.btnSignerPrev.Size = new System.Drawing.Size(100, 23);
			this.btnSignerPrev.TabIndex = 30;
			this.btnSignerPrev.Text = "<";
			this.btnSignerPrev.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.btnSignerPrev.UseVisualStyleBackColor = true;
			this.btnSignerPrev.Click += new System.EventHandler(this.btnSignerPrev_Click);
			// 
			// lblResSignersCount
			// 
			this.lblResSignersCount.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblResSignersCount.CausesValidation = false;
			this.lblResSignersCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.lblResSignersCount.Location = new System.Drawing.Point(283, 367);
			this.lblResSignersCount.Name = "lblResSignersCount";
			this.lblResSignersCount.Size = new System.Drawing.Size(132, 23);
			this.lblResSignersCount.TabIndex = 29;
			this.lblResSignersCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtCheckChain
			// 
			this.txtCheckChain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.txtCheckChain.CausesValidation = false;
			this.txtCheckChain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.txtCheckChain.Location = new System.Drawing.Point(177, 41);
			this.txtCheckChain.Name = "txtCheckChain";
			this.txtCheckChain.Size = new System.Drawing.Size(344, 20);
			this.txtCheckChain.TabIndex = 28;
			this.txtCheckChain.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblCheckChain
			// 
			this.lblCheckChain.CausesValidation = false;
			this.lblCheckChain.Location = new System.Drawing.Point(8, 45);
			this.lblCheckChain.Name = "lblCheckChain";
			this.lblCheckChain.Size = new System.Drawing.Size(163, 16);
			this.lblCheckChain.TabIndex = 27;
			this.lblCheckChain.Text = "Удостоверителна верига:";
			this.lblCheckChain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lnkCertView
			// 
			this.lnkCertView.CausesValidation = false;
			this.lnkCertView.Location = new System.Drawing.Point(6, 344);
			this.lnkCertView.Name = "lnkCertView";
			this.lnkCertView.Size = new System.Drawing.Size(165, 16);
			this.lnkCertView.TabIndex = 8;
			this.lnkCertView.TabStop = true;
			this.lnkCertView.Text = "Виж Удостоверението";
			this.lnkCertView.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lnkCertView.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCertView_LinkClicked);
			// 
			// lblResCertValid
			// 
			this.lblResCertValid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblResCertValid.CausesValidation = false;
			this.lblResCertValid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this.lblResCertValid.Location = new System.Drawing.Point(177, 16);
			this.lblResCertValid.Name = "lblResCertValid";
			this.lblResCertValid.Size = new System.Drawing.Size(344, 20);
			this.lblResCertValid.TabIndex = 7;
			this.lblResCertValid.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblCertValid
			// 
			this.lblCertValid.CausesValidation = false;
			this.lblCertValid.Location = new System.Drawing.Point(8, 16);
			this.lblCertValid.Name = "lblCertValid";
			this.lblCertValid.Size = new System.Drawing.Size(163, 20);
			this.lblCertValid.TabIndex = 6;
			this.lblCertValid.Text = "Проверка на удостоверение:";
			this.lblCertValid.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblResDN
			// 
			this.lblResDN.BackColor = System.Drawing.SystemColors.Control;
			this.lblResDN.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblResDN.CausesValidation = false;
			this.lblResDN.Location = new System.Drawing.Point(177, 120);
			this.lblResDN.Name = "lblResDN";
			this.lblResDN.Size = new System.Drawing.Size(344, 240);
			this.lblResDN.TabIndex = 5;
			// 
			// lblResPeriod
			// 
			this.lblResPeriod.BackColor = System.Drawing.SystemColors.Control;
			this.lblResPeriod.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblResPeriod.CausesValidation = false;
			this.lblResPeriod.Location = new System.Drawing.Point(177, 93);
			this.lblResPeriod.Name = "lblResPeriod";
			this.lblResPeriod.Size = new System.Drawing.Size(344, 20);
			this.lblResPeriod.TabIndex = 4;
			this.lblResPeriod.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblResSerNum
			// 
			this.lblResSerNum.BackColor = System.Drawing.SystemColors.Control;
			this.lblResSerNum.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblResSerNum.CausesValidation = false;
			this.lblResSerNum.Location = new System.Drawing.Point(177, 67);
			this.lblResSerNum.Name = "lblResSerNum";
			this.lblResSerNum.Size = new System.Drawing.Size(344, 20);
			this.lblResSerNum.TabIndex = 3;
			this.lblResSerNum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblDN
			// 
			this.lblDN.CausesValidation = false;
			this.lblDN.Location = new System.Drawing.Point(8, 120);
			this.lblDN.Name = "lblDN";
			this.lblDN.Size = new System.Drawing.Size(163, 19);
			this.lblDN.TabIndex = 2;
			this.lblDN.Text = "Публична част:";
			this.lblDN.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblPeriod
			// 
			this.lblPeriod.CausesValidation = false;
			this.lblPeriod.Location = new System.Drawing.Point(8, 93);
			this.lblPeriod.Name = "lblPeriod";
			this.lblPeriod.Size = new System.Drawing.Size(163, 20);
			this.lblPeriod.TabIndex = 1;
			this.lblPeriod.Text = "Период на валидност:";
			this.lblPeriod.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSerNum
			// 
			this.lblSerNum.CausesValidation = false;
			this.lblSerNum.Location = new System.Drawing.Point(8, 67);
			this.lblSerNum.Name = "lblSerNum";
			this.lblSerNum.Size = new System.Drawing.Size(163, 20);
			this.lblSerNum.TabIndex = 0;
			this.lblSerNum.Text = "Сериен номер:";
			this.lblSerNum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnCancel
			// 
			this.btnCancel.CausesValidation = false;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(426, 486);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(110, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Затвори";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnRun
			// 
			this.btnRun.CausesValidation = false;
			this.btnRun.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnRun.Location = new System.Drawing.Point(200, 486);
			this.btnRun.Name = "btnRun";
			this.btnRun.Size = new System.Drawing.Size(70, 23);
			this.btnRun.TabIndex = 7;
			this.btnRun.Text = "Преглед";
			this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
			// 
			// btnSign
			// 
			this.btnSign.CausesValidation = false;
			this.btnSign.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSign.Location = new System.Drawing.Point(276, 486);
			this.btnSign.Name = "btnSign";
			this.btnSign.Size = new System.Drawing.Size(70, 23);
			this.btnSign.TabIndex = 8;
			this.btnSign.Text = "Подпиши";
			this.btnSign.UseVisualStyleBackColor = true;
			this.btnSign.Click += new System.EventHandler(this.btnSign_Click);
			// 
			// Form3
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(542, 517);
			this.Controls.Add(this.btnSign);
			this.Controls.Add(this.btnRun);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.grpCert);
			this.Controls.Add(this.grpCommon);
			this.Controls.Add(this.btnCheckFile);
			this.Controls.Add(this.btnEncode);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
            this.MaximizeBox = false;
			this.Name = "Form3";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form3_Closing);
			this.Load += new System.EventHandler(this.Form3_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Form3_KeyPress);
			this.grpCommon.ResumeLayout(false);
			this.grpCert.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void Form3_Load(object sender, System.EventArgs e)
		{
			this.Text = "Dorrinix - Tool";
			FormLangSet();
			btnSign.Enabled = false;
			btnEncode.Enabled = false;
			lblResFileName.Text = "";
			lblResSignature.Text = "";
			lblResSerNum.Text = "";
			lblResPeriod.Text = "";
			lblResDN.Text = "";
			// Opening the form with a file named on the command line verifies it at once instead
			// of waiting for a click.
			if (Vars.Sys.FileFromCmdLine != null)
				btnCheckFile_Click(this, EventArgs.Empty);	// PerformClick does nothing while the form is hidden
		}

		/// <summary>
		/// Clears the static file state so a later Form3 starts without the previous file, and ends
		/// any certificate viewer.
		/// </summary>
		private void Form3_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			binaryBuffer = null;
			FileName = null;
			FilePath = null;
			CertView = null;
			signerCert = null;
			checkCerts = null;
			if (certViewProc != null)
			{
				try
				{
					// Kill throws if the process has already exited; the empty catch lets Dispose
					// and the temp-file delete still run.
					certViewProc.Kill();
				}
				catch {}
				certViewProc.Dispose();
				certViewProc = null;
				try
				{
					// A failed delete is ignored so closing the form is never blocked.
					File.Delete(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);
				}
				catch {}
			}
		}

		private void Form3_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Escape)
				Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void btnSign_Click(object sender, System.EventArgs e)
		{
			closeForm = false;
			Form3_1 Form = new Form3_1();
			Form.ShowDialog();
			Form.Dispose();
			Form = null;
			if (closeForm)
			{
				Close();
			}
		}

		private void btnEncode_Click(object sender, System.EventArgs e)
		{
			// Save applies only to an embedded signature whose bytes are still held; after a
			// detached check binaryBuffer is null.
			if (SignatureIsDetached) return;
			if (binaryBuffer == null) return;
			if (binaryBuffer.Length == 0) return;
			// The suggested name is FileName with its extension removed by Utils, falling back to
			// the full name when that yields an empty string. The extension left on that name then
			// sets the filter.
			String Path = Utils.GetFileWithoutExtension(ref FileName);
			if (Path == "")
				Path = FileName;
			String Ext = Utils.GetFileExtensionFromName(ref Path);
			FileDialog FileDlg = new SaveFileDialog();
			FileDlg.FileName = Path;
			// With no extension the filter admits every file; otherwise it admits only that one,
			// e.g. ".pdf" gives "(*.pdf)|*.pdf".
			if (Ext == "")
				FileDlg.Filter = "(*.*)|*.*";
			else
				FileDlg.Filter = "(*" + Ext + ")|*" + Ext;
			// Only LangIndex 0 and 1 set a title; any other value leaves the dialog's default.
			switch (Vars.Sys.LangIndex)
			{
				case 0:
					FileDlg.Title = "Dorrinix - Tool, Подписан файл...";
					break;
				case 1:
					FileDlg.Title = "Dorrinix - Tool, Signed file...";
					break;
			}
			if (FileDlg.ShowDialog() == DialogResult.Cancel) {
				FileDlg.Dispose();
				FileDlg = null;
				return;
			}
			if (FileDlg.FileName == "") {
				FileDlg.Dispose();
				FileDlg = null;
				return;
			}
			Path = FileDlg.FileName; 
			FileDlg.Dispose();
			FileDlg = null;
			// A failed write returns before the confirmation and leaves the form open.
			if (!FileHelper.FileWrite(Path, ref binaryBuffer))
				return;
			switch (Vars.Sys.LangIndex) {
				case 0:
					MessageBox.Show("Съдържанието на подписания файл е записано: " + Path, 
						"Dorrinix - Tool",
						MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk);
					break;
				case 1:
					MessageBox.Show("Signature content is saved in: " + Path, 
						"Dorrinix - Tool",
						MessageBoxButtons.OK,
						MessageBoxIcon.Asterisk);
					break;
			}
			Path = null;
			// A successful save ends the session by closing the form.
			Close();
		}

		private void btnRun_Click(object sender, System.EventArgs e)
		{	
			// An embedded signature needs its buffer; a detached one opens the content file
			// already lying beside the signature.
			if (!SignatureIsDetached) {
				if (binaryBuffer == null)
					return;
				if (binaryBuffer.Length == 0)
					return;
			}
			// The content file name is the signature name without its PKCS extension; an empty
			// result means there is nothing to open.
			String fileName = Utils.GetFileWithoutPkcsExtension(FileName);
			if (fileName == "")
				return;
			if (!SignatureIsDetached) {
				// Embedded content is first written to the temp folder under that name, so the
				// opened copy is separate from the signature file.
				if (!FileHelper.FileWrite(Vars.Sys.TempPath + fileName, ref binaryBuffer))
					return;
			}
			try
			{
				if (!SignatureIsDetached) {
					// Process.Start may return null when no new process is started, hence the
					// null-conditional Dispose.
					Process.Start(Vars.Sys.TempPath + fileName)?.Dispose();
				} else {
					Process.Start(FilePath + fileName)?.Dispose();
				}
			}
			catch (Exception E)
			{
				switch (Vars.Sys.LangIndex)
				{
					case 0:
						MessageBox.Show("Процеса е прекратен неочаквано, причина:\n" + E.Message,
							"Dorrinix - Tool",
							MessageBoxButtons.OK,
							MessageBoxIcon.Exclamation);
						break;
					case 1:
						MessageBox.Show("Process is terminated:\n" + E.Message,
							"Dorrinix - Tool",
							MessageBoxButtons.OK,
							MessageBoxIcon.Exclamation);
						break;
				}
			}
		}
		
		/// <summary>
		/// signersPosition is not range-checked here; Next is disabled once the position reaches
		/// signersCount - 1 and Prev at 0. With 3 signers, two Next clicks reach position 2, and 2
		/// + 1 == 3 disables Next.
		/// </summary>
		private void btnSignerNext_Click(object sender, System.EventArgs e)
		{
			signersPosition++;
			btnSignerPrev.Enabled = true;
			FormCertInfo();
			if (signersPosition+1 == signersCount)
				btnSignerNext.Enabled = false;
		}

		private void btnSignerPrev_Click(object sender, System.EventArgs e)
		{
			signersPosition--;
			btnSignerNext.Enabled = true;
			FormCertInfo();
			if (signersPosition == 0)
				btnSignerPrev.Enabled = false;
		}
		
		/// <summary>
		/// Loads and verifies a signature from the open dialog or from Vars.Sys.FileFromCmdLine.
		/// All signer state is reset first, so nothing from a previous file survives a failed load.
		/// </summary>
		private void btnCheckFile_Click(object sender, System.EventArgs e)
		{
			if (Vars.Sys.FileFromCmdLine == null)
			{
				FileDialog FileDlg = new OpenFileDialog();
				FileDlg.FileName = "";
				FileDlg.Filter = "Signed or enveloped message (*.p7s;*.p7m)|*.p7s;*.p7m";
				switch (Vars.Sys.LangIndex)
				{
					case 0:
						FileDlg.Title = "Dorrinix - Tool, Подписан файл...";
						break;
					case 1:
						FileDlg.Title = "Dorrinix - Tool, Signed file...";
						break;
				}
				// The dialog result is ignored: a cancel leaves FileName as the empty string set
				// above, which ends the handler.
				FileDlg.ShowDialog();
				if (FileDlg.FileName == "") {
					FileDlg.Dispose();
					return;
				}
				FileName = Utils.GetFileNameFromPath(FileDlg.FileName);
				FilePath = Utils.GetPathNoFileName(FileDlg.FileName);
				FileDlg.Dispose();
				FileDlg = null;
			}
			else
			{
				FileName = Utils.GetFileNameFromPath(Vars.Sys.FileFromCmdLine);
				FilePath = Utils.GetPathNoFileName(Vars.Sys.FileFromCmdLine);
				// A command-line file locks the form to that file by disabling the picker.
				btnCheckFile.Enabled = false;
			}
			btnSign.Enabled = false;
			btnSignerPrev.Enabled = false;
			btnSignerNext.Enabled = false;
			checkCerts = null;
			signerCert = null;
			signersPosition = 0;
			signersCount = 0;
			CertView = null;
			txtCheckChain.Text = "";
			lblResCertValid.Text = "";
			lblResSerNum.Text = "";
			lblResPeriod.Text = "";
			lblResFileName.Text = "";
			lblResSignature.Text = "";
			lblResDN.Text = "";
			lblResSignersCount.Text = "";
            Text = FileName + ", Dorrinix - Tool";
            binaryBuffer = null;
			// On a read failure the name, path and buffer are cleared so Save and Preview have
			// nothing to act on.
			if (!FileHelper.FileRead(FilePath + FileName, ref binaryBuffer))
			{
				FileName = null;
				FilePath = null;
				binaryBuffer = null;
				return;
			}
			// The buffer is passed by reference to the Base64 check before any parsing, so the
			// detached test and verification see whatever that call leaves in it.
			CryptoUtils.SignatureUtils.CheckBase64Signature(ref binaryBuffer);
			try
			{
				// An exception here means the bytes could not be handled as a signed message; all
				// file state is cleared and the failure is shown.
				SignatureIsDetached = CryptoUtils.SignatureUtils.SignatureIsDetached(ref binaryBuffer);
			}
			catch
			{
				binaryBuffer = null;
				FileName = null;
				FilePath = null;
				signerCert = null;
				CertView = null;
				switch (Vars.Sys.LangIndex)
				{
					case 0:
						MessageBox.Show("Проверката на подписаното съдържание е неуспешна.",
							"Dorrinix - Tool",
							MessageBoxButtons.OK,
							MessageBoxIcon.Exclamation);
						break;
					case 1:
						MessageBox.Show("Verification of the signed PKCS #7 failed.",
							"Dorrinix - Tool",
							MessageBoxButtons.OK,
							MessageBoxIcon.Exclamation);
						break;
				}
				return;
			}
			if (SignatureIsDetached) {
				// The content must sit in the same folder under the signature name minus its PKCS
				// extension. If Utils strips ".p7s", "report.pdf.p7s" pairs with "report.pdf". An
				// empty or unchanged result means no content file can be named.
				String attachedFileName = Utils.GetFileWithoutPkcsExtension(FileName);
				if (attachedFileName == "" || attachedFileName == FileName) {
					FileName = null;
					FilePath = null;
					binaryBuffer = null;
					switch (Vars.Sys.LangIndex)
					{
						case 0:
							MessageBox.Show("Не може да бъде намерен файла принадлежащ към зададената от Вас сигнатура.",
								"Dorrinix - Tool",
								MessageBoxButtons.OK,
								MessageBoxIcon.Exclamation);
							break;
						case 1:
							MessageBox.Show("Missing signature detached content.",
								"Dorrinix - Tool",
								MessageBoxButtons.OK,
								MessageBoxIcon.Exclamation);
							break;
					}
					return;
				}
				byte[] fileBuffer = null;
				if (!FileHelper.FileRead(FilePath + attachedFileName, ref fileBuffer))
				{
					attachedFileName = null;
					FileName = null;
					FilePath = null;
					binaryBuffer = null;
					fileBuffer = null;
					return;
				}
				// Verification fills signerCert and signersCount through ref; on failure this
				// handler shows no message of its own.
				if (!CryptoUtils.SignatureUtils.SignatureVerify(ref binaryBuffer, ref fileBuffer, ref signerCert, ref signersCount))
				{
					fileBuffer = null;
					binaryBuffer = null;
					signerCert = null;
					CertView = null;
					return;
				}
				// After a detached check both buffers are dropped, which is why Save and Preview
				// handle the detached case apart.
				binaryBuffer = null;
				fileBuffer = null;
			} else {
				if (!CryptoUtils.SignatureUtils.SignatureVerify(ref binaryBuffer, ref signerCert, ref signersCount))
				{
					binaryBuffer = null;
					signerCert = null;
					CertView = null;
					return;
				}
			}
			// Returning here leaves the result labels empty and Sign disabled.
			if (signersCount == 0)
				return;
			if (signerCert == null)
				return;
			if (signersCount > 1)
				btnSignerNext.Enabled = true;
			checkCerts = new string[signersCount];
			// Each signer's revocation text is computed once. CertView serves as the ref buffer,
			// so after the loop it holds the last signer's bytes until FormCertInfo replaces them
			// with position 0's.
			for (int i=0; i<signersCount; i++)
			{
				CertView = signerCert[i].RawData;
				CheckCertificate(ref CertView, ref checkCerts[i]);
			}
			FormCertInfo();
			switch (Vars.Sys.LangIndex)
			{
				case 0:
					lblResSignature.Text = "Коректно подписан";
					break;
				case 1:
					lblResSignature.Text = "Valid signature";
					break;
			}
			btnSign.Enabled = true;
			lblResFileName.Text = FileName;
			if (!SignatureIsDetached)
				btnEncode.Enabled = true;
			GC.Collect();
		}

		/// <summary>
		/// Shows the current signer's certificate by writing its DER bytes to a fixed temp name and
		/// opening that file. Any earlier viewer is ended and its file deleted first, so the name
		/// can be reused.
		/// </summary>
		private void lnkCertView_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if (certViewProc != null)
			{
				FileHelper.FileDelete(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);
				try
				{
					// The HasExited test avoids most Kill failures; the catch covers the remaining
					// race, and finally always releases the handle.
					if (!certViewProc.HasExited)
						certViewProc.Kill();
        		}
				catch
				{}
				finally
				{
					certViewProc.Dispose();
					certViewProc = null;
				}
			}
			CertView = null;
			if (signerCert == null) return;
			if (signersCount == 0) return;
			// Indexed by signersPosition so the viewer matches the signer currently displayed.
			CertView = signerCert[signersPosition].RawData;
			if (CertView != null)
			{
				try
				{
					FileHelper.FileWrite(Vars.Sys.TempPath + Vars.Sys.CertViewTempName, ref CertView);
					certViewProc = Process.Start(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);
				}
				catch (Exception E)
				{
					switch (Vars.Sys.LangIndex)
					{
						case 0:
							MessageBox.Show("Грешка при опит да бъде записан файл, причина:\n" + E.Message, 
								"Dorrinix - Tool",
								MessageBoxButtons.OK,
								MessageBoxIcon.Exclamation);
							break;
						case 1:
							MessageBox.Show("Грешка при опит да бъде записан файл, причина:\n" + E.Message, 
								"Dorrinix - Tool",
								MessageBoxButtons.OK,
								MessageBoxIcon.Exclamation);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Turns the CRL check into display text. A true result gives the valid text. A false
		/// result with both serial and revocation date gives a revoked text carrying the date, and
		/// one without them gives an empty string. For a LangIndex other than 0 or 1, the text
		/// stays as passed in.
		/// </summary>
		private void CheckCertificate(ref byte[] CertBytes, ref string ResultCertValidate)
		{
			String Serial = "", RevDate = "", Reason = "";
			byte[] issuerCert = null;
			if (!CryptoUtils.CertUtils.CheckCertInCRL(ref CertBytes, ref issuerCert, true, 
				ref Serial, ref RevDate, ref Reason))
			{
				if (Serial == "" || RevDate == "")
				{
					issuerCert = null;
					RevDate = null;
					Serial = null;
					Reason = null;
					ResultCertValidate = "";
				}
				else
				{
					switch (Vars.Sys.LangIndex)
					{
						case 0 :
							ResultCertValidate = "Прекратено удост. на " + RevDate;
							break;
						case 1 :
							ResultCertValidate = "Revoked cert. on " + RevDate;
							break;
					}
					issuerCert = null;
					Serial = null;
					RevDate = null;
					Reason = null;
				}
				return;
			}
			issuerCert = null;
			RevDate = null;
			Serial = null;
			switch (Vars.Sys.LangIndex)
			{
				case 0 :
					ResultCertValidate = "Удостоверението е валидно";
					break;
				case 1 :
					ResultCertValidate = "Certificate is valid";
					break;
			}
			return;
		}

		/// <summary>
		/// Fills the certificate labels for signerCert[signersPosition]. Validity dates are shown
		/// in UTC, and the subject is split onto one line per RDN by replacing ", " with ",\n".
		/// </summary>
		private void FormCertInfo()
		{
			if (signerCert == null) return;
			lblResSerNum.Text = signerCert[signersPosition].SerialNumber;
			lblResPeriod.Text = signerCert[signersPosition].NotBefore.ToUniversalTime().ToString() + 
				" (GMT) / " + signerCert[signersPosition].NotAfter.ToUniversalTime().ToString() + " (GMT)";
			lblResDN.Text = signerCert[signersPosition].Subject.Replace(", ", ",\n");
			lblResSignersCount.Text = System.Convert.ToString(signersPosition+1) + " / " + signersCount.ToString();
			CertView = signerCert[signersPosition].GetRawCertData();
			// A certificate outside its validity window, compared with local now, shows the
			// expired text and skips both the chain build and the checkCerts revocation text.
			if (signerCert[signersPosition].NotAfter < DateTime.Now
				|| signerCert[signersPosition].NotBefore > DateTime.Now)
			{
				switch (Vars.Sys.LangIndex)
				{
					case 0:
						lblResCertValid.Text = "Изтекло удостоверение";
						break;
					case 1:
						lblResCertValid.Text = "Certificate is expired";
						break;
				}
			}
			else
			{
				X509Chain chain = new X509Chain();
				// Revocation is left out of the chain build; the revocation status shown comes
				// from the checkCerts text set below.
				chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
				// Build uses the machine's trust stores, so the result depends on the roots and
				// intermediates installed locally.
				if (chain.Build(signerCert[signersPosition]))
				{
					switch (Vars.Sys.LangIndex)
					{
						case 0:
							txtCheckChain.Text = "Изградена успешно";
							break;
						case 1:
							txtCheckChain.Text = "Build success";
							break;
					}
				}
				else
				{
					switch (Vars.Sys.LangIndex)
					{
						case 0:
							txtCheckChain.Text = "Удост. верига не е изградена";
							break;
						case 1:
							txtCheckChain.Text = "Failed to build chain";
							break;
					}
				}
				chain.Reset();
				chain = null;
				lblResCertValid.Text = checkCerts[signersPosition];
			}
		}

		/// <summary>
		/// Relabels every control for LangIndex 0 or 1; any other index closes the form during
		/// Load.
		/// </summary>
		private void FormLangSet()
		{				
			switch (Vars.Sys.LangIndex)
			{
				case 0 :
					lblCertValid.Text = "Проверка на удостоверение:";
					lblCheckChain.Text = "Удостоверителна верига:";
					grpCert.Text = " Информация за удостоверението: ";
					lblSerNum.Text = "Сериен номер:";
					lblPeriod.Text = "Период на валидност:";
					lblDN.Text = "Публична част:";
					lblSignersCount.Text = "Брой подписали:";
					lnkCertView.Text = "Виж Удостоверението:";
					grpCommon.Text = " Информация за подписания файл: ";
					lblFileName.Text = "Зареденият файл е:";
					lblSignature.Text = "Проверка:";
					btnCheckFile.Text = "Подписан файл";
					btnEncode.Text = "Запис";
					btnCancel.Text = "Затвори";
					btnRun.Text = "Преглед";
					btnSign.Text = "Подпиши";
					break;
				case 1 :
					lblCertValid.Text = "Certificate verification:";
					lblCheckChain.Text = "Certificate chain:";
					grpCert.Text = " Certificate details: ";
					lblSerNum.Text = "Serial Number:";
					lblPeriod.Text = "Period validity:";
					lblDN.Text = "Subject name:";
					lblSignersCount.Text = "Number of signers:";
					lnkCertView.Text = "Certificate:";
					grpCommon.Text = " Signed file details: ";
					lblFileName.Text = "File:";
					lblSignature.Text = "Signature valdity:";
					btnCheckFile.Text = "Signed file";
					btnEncode.Text = "Save";
					btnCancel.Text = "Close";
					btnRun.Text = "Preview";
					btnSign.Text = "Sign";
					break;
				default :
					Close();
					break;
			}
		}
	}
}
