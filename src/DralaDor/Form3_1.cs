/*
 * Lets the user pick a certificate from the personal store and re-sign a file that was opened
 * elsewhere. The paths, file name, detached flag and CloseForm flag live on Form3 and are shared
 * with it. On load, LoadCertsFromStore fills the DataTable dt, with a blank placeholder first, and
 * binds it to the combo box, so a combo index always matches a dt row. The Sign button, the view
 * link and the selection handler all read that table. Before it uses a certificate, each action
 * calls CertStoreIsChanged and closes the form when that reports true.
 */
using System;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;

namespace DralaDor
{
    public partial class Form3_1 : Form
    {
        //Form3 3.1 - Re-sign file
        DataTable dt = new DataTable();
        /// <summary>
        /// The certificate viewer process started by the view link; kept so a later click or
        /// closing the form can kill it and delete its temp file.
        /// </summary>
        Process certViewProc = null;
        /// <summary>
        /// Raw bytes of the certificate last fetched for viewing; they are written to the temp file
        /// that the viewer opens.
        /// </summary>
        byte[] certBytes = null;

        public Form3_1()
        {
            InitializeComponent();
        }

        private void Form3_1_Load(object sender, EventArgs e)
        {
            this.Text = "Dorrinix - Tool";
            FormLangSet();

            // LoadCertsFromStore returns false both when the store read fails and when it finds no
            // certificates, and in either case the form closes at once.
            if (LoadCertsFromStore() == false)
            {
                Close();
                return;
            }
            else if (cmboCertSelect.Items.Count > 0) cmboCertSelect.SelectedIndex = 0;
        }

        /// <summary>
        /// Releases the table and, when a viewer was started, kills it before deleting the temp
        /// file, because the viewer may hold that file open; failures in either step are ignored.
        /// </summary>
        private void Form3_1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if ((dt != null))
            {
                dt.Dispose();
                dt = null;
            }
            this.certBytes = null;

            if (certViewProc != null)
            {
                try { certViewProc.Kill(); } catch { }
                certViewProc.Dispose();
                certViewProc = null;
                try { File.Delete(Vars.Sys.TempPath + Vars.Sys.CertViewTempName); } catch { }
            }

        }

