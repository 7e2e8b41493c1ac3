/*
 * Lets the user pick a file, loads it as XML and verifies its XML signature with the X.509
 * certificate carried in the signature's KeyInfo. It then reports the signature result,
 * certificate serial, validity period, subject, chain build and revocation status in labels, with
 * Bulgarian or English captions chosen by Vars.Sys.LangIndex. Form10_Load sets the captions and
 * clears the labels. btnCheckFile_Click fills FileName/FilePath (or uses the values already set
 * for a command-line file), runs the check, keeps the raw certificate in CertView and finally
 * calls CheckCertificate for the CRL result. lnkCertView_LinkClicked writes CertView to a temp
 * file and opens it, keeping the process in certViewProc. Form10_FormClosing clears the shared
 * state, deletes the temp file and stops that process.
 */
using System;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;

namespace DralaDor
    {
	/// <summary>
	/// Verification window; the certificate bytes and the viewer process are per instance, while
	/// the file name and path are static and shared by every instance.
	/// </summary>
	public class Form10 : System.Windows.Forms.Form
        {
        #region Form10 data, constructor and Dispose

        private Button        btnCancel;

        private GroupBox      grpXmlCommon;
        private Label         lblResSignature;
        private Label         lblSignature;
        private Label         lblResFileName;
        private Label         lblFileName;
        private Button        btnCheckXmlFile;
        private GroupBox      grpCert;
        private Label         txtCheckChain;
        private Label         lblCheckChain;
        private LinkLabel     lnkCertView;
        private Label         lblResCertValid;
        private Label         lblCertValid;
        private Label         lblResDN;
        private Label         lblResPeriod;
        private Label         lblResSerNum;
        private Label         lblDN;
        private Label         lblPeriod;
        private Label         lblSerNum;

        // static variables, kept while form open, survived click on "Подписан XML файл" (не се изтриват)
        private static string FilePath;
        /// <summary>
        /// The load step joins FilePath + FileName directly, so FilePath must already end with the
        /// directory separator. Both stay null until a file is chosen or set from the command line,
        /// and are reset to null when the form closes.
        /// </summary>
        private static string FileName;

        // kept between all functions of this form - process showing the certificate and the certificate data
        private System.Diagnostics.Process certViewProc = null;
        /// <summary>
        /// Raw DER bytes of the certificate found in the last checked signature; null means no
        /// certificate is available. lnkCertView_LinkClicked shows these bytes and CheckCertificate
        /// checks them against the CRL.
        /// </summary>
        private byte[] CertView = null;

        // Required designer variable.
        private System.ComponentModel.IContainer components = null;
    
		/// <summary>
		/// Only builds the controls; captions and emptying of result labels happen later in
		/// Form10_Load.
		/// </summary>
		public Form10()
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
			// Managed components are released only on an explicit Dispose, not from the finalizer
			// path.
			if( disposing )
				{
				if (components != null) 
					{
					components.Dispose();
					}
				}
			base.Dispose( disposing );
			}

		#endregion

        #region Form10 Windows Form Designer generated code
 
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
			{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form10));
            this.btnCancel        = new System.Windows.Forms.Button();
            this.grpCert          = new System.Windows.Forms.GroupBox();
            this.txtCheckChain    = new System.Windows.Forms.Label();
            this.lblCheckChain    = new System.Windows.Forms.Label();
            this.lnkCertView      = new System.Windows.Forms.LinkLabel();
            this.lblResCertValid  = new System.Windows.Forms.Label();
            this.lblCertValid     = new System.Windows.Forms.Label();
            this.lblResDN         = new System.Windows.Forms.Label();
            this.lblResPeriod     = new System.Windows.Forms.Label();
            this.lblResSerNum     = new System.Windows.Forms.Label();
            this.lblDN            = new System.Windows.Forms.Label();
            this.lblPeriod        = new System.Windows.Forms.Label();
            this.lblSerNum        = new System.Windows.Forms.Label();
            this.grpXmlCommon     = new System.Windows.Forms.GroupBox();
            this.lblResSignature  = new System.Windows.Forms.Label();
            this.lblSignature     = new System.Windows.Forms.Label();
            this.lblResFileName   = new System.Windows.Forms.Label();
            this.lblFileName      = new System.Windows.Forms.Label();
            this.btnCheckXmlFile  = new System.Windows.Forms.Button();
            this.grpCert.SuspendLayout();
            this.grpXmlCommon.SuspendLayout();
            this.SuspendLayout();
			//
			// btnCancel
			//
			this.btnCancel.CausesValidation = false;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location  = new System.Drawing.Point(401, 452);
			this.btnCancel.Name      = "btnCancel";
			this.btnCancel.Size      = new System.Drawing.Size(137, 23);
			this.btnCancel.TabIndex  = 12;
			this.btnCancel.Text      = "Затвори";
			this.btnCancel.Click    += new System.EventHandler(this.btnCancel_Click);
			//
			// grpCert
			//
			this.grpCert.CausesValidation = false;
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
			this.grpCert.Size = new System.Drawing.Size(530, 368);
			this.grpCert.TabIndex = 11;
			this.grpCert.TabStop = false;
			this.grpCert.Text = " Информация за удостоверението:  ";
			//
			// txtCheckChain
			//
            this.txtCheckChain.BorderStyle   = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtCheckChain.CausesValidation = false;
			this.txtCheckChain.Font          = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.txtCheckChain.Location      = new System.Drawing.Point(180, 41);
			this.txtCheckChain.Name          = "txtCheckChain";
			this.txtCheckChain.Size          = new System.Drawing.Size(344, 20);
			this.txtCheckChain.TabIndex      = 28;
			this.txtCheckChain.TextAlign     = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// lblCheckChain
			//
            this.lblCheckChain.CausesValidation = false;
			this.lblCheckChain.Location     = new System.Drawing.Point(8, 45);
			this.lblCheckChain.Name         = "lblCheckChain";
			this.lblCheckChain.Size         = new System.Drawing.Size(166, 16);
			this.lblCheckChain.TabIndex     = 27;
			this.lblCheckChain.Text         = "Удостоверителна верига:";
			this.lblCheckChain.TextAlign    = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// lnkCertView
			//
			this.lnkCertView.CausesValidation = false;
            this.lnkCertView.Location      = new System.Drawing.Point(8, 344);
			this.lnkCertView.Name          = "lnkCertView";
			this.lnkCertView.Size          = new System.Drawing.Size(166, 16);
			this.lnkCertView.TabIndex      = 8;
			this.lnkCertView.TabStop       = true;
			this.lnkCertView.Text          = "Виж Удостоверението";
			this.lnkCertView.TextAlign     = System.Drawing.ContentAlignment.MiddleLeft;
			this.lnkCertView.LinkClicked  += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCertView_LinkClicked);
			//
			// lblResCertValid
			//
            this.lblResCertValid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblResCertValid.CausesValidation = false;
            this.lblResCertValid.Font        = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lblResCertValid.Location    = new System.Drawing.Point(180, 16);
			this.lblResCertValid.Name        = "lblResCertValid";
			this.lblResCertValid.Size        = new System.Drawing.Size(344, 20);
			this.lblResCertValid.TabIndex    = 7;
			this.lblResCertValid.TextAlign   = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// lblCertValid
			//
			this.lblCertValid.CausesValidation = false;
			this.lblCertValid.Location       = new System.Drawing.Point(8, 16);
			this.lblCertValid.Name           = "lblCertValid";
			this.lblCertValid.Size           = new System.Drawing.Size(166, 20);
			this.lblCertValid.TabIndex       = 6;
			this.lblCertValid.Text           = "Проверка на удостоверение:";
			this.lblCertValid.TextAlign      = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// lblResDN
			//
			this.lblResDN.BackColor          = System.Drawing.SystemColors.Control;
            this.lblResDN.BorderStyle        = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblResDN.CausesValidation   = false;
            this.lblResDN.Location           = new System.Drawing.Point(180, 120);
			this.lblResDN.Name               = "lblResDN";
			this.lblResDN.Size               = new System.Drawing.Size(344, 240);
			this.lblResDN.TabIndex           = 5;
			//
			// lblResPeriod
			//
			this.lblResPeriod.BackColor      = System.Drawing.SystemColors.Control;
            this.lblResPeriod.BorderStyle    = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblResPeriod.CausesValidation = false;
            this.lblResPeriod.Location       = new System.Drawing.Point(180, 93);
			this.lblResPeriod.Name           = "lblResPeriod";
			this.lblResPeriod.Size           = new System.Drawing.Size(344, 20);
			this.lblResPeriod.TabIndex       = 4;
			this.lblResPeriod.TextAlign      = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// lblResSerNum
			//
			this.lblResSerNum.BackColor      = System.Drawing.SystemColors.Control;
            this.lblResSerNum.BorderStyle    = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblResSerNum.CausesValidation = false;
			this.lblResSerNum.Location       = new System.Drawing.Point(180, 67);			
            this.lblResSerNum.Name           = "lblResSerNum";
			this.lblResSerNum.Size           = new System.Drawing.Size(344, 20);
			this.lblResSerNum.TabIndex       = 3;
			this.lblResSerNum.TextAlign      = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// lblDN
			//
			this.lblDN.CausesValidation      = false;
			this.lblDN.Location              = new System.Drawing.Point(8, 120);
			this.lblDN.Name                  = "lblDN";
			this.lblDN.Size                  = new System.Drawing.Size(166, 19);
			this.lblDN.TabIndex              = 2;
			this.lblDN.Text                  = "Публична част:";
			this.lblDN.TextAlign             = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// lblPeriod
			//
			this.lblPeriod.CausesValidation  = false;
			this.lblPeriod.Location          = new System.Drawing.Point(8, 93);
			this.lblPeriod.Name              = "lblPeriod";
			this.lblPeriod.Size              = new System.Drawing.Size(166, 20);
			this.lblPeriod.TabIndex          = 1;
			this.lblPeriod.Text              = "Период на валидност:";
			this.lblPeriod.TextAlign         = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// lblSerNum
			//
			this.lblSerNum.CausesValidation  = false;
			this.lblSerNum.Location          = new System.Drawing.Point(8, 67);
			this.lblSerNum.Name              = "lblSerNum";
			this.lblSerNum.Size              = new System.Drawing.Size(166, 20);
			this.lblSerNum.TabIndex          = 0;
			this.lblSerNum.Text              = "Сериен номер:";
			this.lblSerNum.TextAlign         = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// grpXmlCommon
			//
			this.grpXmlCommon.CausesValidation = false;
			this.grpXmlCommon.Controls.Add(this.lblResSignature);
			this.grpXmlCommon.Controls.Add(this.lblSignature);
			this.grpXmlCommon.Controls.Add(this.lblResFileName);
			this.grpXmlCommon.Controls.Add(this.lblFileName);
			this.grpXmlCommon.Location       = new System.Drawing.Point(7, 374);
			this.grpXmlCommon.Name           = "grpXmlCommon";
			this.grpXmlCommon.Size           = new System.Drawing.Size(531, 72);
			this.grpXmlCommon.TabIndex       = 10;
			this.grpXmlCommon.TabStop        = false;
			this.grpXmlCommon.Text           = " Информация за подписания XML файл: ";
			//
			// lblResSignature
			//
            this.lblResSignature.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblResSignature.CausesValidation = false;
			this.lblResSignature.Font        = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
            this.lblResSignature.Location    = new System.Drawing.Point(181, 40);
			this.lblResSignature.Name        = "lblResSignature";
			this.lblResSignature.Size        = new System.Drawing.Size(344, 20);
			this.lblResSignature.TabIndex    = 3;
			this.lblResSignature.TextAlign   = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// lblSignature
			//
			this.lblSignature.CausesValidation = false;
			this.lblSignature.Location       = new System.Drawing.Point(8, 40);
			this.lblSignature.Name           = "lblSignature";
			this.lblSignature.Size           = new System.Drawing.Size(167, 20);
			this.lblSignature.TabIndex       = 2;
			this.lblSignature.Text           = "Проверка:";
			this.lblSignature.TextAlign      = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// lblResFileName
			//
			this.lblResFileName.BackColor    = System.Drawing.SystemColors.Control;
            this.lblResFileName.BorderStyle  = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblResFileName.CausesValidation = false;
            this.lblResFileName.Location     = new System.Drawing.Point(181, 16);
			this.lblResFileName.Name         = "lblResFileName";
			this.lblResFileName.Size         = new System.Drawing.Size(344, 20);
			this.lblResFileName.TabIndex     = 1;
			this.lblResFileName.TextAlign    = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// lblFileName
			//
			this.lblFileName.CausesValidation = false;
			this.lblFileName.Location        = new System.Drawing.Point(8, 16);
			this.lblFileName.Name            = "lblFileName";
			this.lblFileName.Size            = new System.Drawing.Size(167, 20);
			this.lblFileName.TabIndex        = 0;
			this.lblFileName.Text            = "Зареденият файл е:";
			this.lblFileName.TextAlign       = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// btnCheckXmlFile
			//
			this.btnCheckXmlFile.CausesValidation = false;
            this.btnCheckXmlFile.FlatStyle   = System.Windows.Forms.FlatStyle.Flat;
			this.btnCheckXmlFile.Location    = new System.Drawing.Point(7, 452);
			this.btnCheckXmlFile.Name        = "btnCheckXmlFile";
			this.btnCheckXmlFile.Size        = new System.Drawing.Size(137, 23);
			this.btnCheckXmlFile.TabIndex    = 9;
			this.btnCheckXmlFile.Text        = "Подписан XML файл";
			this.btnCheckXmlFile.Click      += new System.EventHandler(this.btnCheckFile_Click);
			//
			// Form10
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
#pragma warning disable CS0618 // Type or member is obsolete
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
#pragma warning restore CS0618 // Type or member is obsolete
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(545, 482);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.grpCert);
			this.Controls.Add(this.grpXmlCommon);
			this.Controls.Add(this.btnCheckXmlFile);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "Form10";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(Form10_FormClosing);
			this.Load += new System.EventHandler(Form10_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Form10_KeyPress);
			this.grpCert.ResumeLayout(false);
			this.grpXmlCommon.ResumeLayout(false);
			this.ResumeLayout(false);
			}
 
		#endregion

		#region Form10 event handlers

        /// <summary>
        /// Runs once when the form is first shown; it must run before any check so the labels start
        /// empty and the captions match the language.
        /// </summary>
        private void Form10_Load(object sender, System.EventArgs e)
            {
            // Задаване на заглавие
            this.Text = "Dorrinix - Tool";

            // For a LangIndex other than 0 or 1 this closes the form, so the label clearing below
            // still runs on a closing form.
            FormLangSet();

            // изчистване на полетата с резултати
            lblResFileName.Text  = "";
            lblResSignature.Text = "";
            lblResSerNum.Text    = "";
            lblResPeriod.Text    = "";
            lblResDN.Text        = "";
            }

        /// <summary>
        /// Clears the shared file state and stops any certificate viewer started by
        /// lnkCertView_LinkClicked.
        /// </summary>
        private void Form10_FormClosing(object sender, FormClosingEventArgs e)
            {
            // освобождаване ресурси
            FileName = null;
            // Static fields outlive this instance, so they are nulled here so that a later Form10
            // does not silently reuse the old path.
            FilePath = null;
            CertView = null;

            // Only set after the certificate link was clicked and Process.Start returned a
            // process.
            if(certViewProc != null)
                { 
                // ако процесът за преглед на удостоверението е стартиран - изтрива се временния файл и процесът се затваря
                try
                    {
                    // изтриване на временния файл - Vars.Sys.CertViewTempName
                    System.IO.File.Delete(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);
                    }
                catch
                    { }

                // Kill throws if the viewer has already exited; that case is ignored so closing
                // always proceeds.
                try
                    {
                    certViewProc.Kill();
                    }
                catch
                    { }

                // Releases the process handle; the viewer itself may already have been killed or
                // have exited on its own.
                certViewProc.Dispose();
                certViewProc = null;
                }

            }

        /// <summary>
        /// KeyPreview is enabled in the designer, so the form sees Esc before the focused control
        /// does.
        /// </summary>
        private void Form10_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
            {
            // Затваряне на прозореца с Esc
            if(e.KeyChar == (char)Keys.Escape) Close();
            }

        private void btnCancel_Click(object sender, System.EventArgs e)
			{
			// Бутон - Затвори
			Close();
			}

        /// <summary>
        /// Picks the file, verifies the signature, fills the result labels, then checks the
        /// certificate period, chain and revocation. Any early return leaves the labels cleared
        /// except the file name.
        /// </summary>
        private void btnCheckFile_Click(object sender, EventArgs e)
            {
            // ако файлът е подаден от команден ред, FileName и FilePath вече са зададени

            if(Vars.Sys.FileFromCmdLine == null)
                { 
                // файл не е подаден от команден ред

                // show OPEN dialog
                System.Windows.Forms.FileDialog OpenDlg;
                // A fresh dialog is created on each click and disposed on every exit path of this
                // block.
                OpenDlg = new System.Windows.Forms.OpenFileDialog();
                OpenDlg.FileName = "";
                OpenDlg.Filter = "All Files (*.*)|*.*";
                switch (Vars.Sys.LangIndex)
                    {
                    case 0: // bg
                        OpenDlg.Title = "Dorrinix - Tool, Подписан файл...";
                        break;
                    case 1: // en
                        OpenDlg.Title = "Dorrinix - Tool, Signed file...";
                        break;
                    }
                OpenDlg.ShowDialog();
                // The return value of ShowDialog is not examined; a cancelled dialog leaves
                // FileName as the empty string preset above, which is treated as "no file".
                if(OpenDlg.FileName == "")
                    {
                    // няма избран файл
                    OpenDlg.Dispose();
                    return;
                    } 

                // Файл е избран - разделяне на име на файл и път
                FileName = Utils.GetFileNameFromPath(OpenDlg.FileName);
                // Split here so the title and the file-name label can show only the name, and the
                // pair is rejoined for loading.
                FilePath = Utils.GetPathNoFileName(  OpenDlg.FileName);

                // освобождаване на диалоговия бокс
                OpenDlg.Dispose();
                OpenDlg = null;

                }

            // iniit. all labels
            txtCheckChain.Text   = "";
            // All result labels are emptied first so nothing from a previous file survives if this
            // check stops early.
            lblResCertValid.Text = "";
            lblResSerNum.Text    = "";
            lblResPeriod.Text    = "";

            lblResFileName.Text  = "";
            lblResSignature.Text = "";
            lblResDN.Text        = "";

            // set form title
            this.Text = FileName + ", Dorrinix - Tool";

            // show file name
            lblResFileName.Text = FileName;

            // clear certificate data
            CertView      = null;

            // xml document - for read signed file
            XmlDocument SignedXmlDoc = null;

            try //read signed xml file
                {
                SignedXmlDoc = new XmlDocument();
                // With no resolver the loader does not fetch external resources such as DTDs or
                // entities referenced by the file.
                SignedXmlDoc.XmlResolver = null;
                SignedXmlDoc.Load(FilePath + FileName);
                }
            catch (Exception exd)
                {
                // не е валиден XML документ или документа не може да бъде прочетен
                SignedXmlDoc = null;

                // Parse or read failure ends the check here; only the title and file-name label
                // reflect the new file.
                switch (Vars.Sys.LangIndex)
                    {
                    case 0: // bg
                        MessageBox.Show("Невалиден формат на XML файл, описание:\n" + exd.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                    case 1: // en
                        MessageBox.Show("File is not valid XML format, description:\n" + exd.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                    }
                return;
                }                

            // проверка на подписания документ
            SignedXml signedXml = null;
            XmlNodeList nodeList = null; // gets list of nodes
            X509Certificate2 cert = null; // Certificate
            // Stays false unless a certificate is found and its key verifies the signature.
            bool result = false; // резултат от проверката на подписания документ


            try
                {
                // Bound to the loaded document so that same-document references in the signature
                // can be resolved during CheckSignature.
                signedXml = new SignedXml(SignedXmlDoc);


                // Matches the qualified element name, so an element written with a prefix (for
                // example ds:Signature) is not found and the check fails with the exception below.
                nodeList = SignedXmlDoc.GetElementsByTagName("Signature");

                if(nodeList.Count == 0)
                    throw new Exception("Invalid XML signature. XML Signature tag not found.");

                nodeList = null;

                // When there are several signatures, only the first in document order is checked.
                signedXml.LoadXml(SignedXmlDoc.GetElementsByTagName("Signature")[0] as XmlElement);

                // показва данни за сертификата от KeyInfo на проверявания подпис чрез X509Certificate2
                if(signedXml.KeyInfo != null)
                    {
                    // Takes the first X509Data clause holding at least one certificate, and the
                    // first certificate in it; other clauses and certificates are ignored.
                    foreach(KeyInfoClause clause in signedXml.KeyInfo)
                        {
                        KeyInfoX509Data x509Data = clause as KeyInfoX509Data;
                        if(x509Data != null && x509Data.Certificates != null && x509Data.Certificates.Count > 0)
                            {
                            cert = new X509Certificate2((X509Certificate)x509Data.Certificates[0]);
                            break;
                            }
                        }
                    }

                // CheckSignature(cert, true) verifies only the signature value and references with
                // the certificate's public key. The certificate's own validity is checked
                // separately further down.
                if(cert != null)
                    {
                    // подписът се проверява с ключа на показания сертификат
                    result = signedXml.CheckSignature(cert, true);

                    // Certificate bytes are kept even when the signature fails, so its details,
                    // chain and revocation are still shown.
                    CertView = cert.GetRawCertData();
                    }
                else
                    {
                    // без удостоверение ключът в KeyInfo не е свързан с никого - подписът не се приема
                    result = false;
                    }

                }
            catch (Exception exd)
                {
                // грешка при проверката на подписа
                switch (Vars.Sys.LangIndex)
                    {
                    case 0: // bg
                        MessageBox.Show("Процеса е прекратен неочаквано, причина:\n" + exd.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                    case 1: // en
                        MessageBox.Show("Process is terminated:\n" + exd.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        break;
                    }
                // Exceptions from loading or checking the signature end here without a result
                // label; the finally block still runs.
                return;
                }
            finally
                {
                // освобождаване на документа и обектите за проверка
                 if(SignedXmlDoc != null)
                    SignedXmlDoc.RemoveAll();
                // RemoveAll empties the loaded document before the references are dropped, so the
                // parsed tree is not kept after the check.
                SignedXmlDoc = null;
                signedXml    = null;
                nodeList     = null;                
                }


            // display result
            if (result == false)
                {
                // Only LangIndex 0 and 1 set text; any other value leaves the label empty.
                switch (Vars.Sys.LangIndex)
                    {
                    case 0: // bg
                        lblResSignature.Text = "Не е коректно подписан";
                        break;
                    case 1: // en
                        lblResSignature.Text = "Invalid signature";
                        break;
                    }
                }
            else
                {
                switch (Vars.Sys.LangIndex)
                    {
                    case 0: // bg
                        lblResSignature.Text = "Коректно подписан";
                        break;
                    case 1: // en
                        lblResSignature.Text = "Valid signature";
                        break;
                    }
                }

            // show cert info
            if (CertView != null)
                {
                // полетата с данни в случай, че има приет сертификат

                lblResSerNum.Text    = cert.SerialNumber;
                // Both dates are converted to UTC and printed in the current culture's default
                // format, e.g. "01.02.2024 10:00:00 (GMT) / ...".
                lblResPeriod.Text    = cert.NotBefore.ToUniversalTime().ToString() + " (GMT) / " + cert.NotAfter.ToUniversalTime().ToString() + " (GMT)";
                // Puts each name part on its own line, e.g. "CN=A, O=B, C=BG" becomes
                // "CN=A,\nO=B,\nC=BG"; a value that itself contains ", " is split too.
                lblResDN.Text        = cert.Subject.Replace(", ", ",\n"); // заради нов ред в Lable

                // Проверка на датата на валидност
                if(cert.NotAfter < System.DateTime.Now || cert.NotBefore > System.DateTime.Now)
                    {
                    // Сертификатът е извън периода на валидност
                    switch (Vars.Sys.LangIndex)
                        {
                        case 0: // bg
                            lblResCertValid.Text = "Изтекло удостоверение";
                            break;
                        case 1: // en
                            lblResCertValid.Text = "Certificate is expired";
                            break;
                        }

                    // за изтекло удостоверение веригата и прекратяването не се проверяват
                    return;
                    }


                // test cert path
                X509Chain xc = new X509Chain(); 
                // Revocation is left out of chain building because CheckCertificate checks the CRL
                // separately; only the chain structure and trust decide Build.
                xc.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                if(xc.Build(cert))
                    {
                    switch (Vars.Sys.LangIndex)
                        {
                        case 0: // bg
                            txtCheckChain.Text = "Изградена успешно";
                            break;
                        case 1: // en
                            txtCheckChain.Text = "Build success";
                            break;
                        }
                    }
                else
                    {
                    switch (Vars.Sys.LangIndex)
                        {
                        case 0: // bg
                            txtCheckChain.Text = "Удост. верига не е изградена";
                            break;
                        case 1: // en
                            txtCheckChain.Text = "Failed to build chain";
                            break;
                        }
                    }


                // Releases the certificate's resources; CertView still holds its bytes for the
                // viewer and the CRL check.
                cert.Reset();
                cert = null;


                // проверка за валидност
                CheckCertificate(ref CertView);
                }

            // освобождаване на паметта
            System.GC.Collect();
            }

        /// <summary>
        /// Writes CertView to a fixed temp file name and opens it. Any earlier viewer is stopped
        /// first because it uses the same file.
        /// </summary>
        private void lnkCertView_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
            {
            // данните на удостоверението от CertView се записват във временен файл и той се отваря

            if (certViewProc != null)
                {
                // предишният процес за преглед се затваря и временният файл се изтрива
                FileHelper.FileDelete(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);

                // Kill is skipped if the viewer already exited. Any failure is ignored, and the
                // finally block always releases the handle and clears the field.
                try
                    {
                    if(certViewProc.HasExited == false) certViewProc.Kill();
                    }
                catch
                    { }
                finally
                    {
                    certViewProc.Dispose();
                    certViewProc = null;
                    }
                }

            if(CertView != null)
                {
                // показване на удостоверението
                try
                    {
                    // Overwrites the shared temp file with the raw certificate bytes before
                    // opening it.
                    FileHelper.FileWrite(Vars.Sys.TempPath + Vars.Sys.CertViewTempName, ref CertView); 
                    // Process.Start returns null when no new process is started, in which case
                    // nothing is tracked for later cleanup.
                    certViewProc = System.Diagnostics.Process.Start(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);
                    }
                catch (Exception exd)
                    {
                    switch (Vars.Sys.LangIndex)
                        {
                        case 0: // bg
                            MessageBox.Show("Грешка при опит да бъде записан файл, причина:\n" + exd.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;
                        case 1: // en
                            MessageBox.Show("Error while trying to write file, reason:\n" + exd.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;
                        }
                    }
                }
            }

		#endregion

        #region Main functions for this form

        /// <summary>
        /// Writes the revocation result into lblResCertValid. CheckCertInCRL returns its output
        /// through the ref strings, and the caller passes the bytes kept in CertView.
        /// </summary>
        private void CheckCertificate(ref byte[] CertBytes)
            {
            // Проверява се дали удостоверението е прекратено, с функцията CryptoUtils.CertUtils.CheckCertInCRL

            string Serial     = "";
            string RevokeDate = "";
            string FileUrl    = "";

            byte[] CaCertBytes   = null;

            // A false return is read as "listed as revoked".
            if(CryptoUtils.CertUtils.CheckCertInCRL(ref CertBytes, ref CaCertBytes, true, ref Serial, ref RevokeDate, ref FileUrl) == false)
                {
                // сертификатът е в списъка за прекратени удостоверения - показва се само при налични данни
                if(Serial != "" && RevokeDate != "")
                    {
                    switch (Vars.Sys.LangIndex)
                        {
                        case 0: // bg
                            lblResCertValid.Text = "Прекратено удост. на " + RevokeDate;
                            break;
                        case 1: // en
                            lblResCertValid.Text = "Revoked cert. on " + RevokeDate;
                            break;
                        }
                    }

                CaCertBytes = null;
                Serial      = null;
                RevokeDate  = null;
                FileUrl     = null;
                }
            else
                {
                // The outputs are not used on this path and are dropped at once.
                CaCertBytes = null;
                Serial      = null;
                RevokeDate  = null;
                FileUrl     = null;

                // сертификатът не е в списъка за прекратени удостоверения                
                switch (Vars.Sys.LangIndex)
                    {
                    case 0: // bg
                        lblResCertValid.Text = "Удостоверението е валидно";
                        break;
                    case 1: // en
                        lblResCertValid.Text = "Certificate is valid";
                        break;
                    }
                }

            }

        /// <summary>
        /// Sets every caption for the language in Vars.Sys.LangIndex: 0 is Bulgarian and 1 is
        /// English.
        /// </summary>
        private void FormLangSet()
            {
            // set form controls captions, creating captions for every language
            switch (Vars.Sys.LangIndex)
                {
                case 0: // bg
                    //форма:
                    this.lblCertValid.Text         = "Проверка на удостоверение:";
                    this.lblCheckChain.Text        = "Удостоверителна верига:";

                    this.grpCert.Text              = " Информация за удостоверението: ";
                    this.lblSerNum.Text            = "Сериен номер:";
                    this.lblPeriod.Text            = "Период на валидност:";
                    this.lblDN.Text                = "Публична част:";

                    this.lnkCertView.Text          = "Виж Удостоверението:";

                    this.grpXmlCommon.Text         = " Информация за подписания XML файл: ";
                    this.lblFileName.Text          = "Зареденият файл е:";
                    this.lblSignature.Text         = "Проверка:";

                    this.btnCheckXmlFile.Text      = "Подписан XML файл";
                    this.btnCancel.Text            = "Затвори";
                    break; // bg

                case 1: // en
                    this.lblCertValid.Text         = "Certificate verification:";
                    this.lblCheckChain.Text        = "Certificate chain:";

                    this.grpCert.Text              = " Certificate details: ";
                    this.lblSerNum.Text            = "Serial Number:";
                    this.lblPeriod.Text            = "Period validity:";
                    this.lblDN.Text                = "Subject name:";

                    this.lnkCertView.Text          = "Certificate:";

                    this.grpXmlCommon.Text         = " Signed XML file details: ";
                    this.lblFileName.Text          = "File:";
                    this.lblSignature.Text         = "Signature valdity:";

                    this.btnCheckXmlFile.Text      = "Signed XML file";
                    this.btnCancel.Text            = "Close";
                    break; // en

                // Any other index closes the form instead of showing untranslated captions.
                default:
                    this.Close(); // неподдържан език
                    break;
                }
            }

        #endregion

        }
    }
