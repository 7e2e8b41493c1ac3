/*
 * Loads a time-stamp response file, shows when it was stamped and who issued it, and checks
 * whether a chosen file matches the digest the response vouches for. The raw bytes go to tsResp,
 * the parsed response to tsr, and the Base64 form of the response's message-imprint digest to
 * hashTs. Validation and the details view both read these fields. Validation therefore depends on
 * a successful load, which is the only path that enables btnValidate. A file name given on the
 * command line is loaded at form load and replaces the open dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;

namespace DralaDor
{
    /// <summary>
    /// Summary description for Form5.
    /// </summary>
    public class Form5 : System.Windows.Forms.Form
    {
        // Global variables
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnValidate;
        private System.Windows.Forms.GroupBox grpTSAresp;
        private System.Windows.Forms.Label lblTimeStamp;
        private System.Windows.Forms.Label lblIssuer;
        private System.Windows.Forms.TextBox txtIssuer;
        private System.Windows.Forms.TextBox txtTimeStamp;
        private System.Windows.Forms.LinkLabel lnkDetails;
        private System.Windows.Forms.LinkLabel lnkTsHelp;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Raw bytes of the loaded response file; null when nothing is loaded or parsing failed.
        /// </summary>
        private byte[] tsResp = null;
        /// <summary>
        /// Base64 of the message-imprint digest in the loaded token, compared as a string against
        /// the Base64 of a chosen file's digest.
        /// </summary>
        private String hashTs = "";
        /// <summary>
        /// Parsed response; null means no usable response, and the details link returns early on
        /// null.
        /// </summary>
        private Org.BouncyCastle.Tsp.TimeStampResponse tsr = null;


        // Constructor
        public Form5()
        {
            InitializeComponent();
        }


        // Clean up any resources being used
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls and wires the Load, Closing and KeyPress handlers;
        /// KeyPreview is set so Escape reaches Form5_KeyPress even when a child control has focus.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form5));
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnValidate = new System.Windows.Forms.Button();
            this.grpTSAresp = new System.Windows.Forms.GroupBox();
            this.lnkTsHelp = new System.Windows.Forms.LinkLabel();
            this.lnkDetails = new System.Windows.Forms.LinkLabel();
            this.txtIssuer = new System.Windows.Forms.TextBox();
            this.txtTimeStamp = new System.Windows.Forms.TextBox();
            this.lblIssuer = new System.Windows.Forms.Label();
            this.lblTimeStamp = new System.Windows.Forms.Label();
            this.grpTSAresp.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnLoad
            // 
            this.btnLoad.CausesValidation = false;
            this.btnLoad.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLoad.Location = new System.Drawing.Point(8, 264);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(90, 23);
            this.btnLoad.TabIndex = 1;
            this.btnLoad.Text = "Зареди";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.CausesValidation = false;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(334, 264);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Затвори";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnValidate
            // 
            this.btnValidate.CausesValidation = false;
            this.btnValidate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnValidate.Location = new System.Drawing.Point(112, 264);
            this.btnValidate.Name = "btnValidate";
            this.btnValidate.Size = new System.Drawing.Size(90, 23);
            this.btnValidate.TabIndex = 3;
            this.btnValidate.Text = "Валидирай";
            this.btnValidate.Click += new System.EventHandler(this.btnValidate_Click);
            // 
            // grpTSAresp
            // 
            this.grpTSAresp.CausesValidation = false;
            this.grpTSAresp.Controls.Add(this.lnkTsHelp);
            this.grpTSAresp.Controls.Add(this.lnkDetails);
            this.grpTSAresp.Controls.Add(this.txtIssuer);
            this.grpTSAresp.Controls.Add(this.txtTimeStamp);
            this.grpTSAresp.Controls.Add(this.lblIssuer);
            this.grpTSAresp.Controls.Add(this.lblTimeStamp);
            this.grpTSAresp.Location = new System.Drawing.Point(8, 0);
            this.grpTSAresp.Name = "grpTSAresp";
            this.grpTSAresp.Size = new System.Drawing.Size(416, 256);
            this.grpTSAresp.TabIndex = 4;
            this.grpTSAresp.TabStop = false;
            // 
            // lnkTsHelp
            // 
            this.lnkTsHelp.AutoSize = true;
            this.lnkTsHelp.Location = new System.Drawing.Point(8, 235);
            this.lnkTsHelp.Name = "lnkTsHelp";
            this.lnkTsHelp.Size = new System.Drawing.Size(144, 13);
            this.lnkTsHelp.TabIndex = 22;
            this.lnkTsHelp.TabStop = true;
            this.lnkTsHelp.Text = "Информация за TimeStamp";
            this.lnkTsHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkTsHelp_LinkClicked);
            // 
            // lnkDetails
            // 
            this.lnkDetails.Location = new System.Drawing.Point(8, 215);
            this.lnkDetails.Name = "lnkDetails";
            this.lnkDetails.Size = new System.Drawing.Size(144, 16);
            this.lnkDetails.TabIndex = 21;
            this.lnkDetails.TabStop = true;
            this.lnkDetails.Text = "Детайли...";
            this.lnkDetails.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDetails_LinkClicked);
            // 
            // txtIssuer
            // 
            this.txtIssuer.BackColor = System.Drawing.SystemColors.Window;
            this.txtIssuer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtIssuer.CausesValidation = false;
            this.txtIssuer.Location = new System.Drawing.Point(160, 40);
            this.txtIssuer.MaxLength = 0;
            this.txtIssuer.Multiline = true;
            this.txtIssuer.Name = "txtIssuer";
            this.txtIssuer.ReadOnly = true;
            this.txtIssuer.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;

            this.txtIssuer.Size = new System.Drawing.Size(248, 208);
            this.txtIssuer.TabIndex = 19;
            // 
            // txtTimeStamp
            // 
            this.txtTimeStamp.BackColor = System.Drawing.SystemColors.Window;
            this.txtTimeStamp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTimeStamp.CausesValidation = false;
            this.txtTimeStamp.Location = new System.Drawing.Point(160, 16);
            this.txtTimeStamp.MaxLength = 0;
            this.txtTimeStamp.Name = "txtTimeStamp";
            this.txtTimeStamp.ReadOnly = true;
            this.txtTimeStamp.Size = new System.Drawing.Size(248, 20);
            this.txtTimeStamp.TabIndex = 16;
            this.txtTimeStamp.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblIssuer
            // 
            this.lblIssuer.CausesValidation = false;
            this.lblIssuer.Location = new System.Drawing.Point(8, 40);
            this.lblIssuer.Name = "lblIssuer";
            this.lblIssuer.Size = new System.Drawing.Size(152, 16);
            this.lblIssuer.TabIndex = 9;
            this.lblIssuer.Text = "Информация за издателя:";
            this.lblIssuer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTimeStamp
            // 
            this.lblTimeStamp.CausesValidation = false;
            this.lblTimeStamp.Location = new System.Drawing.Point(8, 16);
            this.lblTimeStamp.Name = "lblTimeStamp";
            this.lblTimeStamp.Size = new System.Drawing.Size(152, 16);
            this.lblTimeStamp.TabIndex = 6;
            this.lblTimeStamp.Text = "Заверено време:";
            this.lblTimeStamp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Form5
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(433, 294);
            this.Controls.Add(this.grpTSAresp);
            this.Controls.Add(this.btnValidate);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnLoad);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "Form5";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form5_Closing);
            this.Load += new System.EventHandler(this.Form5_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Form5_KeyPress);
            this.grpTSAresp.ResumeLayout(false);
            this.grpTSAresp.PerformLayout();
            this.ResumeLayout(false);

        }

        private void Form5_Load(object sender, System.EventArgs e)
        {
            this.Text = "Dorrinix - Tool";
            // Applies the captions for the current language; an unknown language index closes the
            // form here.
            FormLangSet();

            // Stays disabled until btnLoad_Click parses a response, because validation reads tsr
            // without a null check.
            btnValidate.Enabled = false;

            // if we have FileFromCmdLine we call btnLoad_Click manually (PerformClick does nothing while the form is hidden)
            if (Vars.Sys.FileFromCmdLine != null) btnLoad_Click(this, EventArgs.Empty);

        }

        private void Form5_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Drops the loaded data so nothing from this response is kept after the form closes.
            tsResp = null;
            hashTs = null;
            tsr = null;
        }

        private void Form5_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Escape arrives here first because KeyPreview is on, so it closes the form from any
            // control.
            if (e.KeyChar == (char)Keys.Escape) Close();
        }


        private void btnCancel_Click(object sender, System.EventArgs e)     // Cancel btn
        {
            Close();
        }

        private void btnLoad_Click(object sender, System.EventArgs e)      // Load btn 
        {
            tsr = null;
            // Disabled first so a failed read or parse leaves validation off rather than pointing
            // at the previous response.
            btnValidate.Enabled = false;    // enabled again only for a valid response

            String filename, path;
            Boolean err;

            if (Vars.Sys.FileFromCmdLine == null)     // From dialog
            {
                FileDialog dlgFile = new OpenFileDialog();
                dlgFile.FileName = "";
                dlgFile.Filter = "TimeStamp Response (*.tsr)|*.tsr";
                switch (DralaDor.Vars.Sys.LangIndex)
                {
                    case 0: dlgFile.Title = "Dorrinix - Tool, Файл с отговор за време..."; break;
                    case 1: dlgFile.Title = "Dorrinix - Tool, TimeStamp response file..."; break;
                }
                dlgFile.ShowDialog();
                // A cancelled dialog leaves FileName empty, so the method returns with tsr null
                // and validation disabled.
                if (dlgFile.FileName == "") { dlgFile.Dispose(); return; }
                
                filename = Utils.GetFileNameFromPath(dlgFile.FileName);
                path = Utils.GetPathNoFileName(dlgFile.FileName);

                dlgFile.Dispose();
                dlgFile = null;
            }
            else                                      // From command line
            {
                filename = Utils.GetFileNameFromPath(Vars.Sys.FileFromCmdLine);
                path = Utils.GetPathNoFileName(Vars.Sys.FileFromCmdLine);
                // With a command-line file the load button is disabled, so only that file can be
                // shown.
                btnLoad.Enabled = false;
            }

            // The title changes before reading, so it names the file even if reading or parsing
            // then fails.
            this.Text = filename + ", Dorrinix - Tool";

            tsResp = null;
            err = false;
            // On a read failure the method returns with validation still disabled and the text
            // boxes unchanged.
            if (!FileHelper.FileRead(path + filename, ref tsResp)) return;        // err reading file

            try
            {
                tsr = new Org.BouncyCastle.Tsp.TimeStampResponse(tsResp);

                // GenTime is shown with a four-digit year and labelled GMT; the details view uses
                // a two-digit year.
                txtTimeStamp.Text = tsr.TimeStampToken.TimeStampInfo.GenTime.ToString("dd-MM-yyyy HH:mm:ss") + " (GMT)";
                // Puts each comma-separated issuer component on its own line of the multiline box,
                // passes it through OIDTextReplacer, then strips backslashes from the result.
                txtIssuer.Text = DralaDor.CryptoUtils.Common.OIDTextReplacer(tsr.TimeStampToken.SignerID.IssuerAsString.Replace(",", ",\r\n")).Replace("\\", "");

                // Kept as Base64 so btnValidate_Click can compare digests by string equality;
                // equal strings mean equal byte sequences.
                hashTs = Convert.ToBase64String(tsr.TimeStampToken.TimeStampInfo.GetMessageImprintDigest());
            }
            catch
            {
                // Any exception from parsing or reading fields lands here, clearing both the
                // parsed and raw data and blanking the text boxes.
                tsr = null;
                tsResp = null;

                switch (Vars.Sys.LangIndex)
                {
                    case 0: MessageBox.Show("Невалиден TimeStamp отговор.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Information); break;
                    case 1: MessageBox.Show("Invalid TimeStamp response.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Information); break;
                }
                FormReset();
                err = true;
            }

            filename = null;
            path = null;

            // Validation is enabled only after the file was read and every field above was read
            // without an exception.
            if (err) return;    // err parsing
            btnValidate.Enabled = true;
        }

        private void btnValidate_Click(object sender, System.EventArgs e)     // Validate button
        {
            String path = null, filename = null;
            using (FileDialog dlgFile = new OpenFileDialog())
            {
                dlgFile.FileName = "";
                dlgFile.Filter = "All Files (*.*)|*.*";
                switch (Vars.Sys.LangIndex)
                {
                    case 0: dlgFile.Title = "Dorrinix - Tool, Файл за валидиране..."; break;
                    case 1: dlgFile.Title = "Dorrinix - Tool, File for verification..."; break;
                }
                dlgFile.ShowDialog();
                if (dlgFile.FileName == "") return;

                filename = Utils.GetFileNameFromPath(dlgFile.FileName);
                path = Utils.GetPathNoFileName(dlgFile.FileName);
            }

            byte[] buff = null, hash = null;
            // The chosen file is read whole into memory before hashing.
            if (!FileHelper.FileRead(path + filename, ref buff)) return;                                   // err reading file
            // hash with the algorithm of the response's message imprint
            hash = Org.BouncyCastle.Security.DigestUtilities.CalculateDigest(tsr.TimeStampToken.TimeStampInfo.MessageImprintAlgOid, buff);
            buff = null;

            // Example: if the response's imprint is a 32-byte digest, both sides are 44-character
            // Base64 strings, and they are equal only if every byte matches.
            String hashBin = Convert.ToBase64String(hash);


            // the imprint must match the file and the token must be signed by a trusted TSA
            if (this.hashTs != hashBin || !DralaDor.CryptoUtils.Common.TimeStampTokenIsValid(tsr.TimeStampToken))
            {
                switch (Vars.Sys.LangIndex)
                {
                    case 0: MessageBox.Show("Неуспешна валидация.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Error); break;
                    case 1: MessageBox.Show("Verification: FAILED", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Error); break;
                }
            }
            else
            {
                hash = null;
                hashBin = null;
                switch (Vars.Sys.LangIndex)
                {
                    case 0: MessageBox.Show("Валидацията е успешна.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Information); break;
                    case 1: MessageBox.Show("Verification success", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Information); break;
                }
            }
        }


        private void lnkDetails_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Guards against opening details before a response has parsed.
            if (tsr == null) return;
            byte[] buff = null;

            using (Form5_1 frm5b = new Form5_1())
            {
                try
                {
                    frm5b.txtPolicyID.Text = tsr.TimeStampToken.TimeStampInfo.Policy.ToString();

                    frm5b.txtHashOID.Text = tsr.TimeStampToken.TimeStampInfo.MessageImprintAlgOid.ToString();
                    frm5b.txtHashAlgName.Text = DralaDor.CryptoUtils.Common.GetAlgByOID(frm5b.txtHashOID.Text);
                    buff = tsr.TimeStampToken.TimeStampInfo.GetMessageImprintDigest();
                    frm5b.txtMsgBase64.Text = Convert.ToBase64String(buff);
                    frm5b.txtMsgHex.Text = Utils.ConvertBytesToHex(ref buff, " ");

                    // The serial is the signed big-endian byte form, so a serial whose top bit is
                    // set carries a leading zero byte in the hex.
                    buff = tsr.TimeStampToken.TimeStampInfo.SerialNumber.ToByteArray();
                    frm5b.txtSerNum.Text = "0x" + Utils.ConvertBytesToHex(ref buff, "");

                    frm5b.txtTimeStamp.Text = tsr.TimeStampToken.TimeStampInfo.GenTime.ToString("dd-MM-yy HH:mm:ss") + " (GMT)";
                    // The null-conditional operators keep a response without an accuracy field, or
                    // without its seconds part, from throwing here.
                    buff = tsr.TimeStampToken.TimeStampInfo.Accuracy?.Seconds?.PositiveValue.ToByteArray();    // accuracy is optional

                    // Unlike the main view, commas are not split onto new lines here.
                    frm5b.txtIssuer.Text = DralaDor.CryptoUtils.Common.OIDTextReplacer(tsr.TimeStampToken.SignerID.IssuerAsString + "\r\n") .Replace("\\", "");
                }
                catch
                {
                   // On failure the raw bytes are dropped, the text boxes are blanked and the
                   // details dialog is not shown.
                   tsResp = null;

                    switch (Vars.Sys.LangIndex)
                    {
                        case 0: MessageBox.Show("Невалиден TimeStamp отговор.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Information); break;
                        case 1: MessageBox.Show("Invalid TimeStamp response.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Information); break;
                    }
                    FormReset(); 
                    return;
                }
                finally
                {
                    // Runs on both the normal path and the early return from the catch.
                    buff = null;
                }

                frm5b.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                frm5b.ShowInTaskbar = false;
                // Shown modally, centred on this form and kept out of the taskbar.
                frm5b.ShowDialog();
            }
        }

        private void FormReset()
        {
            txtTimeStamp.Text = "";
            txtIssuer.Text = "";
        }

        private void FormLangSet()
        {
            // Index 0 sets Bulgarian captions and 1 English; the same two cases are used by every
            // message in the form.
            switch (Vars.Sys.LangIndex)
            {
                case 0:
                    grpTSAresp.Text = " Проверка на TimeStamp отговор: ";
                    btnLoad.Text = "Зареди";
                    btnValidate.Text = "Валидирай";
                    btnCancel.Text = "Затвори";
                    lblTimeStamp.Text = "Заверено време:";
                    lblIssuer.Text = "Информация за издателя:";

                    lnkDetails.Text = "Детайли...";
                    lnkTsHelp.Text = "Информация за TimeStamp";
                    break;
                case 1:
                    grpTSAresp.Text = " Verification of TimeStamp response: ";
                    btnLoad.Text = "Load response";
                    btnValidate.Text = "Verification";
                    btnCancel.Text = "Close";
                    lblTimeStamp.Text = "TimeStamp:";
                    lblIssuer.Text = "Issuer details:";
                    lnkDetails.Text = "Details...";
                    lnkTsHelp.Text = "Help info for TimeStamp";
                    break;
                default:
                    // Any other language index closes the form, since there are no captions for
                    // it.
                    Close();
                    break;
            }
        }

        private void lnkTsHelp_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            using (FormHelp frmHelp = new FormHelp())
            {
                switch (Vars.Sys.LangIndex)
                {
                    case 0: frmHelp.lblHelp.Text = "TimeStamp удостоверява дата и час на представяне на хеш-идентификатор \nна подписан електронен документ. Удостоверението за време има сериен номер, \nсертифицира точната дата и час, в който клиентският електронен документ е \nрегистриран в TimeStamp сървъра на Доставчика."; break;
                    case 1: frmHelp.lblHelp.Text = "TimeStamp certifies the date and time of hash identificator of a signed \ndocument. The time certificate has a serial number, certified precise date \nand time when the client's electronic document is registered with the TimeStamp \nserver of the CA.";  break;
                }

                // Places the help box 30 pixels right of and 200 pixels below this form's top-left
                // corner, so it overlaps the lower part of the form.
                int x = this.Location.X + 30;
                int y = this.Location.Y + 200;

                frmHelp.Location = new Point(x, y);
                frmHelp.ShowDialog();
                
            }
        }

    }
}