        private void Form3_1_KeyPress(object sender, KeyPressEventArgs e)
        {
            // This works because KeyPreview is on, which lets the form see the key before the
            // focused control does.
            if (e.KeyChar == (char)Keys.Escape) this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnSign_Click(object sender, EventArgs e)
        {
            // SelectedValue is the row's Id column, so the placeholder row gives -1 and store rows
            // give their store index starting at 0.
            if (cmboCertSelect.SelectedIndex < 0) return;
            if ((int)cmboCertSelect.SelectedValue == -1)
            {
                switch (Vars.Sys.LangIndex)
                {
                    case 0: MessageBox.Show("Не сте избрали удостоверение.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Question); break;
                    case 1: MessageBox.Show("No selected certificate", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Question); break;
                    default: break;
                }
                return;
            }
            
            X509Certificate2 cert = null;
            // Fetches the certificate by store index, not by combo position; the table holds the
            // index, so row 2 gives index 1.
            CryptoUtils.CertUtils.GetSelvaliaCertFromStore((int)cmboCertSelect.SelectedValue, ref cert, CryptoUtils.CertUtils.CertificateStoreSelector.My);
            // If CertStoreIsChanged reports true, the form closes without signing, and the user
            // must reopen it to get a fresh list.
            if (CryptoUtils.CertUtils.CertStoreIsChanged(ref cert, cmboCertSelect.SelectedIndex, ref dt) == true)
            {
                cert.Reset();
                cert = null;
                Close();
                return;

            }
            if (cert == null) return;

            // Holds the existing signed message as read from Form3's path and name; the re-sign
            // step replaces it in place through ref.
            byte[] signedTmp = null;
            
            //Read SignedFile
            if (FileHelper.FileRead(Form3.FileSignedPath + Form3.FileSignedName, ref signedTmp) == false)
            {
                signedTmp = null;
                cert.Reset();
                cert = null;
                Close();
                return;
            }

            //Re-sign
            bool reSignResult = false;
            // For a detached signature, the signed content is a separate file in the same folder,
            // named by GetFileWithoutPkcsExtension applied to the signature's name; ReSignDetached
            // needs both byte arrays.
            if (Form3.SignatureDetached)
            {
                //signedDetached
                byte[] signedFileTmp = null;
                string signedFileName = Utils.GetFileWithoutPkcsExtension(Form3.FileSignedName);
                
                // Unlike a failed read of the signature file, a missing content file returns
                // without closing, so the user can pick another certificate or close.
                if (FileHelper.FileRead(Form3.FileSignedPath + signedFileName, ref signedFileTmp) == false)
                {
                    signedFileTmp = null;
                    signedFileName = null;
                    signedTmp = null;
                    cert.Reset();
                    cert = null;
                    return;
                }

                reSignResult = CryptoUtils.SignatureUtils.ReSignDetached(cert, ref signedTmp, ref signedFileTmp, Form3.SignatureDetached);
                
                if (reSignResult == false)
                {
                    signedFileTmp = null;
                    signedTmp = null;
                    cert.Reset();
                    cert = null;
                    return;
                }

                signedFileTmp = null;
            }
            else
            {
                //Not signedDetached
                reSignResult = CryptoUtils.SignatureUtils.ReSign(cert, ref signedTmp, Form3.SignatureDetached);
                // On failure the form stays open; only the local buffers and the certificate are
                // cleared.
                if (reSignResult == false)
                {
                    signedTmp = null;
                    cert.Reset();
                    cert = null;
                    return;
                }
            }

            //SaveFile
            SaveFileDialog saveFileSigned = new SaveFileDialog();
            // The dialog suggests the original signature name, so accepting it as offered
            // overwrites the source file.
            saveFileSigned.FileName = Form3.FileSignedName;
            saveFileSigned.Filter = "Signed or enveloped message (*.p7s;*.p7m)|*.p7s;*.p7m";
            switch (Vars.Sys.LangIndex)
            {
                case 0: saveFileSigned.Title = "Dorrinix - Tool, Подписан файл..."; break;
                case 1: saveFileSigned.Title = "Dorrinix - Tool, Signed file..."; break;
                default: break;
            }
            // A cancelled dialog, or a name the user cleared, writes nothing.
            if (saveFileSigned.ShowDialog() == DialogResult.Cancel || saveFileSigned.FileName == "")
            {
                signedTmp = null;
                Close();
                return;
            }

            // The chosen full path is split into folder and name and joined again for the write
            // and the success message.
            string saveFileSignedName = Utils.GetFileNameFromPath(saveFileSigned.FileName);
            string saveFileSignedPath = Utils.GetPathNoFileName(saveFileSigned.FileName);
            saveFileSigned.Dispose();
            saveFileSigned = null;

            //FileWrite
            if (FileHelper.FileWrite(saveFileSignedPath + saveFileSignedName, ref signedTmp) == true)
            {
                // Only a successful write sets CloseForm, which lets Form3 tell a completed
                // re-sign apart from a failed write or a cancel; this form closes in every case.
                Form3.CloseForm = true;
                signedTmp = null;
                switch (Vars.Sys.LangIndex)
                {
                    case 0: MessageBox.Show("Файлът е подписан: " + saveFileSignedPath + saveFileSignedName, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); break;
                    case 1: MessageBox.Show("File is signed: " + saveFileSignedPath + saveFileSignedName, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk); break;
                    default: break;
                }
            }
            
            signedTmp = null;
            saveFileSignedName = null;
            saveFileSignedPath = null;
            Close();
        }


        private void cmboCertSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmboCertSelect.SelectedIndex < 0) return;
            // Row 0 is the placeholder, so all three fields show empty.
            txtCertSerialNumber.Text = dt.Rows[cmboCertSelect.SelectedIndex].ItemArray[(int)Utils.DataTableColumn.SerialNumber].ToString();
            txtCertDN.Text = dt.Rows[cmboCertSelect.SelectedIndex].ItemArray[(int)Utils.DataTableColumn.Subject].ToString();
            txtCertValidPeriod.Text = dt.Rows[cmboCertSelect.SelectedIndex].ItemArray[(int)Utils.DataTableColumn.ValidFromTo].ToString();
        }

        /// <summary>
        /// Only one viewer is kept at a time: any earlier viewer is killed and its temp file
        /// deleted before a new one opens.
        /// </summary>
        private void lnkCertView_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            if(certViewProc != null)
            {
                FileHelper.FileDelete(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);
                try
                {
                    if (certViewProc.HasExited == false) certViewProc.Kill();
                }
                catch { }
                finally
                {
                    certViewProc.Dispose();
                    certViewProc = null;
                }
            }


            // Here the store index is derived as combo index minus one, since row k+1 holds store
            // certificate k; picking row 3 asks for certificate 2.
            if (CryptoUtils.CertUtils.GetSelvaliaCertFromStore(cmboCertSelect.SelectedIndex - 1, ref certBytes, CryptoUtils.CertUtils.CertificateStoreSelector.My) == false) certBytes = null;
            if (certBytes == null) return;
            // A certificate object is built from the bytes only so that CertStoreIsChanged can
            // check it against the table; it is reset right after.
            X509Certificate2 cert = new X509Certificate2(certBytes);
            if (CryptoUtils.CertUtils.CertStoreIsChanged(ref cert, cmboCertSelect.SelectedIndex, ref dt) == true)
            {
                cert.Reset();
                cert = null;
                Close();
                return;

            }
            cert.Reset();
            cert = null;

            try
            {
                // The bytes are written under a fixed temp name, which is why the previous viewer
                // must be stopped first.
                if (FileHelper.FileWrite(Vars.Sys.TempPath + Vars.Sys.CertViewTempName, ref certBytes) == false) return;
                // Starts the temp file by path, so whatever program the system associates with its
                // extension shows the certificate.
                certViewProc = System.Diagnostics.Process.Start(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);
            }
            catch (Exception ex)
            {
                switch (Vars.Sys.LangIndex)
                {
                    case 0:
                    MessageBox.Show("Грешка при опит да бъде записан файл, причина:" + "\n" + (ex).Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    break;
                    case 1:
                    MessageBox.Show("Write file error:" + "\n" + (ex).Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    break;
                    default: break;
                }
            }
        }

        /// <summary>
        /// Returns true only when the store was read and held at least one certificate; only the
        /// empty-store case shows a message here.
        /// </summary>
        private bool LoadCertsFromStore()
        {

            bool result = true;
            CryptoUtils.CertUtils.CertStoreHelper certStore = new CryptoUtils.CertUtils.CertStoreHelper();
            if(certStore.ReadCertStore(CryptoUtils.CertUtils.CertFilter.SelvaliaCertificates, CryptoUtils.CertUtils.CertificateStoreSelector.My) == false)
            {
                result = false;
            }
            else if (certStore.CertsCount == 0) 
            {
                result = false;
                switch (Vars.Sys.LangIndex)
                {
                    case 0: MessageBox.Show("Няма намерени удостоверения издадени от Dorrinix", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation); break;
                    case 1: MessageBox.Show("Not foundet Dorrinix certificates.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation); break;
                    default: break;
                }
            }
            else
            {
                
                // GetCertTable prepares dt with the columns indexed by Utils.DataTableColumn; the
                // rows below fill those columns by position.
                Utils.GetCertTable(ref dt);
                //Празен ред - Item[0]
                DataRow row = null;
                string certDN = null;
                row = dt.NewRow();
                // Id -1 marks the placeholder row, which btnSign_Click rejects with a message.
                row[(int)Utils.DataTableColumn.Id] = -1;
                row[(int)Utils.DataTableColumn.DisplayName] = ""; row[(int)Utils.DataTableColumn.SerialNumber] = "";
                row[(int)Utils.DataTableColumn.Subject] = ""; row[(int)Utils.DataTableColumn.ValidFromTo] = ""; row[(int)Utils.DataTableColumn.Issuer] = "";
                dt.Rows.Add(row);

                //Данни за намерените удостоверения
                for (var i = 0; i < certStore.CertsCount; i++)
                {
                    certDN = certStore.GetCertificate(i).Subject;
                    row = dt.NewRow();
                    // Id holds the store index i, so table row i+1 maps back to store certificate
                    // i.
                    row[(int)Utils.DataTableColumn.Id] = i;
                    // The display name is the value after "CN=" up to the next comma in the
                    // subject.
                    row[(int)Utils.DataTableColumn.DisplayName] = Utils.GetValueFromString("CN=", ref certDN, ",");
                    row[(int)Utils.DataTableColumn.SerialNumber] = certStore.GetCertificate(i).SerialNumber;
                    // Each ", " separator becomes a line break, so the subject shows one attribute
                    // per line in the tall txtCertDN label.
                    row[(int)Utils.DataTableColumn.Subject] = certDN.Replace(", ", "\r\n");
                    // Both validity bounds are shown in UTC with a "(GMT)" tag, so the text does
                    // not depend on the local time zone.
                    row[(int)Utils.DataTableColumn.ValidFromTo] = certStore.GetCertificate(i).NotBefore.ToUniversalTime().ToString() + " (GMT) / " + certStore.GetCertificate(i).NotAfter.ToUniversalTime().ToString() + " (GMT)";
                    row[(int)Utils.DataTableColumn.Issuer] = certStore.GetCertificate(i).Issuer;
                    dt.Rows.Add(row);
                    row = null;
                    
                }

                //Data source за cmboCertSelect
                certStore.Dispose();
                certStore = null;
                // Items are cleared before DataSource is set, so the combo lists only the bound
                // rows.
                cmboCertSelect.Items.Clear();
                cmboCertSelect.DataSource = dt;
                cmboCertSelect.DisplayMember = dt.Columns[(int)Utils.DataTableColumn.DisplayName].ColumnName;
                cmboCertSelect.ValueMember = dt.Columns[(int)Utils.DataTableColumn.Id].ColumnName;
                // Setting index 0 picks the placeholder, which raises SelectedIndexChanged and
                // empties the three detail fields.
                cmboCertSelect.SelectedIndex = 0;
            }
            return result;
        }

        /// <summary>
        /// Overrides the designer captions with Bulgarian for language 0 or English for language 1.
        /// </summary>
        private void FormLangSet()
        {

            switch (Vars.Sys.LangIndex)
            {
                case 0:
                    grpbGetCert.Text = " Подписване: ";
                    lblCertSelect.Text = "Изберете удостоверение:";
                    lblCertValidPeriod.Text = "Период на валидност:";
                    lblCertSerialNumber.Text = "Сериен номер:";
                    lblCertDN.Text = "Публична част:";
                    lnkCertView.Text = "Виж Удостоверението:";
                    btnSign.Text = "Подпиши";
                    btnCancel.Text = "Затвори";
                    break;
                case 1:
                    grpbGetCert.Text = " Signing: ";
                    lblCertSelect.Text = "Choose certificate:";
                    lblCertValidPeriod.Text = "Period validity:";
                    lblCertSerialNumber.Text = "Serial Number:";
                    lblCertDN.Text = "Subject name:";
                    lnkCertView.Text = "Certificate:";
                    btnSign.Text = "Sign";
                    btnCancel.Text = "Close";
                    break;
                // Any other language index closes the form, because no captions exist for it.
                default: Close(); break;
            }

        }
    }
}
