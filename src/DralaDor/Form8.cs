/*
 * Runs a Windows Forms dialog that checks one X.509 certificate against its validity period, a
 * chain build and a certificate revocation list. The certificate comes from a user certificate
 * store or a .cer/.crt file, and the CRL is loaded online or from a .crl file. Store certificates
 * are listed in the DataTable dt, whose row 0 is a placeholder with Id -1, bound to the combo box.
 * The chosen certificate's raw bytes sit in CertBytes and the CRL bytes in crlBuffer, and the
 * handlers share both. btnCheck_Click runs GetCertificateInfo, then CheckCertChain, then
 * CheckCertificate, and reloads the list when CertUtils reports that the store changed. Texts
 * switch language on Vars.Sys.LangIndex, and the certificate viewer opens a temp copy of CertBytes
 * that FormClosing deletes.
 */
#region using

using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using static DralaDor.CryptoUtils;

#endregion

namespace DralaDor
{
    /// <summary>
    /// Form8 - Проверка на удостоверение
    /// </summary>
    public class Form8 : System.Windows.Forms.Form
    {
        #region Form UI Components Declarations

        /// <summary>
        /// Labels whose names start with txt are output fields that code fills and clears; those
        /// starting with lbl only carry captions set by FormLangSet.
        /// </summary>
        private System.Windows.Forms.GroupBox grpCertDetails;
        private System.Windows.Forms.LinkLabel lnkCertView;
        private System.Windows.Forms.Label txtCertValidPeriod;
        private System.Windows.Forms.Label txtCertDN;
        private System.Windows.Forms.Label txtCertSerialNumber;
        private System.Windows.Forms.Label lblCertValidPeriod;
        private System.Windows.Forms.Label lblCertDN;
        private System.Windows.Forms.Label lblCertSerialNumber;
        private System.Windows.Forms.Label lblCertSelect;
        /// <summary>
        /// Bound to dt by LoadCertsFromStore, so SelectedIndex is a row index and SelectedValue is
        /// that row's Id column: -1 for the placeholder row, otherwise the certificate's position
        /// in the store read.
        /// </summary>
        private System.Windows.Forms.ComboBox cmboCertSelect;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpCrl;
        private System.Windows.Forms.Label txtCrlPeriod;
        private System.Windows.Forms.LinkLabel lnkCrlSave;
        private System.Windows.Forms.RadioButton rdoBtnCertFile;
        private System.Windows.Forms.RadioButton rdoBtnCertStore;
        private System.Windows.Forms.Button btnCheck;
        private System.Windows.Forms.Label lblCertValid;
        private System.Windows.Forms.Label txtCertValid;
        private System.Windows.Forms.GroupBox grpCertGetFrom;
        private System.Windows.Forms.Label txtCheckChain;
        private System.Windows.Forms.Label lblCheckChain;
        private System.Windows.Forms.LinkLabel lnkCrlHelp;
        /// <summary>
        /// Checked by default, and its Checked state is passed to CertUtils.CheckCertInCRL to
        /// choose between fetching the CRL online and using crlBuffer.
        /// </summary>
        private System.Windows.Forms.RadioButton rdoCrlGetOnline;
        private System.Windows.Forms.RadioButton rdoCrlFromFile;
        private System.Windows.Forms.GroupBox grpCrlGetFrom;
        private System.Windows.Forms.Label txtCrlIssuer;
        private System.Windows.Forms.GroupBox grpStoreSelect;
        private System.Windows.Forms.RadioButton rdoStoreOther;
        private System.Windows.Forms.RadioButton rdoStoreMy;

        #endregion

        #region Local Variable Declarations

        /// <summary>
        /// Процес за преглед на удостоверението
        /// </summary>
        private Process certViewProc = null;

        /// <summary>
        /// Таблица с удостоверения
        /// </summary>
        private DataTable dt = new DataTable();

        /// <summary>
        /// Current certificate bytes
        /// </summary>
        private byte[] CertBytes = null;

        /// <summary>
        /// CRL buffer
        /// </summary>
        private byte[] crlBuffer = null;

        /// <summary>
        /// Частни променливи на контейнера за компоненти
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        public Form8()
        {
            InitializeComponent();
        }

        #region Handlers

        /// <summary>
        /// Language texts are set before the store read so that message boxes and captions are
        /// already localised; if LangIndex is neither 0 nor 1, FormLangSet closes the form.
        /// </summary>
        private void Form8_Load(object sender, System.EventArgs e)
        {
            // Задаване на текст в зависимост от езика
            FormLangSet();

            this.Text = "Dorrinix - Tool";

            // Четене сертификатите от хранилището
            if (!LoadCertsFromStore()) return;

            // LoadCertsFromStore already selects index 0 on success, which is the empty
            // placeholder row, so no certificate details are shown at first.
            if (cmboCertSelect.Items.Count > 0) cmboCertSelect.SelectedIndex = 0;
        }

        /// <summary>
        /// Releases everything the form holds; the temp file and viewer process are only touched
        /// when a viewer was started.
        /// </summary>
        private void Form8_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Clear the buffers
            crlBuffer = null;
            CertBytes = null;

            // Освобождаване на таблицата
            if (dt != null)
            {
                dt.Dispose();
                dt = null;
            }

            // Проверка дали е стартиран прегледът на удостоверението
            if (certViewProc != null)
            {
                // Изтриване на файла след прекъсване на процеса
                try
                {
                    // Deletion and Kill are each wrapped in an empty catch because the viewer may
                    // already have exited or the file may be locked or gone; closing must go on
                    // regardless.
                    File.Delete(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);
                }
                catch
                {
                }

                // Прекратяване на процеса ако е стартиран
                try
                {
                    certViewProc.Kill();
                }
                catch
                {
                }

                // Освобождаване
                certViewProc.Dispose();
                certViewProc = null;
            }
        }

        /// <summary>
        /// Works because KeyPreview is set in InitializeComponent, so the form sees Escape before
        /// the focused control does.
        /// </summary>
        private void Form8_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // се затваря при натиснат клавиш ESC
            if (e.KeyChar == (char)Keys.Escape) Close();
        }

        /// <summary>
        /// Събитие - промяна на избрението удостоверение
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">Event</param>
        private void cmboCertSelect_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Ако няма избран елемент пропускаме
            if (cmboCertSelect.SelectedIndex < 0) return;

            // Verification results belong to the previous selection, so they are cleared before
            // the new row's details are shown.
            txtCertValid.Text = "";
            txtCheckChain.Text = "";

            // The combo is bound to dt, so the selected index is also the row index. The columns
            // hold the serial number, the split subject and the period text written by
            // LoadCertsFromStore.
            txtCertSerialNumber.Text = dt.Rows[cmboCertSelect.SelectedIndex].ItemArray[(int)Utils.DataTableColumn.SerialNumber].ToString();
            txtCertDN.Text = dt.Rows[cmboCertSelect.SelectedIndex].ItemArray[(int)Utils.DataTableColumn.Subject].ToString();
            txtCertValidPeriod.Text = dt.Rows[cmboCertSelect.SelectedIndex].ItemArray[(int)Utils.DataTableColumn.ValidFromTo].ToString();
        }


        /// <summary>
        /// Събитие - natiskane butona Зaтвори
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">Event</param>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Събитие натиснат бутона Проверка
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCheck_Click(object sender, EventArgs e)
        {
            // Each check starts from empty result labels, so a failed step leaves its label blank
            // rather than showing an old result.
            txtCertValid.Text = "";
            txtCheckChain.Text = "";

            X509Certificate2 CertX509 = null;

            // Store path. The placeholder row has Id -1, so a negative SelectedValue means no
            // certificate was chosen. Rows 1..n carry Ids 0..n-1, which makes SelectedIndex - 1
            // the Id passed to GetCertificateFromStore; for example, selecting the third row
            // (index 2) asks for store item 1.
            if (!rdoBtnCertFile.Checked)
            {
                // Проверка дали е избран елемент.
                if ((int)cmboCertSelect.SelectedValue < 0)
                {
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            MessageBox.Show("Не сте избрали удостоверение.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Question);
                            break;
                        case 1:
                            MessageBox.Show("No selected certificate", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Question);
                            break;
                    }
                    return;
                }

                // Определяне от кое хранилище е да се зареди сертификата
                if (rdoStoreMy.Checked)
                {
                    // зарежда удост. от персонално хранилище
                    if (!CertUtils.GetCertificateFromStore(cmboCertSelect.SelectedIndex - 1, ref CertBytes, CertUtils.CertificateStoreSelector.My))
                    {
                        // A failed lookup leaves no certificate to check, so the bytes are dropped
                        // and the check ends without a message from this form.
                        CertBytes = null;
                        return;
                    }
                }
                else
                {
                    // зарежда удост. от хранилище на други хора
                    if (!CertUtils.GetCertificateFromStore(cmboCertSelect.SelectedIndex - 1, ref CertBytes, CertUtils.CertificateStoreSelector.OtherPeople))
                    {
                        CertBytes = null;
                        return;
                    }
                }

                if (CertBytes == null) return;
                CertX509 = new X509Certificate2(CertBytes);

                // Receives the parsed certificate, the row index (not the Id) and the table. When
                // it reports a change, the list on screen no longer matches the store: details are
                // cleared, the list is reloaded, and the form closes if the reload fails.
                if (CertUtils.CertStoreIsChanged(ref CertX509, cmboCertSelect.SelectedIndex, ref dt))
                {
                    // Нулиране
                    TxtCertReset();

                    // Заредя списъка с удостоверения
                    if (!LoadCertsFromStore()) Close();

                    return;
                }
            }
            else
            {
                // File path: CertBytes was filled when the file option was chosen; without it
                // there is nothing to check.
                if (CertBytes == null)
                {
                    // Нулиране
                    TxtCertReset();
                    return;
                }

                try
                {
                    CertX509 = new X509Certificate2(CertBytes);
                }
                catch (CryptographicException)
                {
                    // Bytes that are not a certificate are reported by GetCertificateInfo below.
                    CertX509 = null;
                }
            }

            // Заредя информация за удостоверението
            if (!GetCertificateInfo())
            {
                // GetCertificateInfo returns false for missing bytes, unparsable bytes or a
                // certificate outside its validity period. Only with no bytes in store mode is the
                // list reloaded.
                if (CertBytes == null)
                {
                    if (!rdoBtnCertFile.Checked)
                    {
                        if (!LoadCertsFromStore()) Close();
                    }
                }
            }
            else
            {
                // CertX509 is non-null here, because GetCertificateInfo has just parsed the same
                // CertBytes successfully. The chain result is written before the CRL result, and
                // both labels are independent.
                CheckCertChain(ref CertX509);
                CheckCertificate(ref CertBytes);

                // Reset releases the certificate's underlying handle; the CRL step works from
                // CertBytes, not from this object.
                CertX509.Reset();
                CertX509 = null;
            }
        }

        /// <summary>
        /// Събитие натиснат Запази CRL
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnkCrlSave_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Nothing to save until a CRL has been loaded from file or by the online check.
            if (crlBuffer == null) return;

            FileDialog fileDialog = new SaveFileDialog();

            fileDialog.FileName = "";
            fileDialog.Filter = "CRL (*.crl;)|*.crl;";

            switch (Vars.Sys.LangIndex)
            {
                case 0:
                    fileDialog.Title = "Dorrinix - Tool, Запази CRL...";
                    break;
                case 1:
                    fileDialog.Title = "Dorrinix - Tool, Save As CRL...";
                    break;
            }

            // The dialog is disposed in each branch. In the save branch the chosen name is copied
            // first so it outlives the dialog.
            if (fileDialog.ShowDialog() == DialogResult.Cancel)
            {
                fileDialog.Dispose();
                fileDialog = null;
            }
            else if (fileDialog.FileName == "")
            {
                fileDialog.Dispose();
                fileDialog = null;
            }
            else
            {
                string fileName = fileDialog.FileName;

                fileDialog.Dispose();
                fileDialog = null;
                // Writes the CRL bytes exactly as held in crlBuffer, whether they came from a file
                // or from CheckCertInCRL.
                FileHelper.FileWrite(fileName, ref crlBuffer);
            }
        }

        /// <summary>
        /// Събитие натиснат Виж Удостоверението
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnkCertView_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // проверка дали е стартиран прегледът на удостоверението
            if (certViewProc != null)
            {
                // Изтриване на файла след прекъсване на процеса
                FileHelper.FileDelete(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);

                // Any earlier viewer is stopped and its temp file removed first, so only one
                // viewer runs and the temp path can be rewritten. Errors from Kill are ignored
                // because the process may already be gone.
                try
                {
                    // Прекратяване на процеса ако е стартиран
                    if (!certViewProc.HasExited) certViewProc.Kill();
                }
                catch { }
                finally
                {
                    // Освобождаване
                    certViewProc.Dispose();
                    certViewProc = null;
                }
            }

            // In file mode this block is skipped and CertBytes still holds the bytes read by
            // rdoBtnCertFile_CheckedChanged.
            if (rdoBtnCertStore.Checked)
            {
                // Проверка дали е избран елемент.
                if ((int)cmboCertSelect.SelectedValue < 0)
                {
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            MessageBox.Show("Не сте избрали удостоверение.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            break;
                        case 1:
                            MessageBox.Show("No selected certificate", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            break;
                    }

                    return;
                }


                // Определяне от кое хранилище е да се зареди сертификата
                if (rdoStoreMy.Checked)
                {
                    // зарежда удост. от персонално хранилище
                    if (!CertUtils.GetCertificateFromStore(cmboCertSelect.SelectedIndex - 1, ref CertBytes, CertUtils.CertificateStoreSelector.My))
                    {
                        CertBytes = null;
                        return;
                    }
                }
                else
                {
                    // зарежда удост. от хранилище на други хора
                    if (!CertUtils.GetCertificateFromStore(cmboCertSelect.SelectedIndex - 1, ref CertBytes, CertUtils.CertificateStoreSelector.OtherPeople))
                    {
                        CertBytes = null;
                        return;
                    }
                }

                if (CertBytes == null) return;

                X509Certificate2 CertX509 = new X509Certificate2(CertBytes);
                // Same staleness test as in btnCheck_Click; here TxtFormReset clears the fields,
                // and certViewProc is already null after the block above.
                if (CertUtils.CertStoreIsChanged(ref CertX509, cmboCertSelect.SelectedIndex, ref dt))
                {
                    // Нулиране
                    TxtFormReset();
                    certViewProc = null;

                    // Заредя списъка с удостоверения
                    if (!LoadCertsFromStore()) Close();
                    return;
                }

                // The parsed copy was only needed for the staleness test; the viewer uses
                // CertBytes.
                CertX509.Reset();
                CertX509 = null;
            }

            if (CertBytes == null) return;

            // стартиране на прегледа на удостоверението
            try
            {
                // The bytes go to the same path that FormClosing and the next viewer launch
                // delete, then that file is opened through Process.Start.
                FileHelper.FileWrite(Vars.Sys.TempPath + Vars.Sys.CertViewTempName, ref CertBytes);

                certViewProc = Process.Start(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);
            }
            catch (Exception x)
            {

                // One catch covers both the write and the launch, so either failure is reported as
                // a file error and no viewer is recorded.
                switch (Vars.Sys.LangIndex)
                {
                    case 0:
                        MessageBox.Show("Грешка при опит да бъде записан файл, причина:\n" + x.Message,
                            "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        break;
                    case 1:
                        MessageBox.Show("Error while trying to write file, reason:\n" + x.Message,
                            "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        break;
                }
                return;
            }
        }

        /// <summary>
        /// Събитие натиснат Информация за CRL
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnkCrlHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The help dialog is modal and disposed after it closes; only its lblHelp text is set
            // here.
            FormHelp help = new FormHelp();

            switch (Vars.Sys.LangIndex)
            {
                case 0:
                    help.lblHelp.Text = "CRL (certificate revocation lists) е списък на анулираните или \n" +
                        "времено спрените удостоверения издадени от ДУУ, които са с \n" +
                        "преустановено действие или са анулирани преди изтичане на срока им на \n" +
                        "валидност. В него детайлно се посочва името на удостоверяващата \n" +
                        " организация издала удостоверението, датата на публикуване на списъка, \n" +
                        "датата на следващото обновяване на същия, серийните номера на \n" +
                        "aнулираните удостоверения и времето на включването им в списъка.";
                    break;
                case 1:
                    help.lblHelp.Text = "CRL (Certificate revocation list) is a list of revoked or \n" +
                        "temporarily not valid certificates which before their validity \n" +
                        "expires. The CRL contains the CA name, date of issue, date of the \n" +
                        "next CRL update, serial numbers of all revoked certificates and \n" +
                        "their revocation date.";
                    break;
            }

            // Places the help window relative to the form's top-left corner: a form at (100, 200)
            // puts it at (130, 320).
            int X = this.Location.X + 30;
            int Y = this.Location.Y + 120;

            help.Location = new Point(X, Y);
            help.ShowDialog();

            help.Dispose();
            help = null;
        }

        /// <summary>
        /// Събитие - избран Файл
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdoBtnCertFile_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires when the option is unchecked, and only the checked case
            // should open the file dialog.
            if (!rdoBtnCertFile.Checked) return;

            // Clears the details and unbinds the combo, so store entries are not shown while a
            // file is the source.
            TxtCertReset();

            FileDialog fileDialog = new OpenFileDialog();

            fileDialog.FileName = "";
            fileDialog.Filter = "Certificate (*.cer;*.crt)|*.cer;*.crt";

            switch (Vars.Sys.LangIndex)
            {
                case 0:
                    fileDialog.Title = "Dorrinix - Tool, Зареди удостоверение";
                    break;
                case 1:
                    fileDialog.Title = "Dorrinix - Tool, Load certificate";
                    break;
            }

            // On cancel or an empty name the store option is checked again, which raises
            // rdoBtnCertStore_CheckedChanged and reloads the store list.
            if (fileDialog.ShowDialog() == DialogResult.Cancel)
            {
                fileDialog.Dispose();
                fileDialog = null;

                // Избира се по подразбиране
                rdoBtnCertStore.Checked = true;
            }
            else if (fileDialog.FileName == "")
            {
                fileDialog.Dispose();
                fileDialog = null;

                // Избира се по подразбиране
                rdoBtnCertStore.Checked = true;
            }
            else
            {
                // The path is split by Utils and joined again for the read; the read uses the two
                // pieces concatenated.
                string fileName = Utils.GetFileNameFromPath(fileDialog.FileName);
                string filePath = Utils.GetPathNoFileName(fileDialog.FileName);

                fileDialog.Dispose();
                fileDialog = null;

                // If the read fails, the handler stops with the combo and store group still
                // enabled.
                if (!FileHelper.FileRead(filePath + fileName, ref CertBytes)) return;

                // Store selection is locked while a file is the source;
                // rdoBtnCertStore_CheckedChanged enables it again.
                cmboCertSelect.Enabled = false;
                grpStoreSelect.Enabled = false;

                // Shows serial number, subject and period at once; the result is not needed here
                // because the check button runs it again.
                GetCertificateInfo();
            }
        }

        /// <summary>
        /// Событие - избран My store
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdoStoreMy_CheckedChanged(object sender, System.EventArgs e)
        {
            // Both store options raise CheckedChanged when the choice moves, so a switch reloads
            // twice; each load reads whichever option rdoStoreMy.Checked shows at that moment.
            LoadCertsFromStore();
        }

        /// <summary>
        /// Событие - избран Other people store
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdoStoreOther_CheckedChanged(object sender, System.EventArgs e)
        {
            LoadCertsFromStore();
        }

        /// <summary>
        /// Събитие - избрано хранилище
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdoBtnCertStore_CheckedChanged(object sender, EventArgs e)
        {
            // No Checked test here, so it runs on both the check and the uncheck of the store
            // option, each time re-enabling the store controls and rereading the list.
            TxtCertReset();

            cmboCertSelect.Enabled = true;
            grpStoreSelect.Enabled = true;

            // Заредя списъка с удостоверения
            LoadCertsFromStore();
        }

        /// <summary>
        /// Събитие - избран файл от Зареди CRL от:
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdoCrlFromFile_CheckedChanged(object sender, EventArgs e)
        {
            // Ако не е избран - без действие
            if (!rdoCrlFromFile.Checked) return;

            // Drops any earlier CRL, including its buffer, before a new file is chosen.
            TxtCrlReset();

            FileDialog fileDialog = new OpenFileDialog();

            fileDialog.FileName = "";
            fileDialog.Filter = "Certificate Revocation List (*.crl)|*.crl";

            switch (Vars.Sys.LangIndex)
            {
                case 0:
                    fileDialog.Title = "Dorrinix - Tool, Зареди CRL";
                    break;
                case 1:
                    fileDialog.Title = "Dorrinix - Tool, Load CRL";
                    break;
            }

            // Cancel or an empty name returns to the online option, whose handler clears the CRL
            // fields again.
            if (fileDialog.ShowDialog() == DialogResult.Cancel)
            {
                fileDialog.Dispose();
                fileDialog = null;

                // Избира се по подразбиране
                rdoCrlGetOnline.Checked = true;
            }
            else if (fileDialog.FileName == "")
            {
                fileDialog.Dispose();
                fileDialog = null;

                // Избира се по подразбиране
                rdoCrlGetOnline.Checked = true;
            }
            else
            {
                string fileName = Utils.GetFileNameFromPath(fileDialog.FileName);
                string filePath = Utils.GetPathNoFileName(fileDialog.FileName);

                fileDialog.Dispose();
                fileDialog = null;

                // Прочитане от файл
                FileHelper.FileRead(filePath + fileName, ref crlBuffer);

                string subject = "";
                string period = "";

                // On success, period and subject come back by ref; on failure the fields and
                // buffer are cleared, so the save link stays inert.
                if (!CertUtils.GetCrlInfo(ref crlBuffer, ref period, ref subject))
                {
                    TxtCrlReset();
                }
                else
                {
                    txtCrlPeriod.Text = period;
                    // Each comma in the issuer name starts a new line so the multi-line label can
                    // show every part.
                    txtCrlIssuer.Text = subject.Replace(",", ",\n");

                    period = null;
                    subject = null;
                }
            }
        }

        /// <summary>
        /// Събитие - избран от сайта
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdoCrlGetOnline_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on both transitions of the online option, so switching CRL source either way
            // clears the shown CRL and buffer.
            TxtCrlReset();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Get and validate certificate from file
        /// </summary>
        /// <returns>bool</returns>
        private bool GetCertificateInfo()
        {
            // Works on the shared CertBytes, so it serves both the store path and the file path.
            if (CertBytes == null) return false;

            // Get certificate from file 
            X509Certificate2 CertX509;

            // A parse failure is shown to the user and counted as failure; no details are written
            // for unreadable bytes.
            try
            {
                CertX509 = new X509Certificate2(CertBytes);
            }
            catch (Exception x)
            {
                CertX509 = null;

                switch (Vars.Sys.LangIndex)
                {
                    case 0:
                        MessageBox.Show("Процеса е прекратен неочаквано, причина:\n" + x.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        break;
                    case 1:
                        MessageBox.Show("Process is terminated:\n" + x.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        break;
                }
                return false;
            }

            // Изтеглена информация
            txtCertValidPeriod.Text = CertX509.NotBefore.ToUniversalTime().ToString() + 
                " (GMT) / " + CertX509.NotAfter.ToUniversalTime().ToString() + " (GMT)";
            // Details are written before the date test, so an expired certificate still shows its
            // serial, subject and period.
            txtCertSerialNumber.Text = CertX509.SerialNumber;
            // Subject parts are put on separate lines for the tall details label; the same split
            // is used for store rows in LoadCertsFromStore.
            txtCertDN.Text = CertX509.Subject.Replace(", ", ", \r\n");

            // Проверка дали удостоверението е изтекло или все още не е влязло в сила
            if (CertX509.NotAfter < DateTime.Now || CertX509.NotBefore > DateTime.Now)
            {
                // Освобождаване
                CertX509.Reset();
                CertX509 = null;

                switch (Vars.Sys.LangIndex)
                {
                    case 0:
                        txtCertValid.Text = "Изтекло удостоверение";
                        break;
                    case 1:
                        txtCertValid.Text = "Certificate is expired";
                        break;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Зарежда удостоверения от хранилището
        /// </summary>
        /// <returns></returns>
        private bool LoadCertsFromStore()
        {
            // Create CertStoreHelper object
            CertUtils.CertStoreHelper certStoreHelper = new CertUtils.CertStoreHelper();

            if (rdoStoreMy.Checked)
            {
                // Четене на удостоверения от <User Certificates> 
                if (!certStoreHelper.ReadCertStore(CertUtils.CertFilter.AllCertificates, CertUtils.CertificateStoreSelector.My))
                {
                    return false;
                }
            }
            else
            {
                // Четене на удостоверения от <Other People> 
                if (!certStoreHelper.ReadCertStore(CertUtils.CertFilter.AllCertificates, CertUtils.CertificateStoreSelector.OtherPeople))
                {
                    return false;
                }
            }

            // Създаване на времева таблица с удостоверения
            Utils.GetCertTable(ref dt);

            // Освобождаване на променливи
            DataRow dtRow = null;
            // The list is being replaced, so bytes from an earlier selection must not outlive it.
            CertBytes = null;

            // обработка на хранилище
            string subject = null;

            // Placeholder row with Id -1 and empty text. It keeps index 0 empty, and the
            // Id-equals-index-minus-one rule used by the store lookups depends on it.
            dtRow = dt.NewRow();
            dtRow[(int)Utils.DataTableColumn.Id] = -1;
            dtRow[(int)Utils.DataTableColumn.DisplayName] = "";
            dtRow[(int)Utils.DataTableColumn.SerialNumber] = "";
            dtRow[(int)Utils.DataTableColumn.Subject] = "";
            dtRow[(int)Utils.DataTableColumn.ValidFromTo] = "";
            dtRow[(int)Utils.DataTableColumn.Issuer] = "";
            dt.Rows.Add(dtRow);

            for (int i = 0; i < certStoreHelper.CertsCount; i++)
            {
                // The subject is read once because GetValueFromString takes it by ref, and the
                // same variable is then split for the Subject column.
                subject = certStoreHelper.GetCertificate(i).Subject;

                dtRow = dt.NewRow();

                dtRow[(int)Utils.DataTableColumn.Id] = i;
                // The combo's display text comes from Utils.GetValueFromString given the marker
                // "CN=", the subject and a comma.
                dtRow[(int)Utils.DataTableColumn.DisplayName] = Utils.GetValueFromString("CN=", ref subject, ",");

                dtRow[(int)Utils.DataTableColumn.SerialNumber] = certStoreHelper.GetCertificate(i).SerialNumber;
                dtRow[(int)Utils.DataTableColumn.Subject] = subject.Replace(", ", ", \r\n");

                // Same period format as GetCertificateInfo, so a store row and a file certificate
                // show their dates the same way.
                dtRow[(int)Utils.DataTableColumn.ValidFromTo] = certStoreHelper.GetCertificate(i).NotBefore.ToUniversalTime().ToString() +
                    " (GMT) / " + certStoreHelper.GetCertificate(i).NotAfter.ToUniversalTime().ToString() + " (GMT)";

                dtRow[(int)Utils.DataTableColumn.Issuer] = certStoreHelper.GetCertificate(i).Issuer;

                dt.Rows.Add(dtRow);
                dtRow = null;
            }
            // The helper is disposed only after every row has been copied out of its certificates.
            certStoreHelper.Dispose();
            certStoreHelper = null;

            // DataSource is set again on every load, so the combo always shows the current table.
            // Items of a bound combo cannot be cleared, so the old binding is dropped first.
            cmboCertSelect.DataSource = null;
            cmboCertSelect.Items.Clear();
            cmboCertSelect.DataSource = dt;
            cmboCertSelect.DisplayMember = dt.Columns[(int)Utils.DataTableColumn.DisplayName].ColumnName;
            cmboCertSelect.ValueMember = dt.Columns[(int)Utils.DataTableColumn.Id].ColumnName;
            // Selecting index 0 raises SelectedIndexChanged for the placeholder row, which clears
            // the result labels and shows empty details.
            cmboCertSelect.SelectedIndex = 0;

            return true;
        }

        /// <summary>
        /// Сверяване на избраното удостоверение дали е издавано от ДУУ
        /// </summary>
        /// <param name="CertByte">byte[]</param>
        private void CheckCertificate(ref byte[] CertByte)
        {
            string crlPeriod = "";
            string crlSubject = "";

            string Time = "";

            // Сверяване на удостоверение срещу CRL
            if (!CertUtils.CheckCertInCRL(ref CertBytes, ref crlBuffer, rdoCrlGetOnline.Checked, ref crlPeriod, ref Time, ref crlSubject))
            {
                // Проверка дали е възникнала грешка при изтегляне информацията от интернет
                if ((crlPeriod == "") || (Time == "") || (crlSubject == ""))
                {
                    // Нулиране
                    TxtCrlReset();

                    rdoCrlGetOnline.Checked = true;

                    crlSubject = null;
                    Time = null;
                    crlPeriod = null;
                }
                else
                {
                    // Информация за CRL-а
                    txtCrlPeriod.Text = crlPeriod;

                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            txtCertValid.Text = "Прекратено удост. на " + Time;
                            break;
                        case 1:
                            txtCertValid.Text = "Revoked cert. on " + Time;
                            break;
                    }

                    crlPeriod = null;
                    Time = null;
                    txtCrlIssuer.Text = crlSubject.Replace(",", ", \n");
                }
            }
            else
            {
                // Информация за CRL-а
                txtCrlPeriod.Text = crlPeriod;
                txtCrlIssuer.Text = crlSubject.Replace(",", ", \n");

                crlPeriod = null;
                Time = null;

                switch (Vars.Sys.LangIndex)
                {
                    case 0:
                        txtCertValid.Text = "Удостоверението е валидно";
                        break;
                    case 1:
                        txtCertValid.Text = "Certificate is valid";
                        break;
                }

                crlPeriod = null;
                Time = null;
                crlSubject = null;
            }
        }

        /// <summary>
        /// Build cert chain
        /// </summary>
        /// <param name="CertByte">ref byte[]</param>
        private void CheckCertChain(ref byte[] CertByte)
        {
            X509Certificate2 CertX509;

            try
            {
                CertX509 = new X509Certificate2(CertBytes);
            }
            catch (Exception x)
            {
                CertX509 = null;

                switch (Vars.Sys.LangIndex)
                {
                    case 0:
                        MessageBox.Show("Процеса е прекратен неочаквано, причина:\n" + x.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        break;
                    case 1:
                        MessageBox.Show("Process is terminated:\n" + x.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        break;
                }
                return;
            }

            // Create certificate chain
            X509Chain xChain = new X509Chain();
            // Revocation is not checked during chain building, so Build does not go online for it;
            // revocation is left to CheckCertificate and the CRL.
            xChain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;

            // Check chain
            if (xChain.Build(CertX509))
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

            // Release
            xChain.Reset();
            xChain = null;

            CertX509.Reset();
            CertX509 = null;
        }

        /// <summary>
        /// Build cert chain
        /// </summary>
        /// <param name="CertX509">byref X509Certificate2</param>
        private void CheckCertChain(ref X509Certificate2 CertX509)
        {
            // Create certificate chain
            X509Chain xChain = new X509Chain();
            // As in the byte overload, revocation checking is off and the CRL step covers it.
            xChain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;

            // Check chain
            if (xChain.Build(CertX509))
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

            // Release
            xChain.Reset();
            xChain = null;
        }

        /// <summary>
        /// Нулиране на контролите
        /// </summary>
        private void TxtFormReset()
        {
            // Clears the certificate fields and the CRL period. It keeps the combo binding, the
            // CRL issuer and crlBuffer.
            txtCertValid.Text = "";
            txtCheckChain.Text = "";

            txtCertValidPeriod.Text = "";
            txtCrlPeriod.Text = "";
            txtCertSerialNumber.Text = "";
            txtCertDN.Text = "";
            txtCertValidPeriod.Text = "";
        }

        /// <summary>
        /// Нулиране на полетата от CRL
        /// </summary>
        private void TxtCrlReset()
        {
            // Clearing crlBuffer here also disables the save link until a new CRL is loaded.
            txtCrlPeriod.Text = "";
            txtCrlIssuer.Text = "";
            crlBuffer = null;
        }

        /// <summary>
        /// Нулиране на полетата от удостоверения
        /// </summary>
        private void TxtCertReset()
        {
            // Unbinding empties the combo; callers that need the list back call LoadCertsFromStore
            // afterwards.
            cmboCertSelect.DataSource = null;
            txtCertValid.Text = "";
            txtCheckChain.Text = "";

            txtCertValidPeriod.Text = "";
            txtCertSerialNumber.Text = "";
            txtCertDN.Text = "";
        }

        #region Задаване на текст в зависимост от езика

        /// <summary>
        /// Sets every caption for the two supported language indexes. Any other index closes the
        /// form, and Form8_Load then stops before the store read only if that read fails.
        /// </summary>
        private void FormLangSet()
        {
            switch (Vars.Sys.LangIndex)
            {
                case 0: // BG
                    grpCertGetFrom.Text = "Зареждане на удостоверение за валидация от:";
                    grpStoreSelect.Text = "Избор на хранилище за удостоверения:";
                    rdoStoreMy.Text = "Персонално хранилище";
                    rdoStoreOther.Text = "Хранилище за други удостоверения";
                    lblCertValid.Text = "Проверка на удостоверение:";
                    lblCheckChain.Text = "Удостоверителна верига:";
                    grpCrlGetFrom.Text = "Зареждане на CRL от:";
                    lnkCrlHelp.Text = "Информация за CRL";
                    rdoCrlFromFile.Text = "Файл";
                    rdoCrlGetOnline.Text = "Сайта на ДУУ";
                    grpCrl.Text = "CRL:";
                    lnkCrlSave.Text = "Запази CRL";
                    grpCertDetails.Text = "Удостоверение:";
                    rdoBtnCertFile.Text = "Файл";
                    rdoBtnCertStore.Text = "Хранилището с удост.";
                    lblCertSelect.Text = "Изберете удостоверение:";
                    lblCertValidPeriod.Text = "Период на валидност:";
                    lblCertSerialNumber.Text = "Сериен номер:";
                    lblCertDN.Text = "Публична част:";
                    lnkCertView.Text = "Виж Удостоверението:";
                    btnCheck.Text = "Проверка";
                    btnCancel.Text = "Затвори";
                    break;
                case 1: // EN
                    grpCertGetFrom.Text = "Certificate for validation loading from:";
                    grpStoreSelect.Text = "Certificate store select:";
                    rdoStoreMy.Text = "My certificate store";
                    rdoStoreOther.Text = "Other people certificate store";
                    lblCertValid.Text = "Certificate verification:";
                    lblCheckChain.Text = "Certificate chain:";
                    grpCrlGetFrom.Text = "CRL loading from:";
                    lnkCrlHelp.Text = "Help info for CRL";
                    rdoCrlFromFile.Text = "File";
                    rdoCrlGetOnline.Text = "Online from http";
                    grpCrl.Text = "CRL:";
                    lnkCrlSave.Text = "Save CRL";
                    grpCertDetails.Text = "Certificate:";
                    rdoBtnCertFile.Text = "File";
                    rdoBtnCertStore.Text = "Certificate store";
                    lblCertSelect.Text = "Choose certificate:";
                    lblCertValidPeriod.Text = "Period validity:";
                    lblCertSerialNumber.Text = "Serial Number:";
                    lblCertDN.Text = "Subject name:";
                    lnkCertView.Text = "Certificate:";
                    btnCheck.Text = "Check";
                    btnCancel.Text = "Close";
                    break;
                default:
                    Close();
                    break;
            }
        }
        #endregion

        #endregion
        #region Windows Form Designer generated code 
        
        /// <summary>
        /// Освобождаване на използваните ресурси.
        /// </summary>
        /// <param name="disposing">true, ако управляваните ресурси трябва да бъдат освободени; в противен случай - false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; dt, the buffers and the viewer process
            // are released in Form8_FormClosing.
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
        /// Designer layout and event wiring. In each default option (certificate store, online CRL,
        /// personal store), Checked is set before the CheckedChanged handler is attached, so
        /// construction raises none of them and the first list load comes from Form8_Load.
        /// KeyPreview lets Escape reach Form8_KeyPress.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form8));
            this.rdoBtnCertFile = new System.Windows.Forms.RadioButton();
            this.rdoBtnCertStore = new System.Windows.Forms.RadioButton();
            this.grpCertDetails = new System.Windows.Forms.GroupBox();
            this.txtCheckChain = new System.Windows.Forms.Label();
            this.lblCheckChain = new System.Windows.Forms.Label();
            this.lblCertValid = new System.Windows.Forms.Label();
            this.txtCertValid = new System.Windows.Forms.Label();
            this.lblCertSelect = new System.Windows.Forms.Label();
            this.cmboCertSelect = new System.Windows.Forms.ComboBox();
            this.lnkCertView = new System.Windows.Forms.LinkLabel();
            this.txtCertValidPeriod = new System.Windows.Forms.Label();
            this.txtCertDN = new System.Windows.Forms.Label();
            this.txtCertSerialNumber = new System.Windows.Forms.Label();
            this.lblCertValidPeriod = new System.Windows.Forms.Label();
            this.lblCertDN = new System.Windows.Forms.Label();
            this.lblCertSerialNumber = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnCheck = new System.Windows.Forms.Button();
            this.grpCrl = new System.Windows.Forms.GroupBox();
            this.txtCrlIssuer = new System.Windows.Forms.Label();
            this.lnkCrlSave = new System.Windows.Forms.LinkLabel();
            this.txtCrlPeriod = new System.Windows.Forms.Label();
            this.lnkCrlHelp = new System.Windows.Forms.LinkLabel();
            this.grpCertGetFrom = new System.Windows.Forms.GroupBox();
            this.rdoCrlGetOnline = new System.Windows.Forms.RadioButton();
            this.rdoCrlFromFile = new System.Windows.Forms.RadioButton();
            this.grpCrlGetFrom = new System.Windows.Forms.GroupBox();
            this.grpStoreSelect = new System.Windows.Forms.GroupBox();
            this.rdoStoreOther = new System.Windows.Forms.RadioButton();
            this.rdoStoreMy = new System.Windows.Forms.RadioButton();
            this.grpCertDetails.SuspendLayout();
            this.grpCrl.SuspendLayout();
            this.grpCertGetFrom.SuspendLayout();
            this.grpCrlGetFrom.SuspendLayout();
            this.grpStoreSelect.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdoBtnCertFile
            // 
            this.rdoBtnCertFile.AutoSize = true;
            this.rdoBtnCertFile.CausesValidation = false;
            this.rdoBtnCertFile.Location = new System.Drawing.Point(10, 19);
            this.rdoBtnCertFile.Name = "rdoBtnCertFile";
            this.rdoBtnCertFile.Size = new System.Drawing.Size(54, 17);
            this.rdoBtnCertFile.TabIndex = 2;
            this.rdoBtnCertFile.Text = "Файл";
            this.rdoBtnCertFile.UseVisualStyleBackColor = true;
            this.rdoBtnCertFile.CheckedChanged += new System.EventHandler(this.rdoBtnCertFile_CheckedChanged);
            // 
            // rdoBtnCertStore
            // 
            this.rdoBtnCertStore.AutoSize = true;
            this.rdoBtnCertStore.CausesValidation = false;
            this.rdoBtnCertStore.Checked = true;
            this.rdoBtnCertStore.Location = new System.Drawing.Point(220, 19);
            this.rdoBtnCertStore.Name = "rdoBtnCertStore";
            this.rdoBtnCertStore.Size = new System.Drawing.Size(180, 17);
            this.rdoBtnCertStore.TabIndex = 1;
            this.rdoBtnCertStore.TabStop = true;
            this.rdoBtnCertStore.Text = "Зареди удост. от хранилището";
            this.rdoBtnCertStore.UseVisualStyleBackColor = true;
            this.rdoBtnCertStore.CheckedChanged += new System.EventHandler(this.rdoBtnCertStore_CheckedChanged);
            // 
            // grpCertDetails
            // 
            this.grpCertDetails.CausesValidation = false;
            this.grpCertDetails.Controls.Add(this.txtCheckChain);
            this.grpCertDetails.Controls.Add(this.lblCheckChain);
            this.grpCertDetails.Controls.Add(this.lblCertValid);
            this.grpCertDetails.Controls.Add(this.txtCertValid);
            this.grpCertDetails.Controls.Add(this.lblCertSelect);
            this.grpCertDetails.Controls.Add(this.cmboCertSelect);
            this.grpCertDetails.Controls.Add(this.lnkCertView);
            this.grpCertDetails.Controls.Add(this.txtCertValidPeriod);
            this.grpCertDetails.Controls.Add(this.txtCertDN);
            this.grpCertDetails.Controls.Add(this.txtCertSerialNumber);
            this.grpCertDetails.Controls.Add(this.lblCertValidPeriod);
            this.grpCertDetails.Controls.Add(this.lblCertDN);
            this.grpCertDetails.Controls.Add(this.lblCertSerialNumber);
            this.grpCertDetails.Location = new System.Drawing.Point(483, 0);
            this.grpCertDetails.Name = "grpCertDetails";
            this.grpCertDetails.Size = new System.Drawing.Size(541, 390);
            this.grpCertDetails.TabIndex = 1;
            this.grpCertDetails.TabStop = false;
            this.grpCertDetails.Text = "Удостоверение:";
            // 
            // txtCheckChain
            // 
            this.txtCheckChain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtCheckChain.CausesValidation = false;
            this.txtCheckChain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.txtCheckChain.Location = new System.Drawing.Point(183, 67);
            this.txtCheckChain.Name = "txtCheckChain";
            this.txtCheckChain.Size = new System.Drawing.Size(352, 20);
            this.txtCheckChain.TabIndex = 26;
            this.txtCheckChain.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCheckChain
            // 
            this.lblCheckChain.CausesValidation = false;
            this.lblCheckChain.Location = new System.Drawing.Point(6, 67);
            this.lblCheckChain.Name = "lblCheckChain";
            this.lblCheckChain.Size = new System.Drawing.Size(171, 16);
            this.lblCheckChain.TabIndex = 25;
            this.lblCheckChain.Text = "Удостоверителна верига:";
            this.lblCheckChain.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCertValid
            // 
            this.lblCertValid.CausesValidation = false;
            this.lblCertValid.Location = new System.Drawing.Point(6, 43);
            this.lblCertValid.Name = "lblCertValid";
            this.lblCertValid.Size = new System.Drawing.Size(171, 16);
            this.lblCertValid.TabIndex = 22;
            this.lblCertValid.Text = "Проверка на удостоверение:";
            this.lblCertValid.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtCertValid
            // 
            this.txtCertValid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtCertValid.CausesValidation = false;
            this.txtCertValid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.txtCertValid.Location = new System.Drawing.Point(183, 43);
            this.txtCertValid.Name = "txtCertValid";
            this.txtCertValid.Size = new System.Drawing.Size(352, 20);
            this.txtCertValid.TabIndex = 21;
            this.txtCertValid.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCertSelect
            // 
            this.lblCertSelect.CausesValidation = false;
            this.lblCertSelect.Location = new System.Drawing.Point(6, 19);
            this.lblCertSelect.Name = "lblCertSelect";
            this.lblCertSelect.Size = new System.Drawing.Size(171, 16);
            this.lblCertSelect.TabIndex = 21;
            this.lblCertSelect.Text = "Изберете удостоверение:";
            this.lblCertSelect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmboCertSelect
            // 
            this.cmboCertSelect.CausesValidation = false;
            this.cmboCertSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmboCertSelect.Location = new System.Drawing.Point(183, 19);
            this.cmboCertSelect.Name = "cmboCertSelect";
            this.cmboCertSelect.Size = new System.Drawing.Size(352, 21);
            this.cmboCertSelect.TabIndex = 20;
            this.cmboCertSelect.SelectedIndexChanged += new System.EventHandler(this.cmboCertSelect_SelectedIndexChanged);
            // 
            // lnkCertView
            // 
            this.lnkCertView.CausesValidation = false;
            this.lnkCertView.Location = new System.Drawing.Point(6, 364);
            this.lnkCertView.Name = "lnkCertView";
            this.lnkCertView.Size = new System.Drawing.Size(171, 16);
            this.lnkCertView.TabIndex = 19;
            this.lnkCertView.TabStop = true;
            this.lnkCertView.Text = "Виж Удостоверението";
            this.lnkCertView.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkCertView.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCertView_LinkClicked);
            // 
            // txtCertValidPeriod
            // 
            this.txtCertValidPeriod.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtCertValidPeriod.CausesValidation = false;
            this.txtCertValidPeriod.Location = new System.Drawing.Point(183, 92);
            this.txtCertValidPeriod.Name = "txtCertValidPeriod";
            this.txtCertValidPeriod.Size = new System.Drawing.Size(352, 20);
            this.txtCertValidPeriod.TabIndex = 18;
            this.txtCertValidPeriod.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtCertDN
            // 
            this.txtCertDN.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtCertDN.CausesValidation = false;
            this.txtCertDN.Location = new System.Drawing.Point(183, 140);
            this.txtCertDN.Name = "txtCertDN";
            this.txtCertDN.Size = new System.Drawing.Size(352, 240);
            this.txtCertDN.TabIndex = 17;
            // 
            // txtCertSerialNumber
            // 
            this.txtCertSerialNumber.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtCertSerialNumber.CausesValidation = false;
            this.txtCertSerialNumber.Location = new System.Drawing.Point(183, 116);
            this.txtCertSerialNumber.Name = "txtCertSerialNumber";
            this.txtCertSerialNumber.Size = new System.Drawing.Size(352, 20);
            this.txtCertSerialNumber.TabIndex = 16;
            this.txtCertSerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCertValidPeriod
            // 
            this.lblCertValidPeriod.CausesValidation = false;
            this.lblCertValidPeriod.Location = new System.Drawing.Point(6, 92);
            this.lblCertValidPeriod.Name = "lblCertValidPeriod";
            this.lblCertValidPeriod.Size = new System.Drawing.Size(171, 16);
            this.lblCertValidPeriod.TabIndex = 15;
            this.lblCertValidPeriod.Text = "Период на валидност:";
            this.lblCertValidPeriod.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCertDN
            // 
            this.lblCertDN.CausesValidation = false;
            this.lblCertDN.Location = new System.Drawing.Point(6, 140);
            this.lblCertDN.Name = "lblCertDN";
            this.lblCertDN.Size = new System.Drawing.Size(171, 16);
            this.lblCertDN.TabIndex = 14;
            this.lblCertDN.Text = "Публича част:";
            this.lblCertDN.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCertSerialNumber
            // 
            this.lblCertSerialNumber.CausesValidation = false;
            this.lblCertSerialNumber.Location = new System.Drawing.Point(6, 116);
            this.lblCertSerialNumber.Name = "lblCertSerialNumber";
            this.lblCertSerialNumber.Size = new System.Drawing.Size(171, 16);
            this.lblCertSerialNumber.TabIndex = 13;
            this.lblCertSerialNumber.Text = "Сериен номер:";
            this.lblCertSerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnCancel
            // 
            this.btnCancel.CausesValidation = false;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(904, 396);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(120, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Затвори";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnCheck
            // 
            this.btnCheck.CausesValidation = false;
            this.btnCheck.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCheck.Location = new System.Drawing.Point(8, 396);
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.Size = new System.Drawing.Size(133, 23);
            this.btnCheck.TabIndex = 7;
            this.btnCheck.Text = "Проверка";
            this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
            // 
            // grpCrl
            // 
            this.grpCrl.CausesValidation = false;
            this.grpCrl.Controls.Add(this.txtCrlIssuer);
            this.grpCrl.Controls.Add(this.lnkCrlSave);
            this.grpCrl.Controls.Add(this.txtCrlPeriod);
            this.grpCrl.Controls.Add(this.lnkCrlHelp);
            this.grpCrl.Location = new System.Drawing.Point(8, 164);
            this.grpCrl.Name = "grpCrl";
            this.grpCrl.Size = new System.Drawing.Size(469, 225);
            this.grpCrl.TabIndex = 11;
            this.grpCrl.TabStop = false;
            this.grpCrl.Text = "CRL:";
            // 
            // txtCrlIssuer
            // 
            this.txtCrlIssuer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtCrlIssuer.CausesValidation = false;
            this.txtCrlIssuer.Location = new System.Drawing.Point(132, 62);
            this.txtCrlIssuer.Name = "txtCrlIssuer";
            this.txtCrlIssuer.Size = new System.Drawing.Size(328, 154);
            this.txtCrlIssuer.TabIndex = 25;
            // 
            // lnkCrlSave
            // 
            this.lnkCrlSave.CausesValidation = false;
            this.lnkCrlSave.Location = new System.Drawing.Point(7, 200);
            this.lnkCrlSave.Name = "lnkCrlSave";
            this.lnkCrlSave.Size = new System.Drawing.Size(127, 16);
            this.lnkCrlSave.TabIndex = 23;
            this.lnkCrlSave.TabStop = true;
            this.lnkCrlSave.Text = "Запази CRL";
            this.lnkCrlSave.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lnkCrlSave.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCrlSave_LinkClicked);
            // 
            // txtCrlPeriod
            // 
            this.txtCrlPeriod.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtCrlPeriod.CausesValidation = false;
            this.txtCrlPeriod.Location = new System.Drawing.Point(132, 16);
            this.txtCrlPeriod.Name = "txtCrlPeriod";
            this.txtCrlPeriod.Size = new System.Drawing.Size(327, 37);
            this.txtCrlPeriod.TabIndex = 19;
            this.txtCrlPeriod.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lnkCrlHelp
            // 
            this.lnkCrlHelp.AutoSize = true;
            this.lnkCrlHelp.CausesValidation = false;
            this.lnkCrlHelp.Location = new System.Drawing.Point(7, 16);
            this.lnkCrlHelp.Name = "lnkCrlHelp";
            this.lnkCrlHelp.Size = new System.Drawing.Size(112, 13);
            this.lnkCrlHelp.TabIndex = 24;
            this.lnkCrlHelp.TabStop = true;
            this.lnkCrlHelp.Text = "Информация за CRL";
            this.lnkCrlHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCrlHelp_LinkClicked);
            // 
            // grpCertGetFrom
            // 
            this.grpCertGetFrom.CausesValidation = false;
            this.grpCertGetFrom.Controls.Add(this.rdoBtnCertStore);
            this.grpCertGetFrom.Controls.Add(this.rdoBtnCertFile);
            this.grpCertGetFrom.Location = new System.Drawing.Point(8, 0);
            this.grpCertGetFrom.Name = "grpCertGetFrom";
            this.grpCertGetFrom.Size = new System.Drawing.Size(469, 48);
            this.grpCertGetFrom.TabIndex = 9;
            this.grpCertGetFrom.TabStop = false;
            this.grpCertGetFrom.Text = "Зареждане на удостоверение за валидация от:";
            // 
            // rdoCrlGetOnline
            // 
            this.rdoCrlGetOnline.AutoSize = true;
            this.rdoCrlGetOnline.CausesValidation = false;
            this.rdoCrlGetOnline.Checked = true;
            this.rdoCrlGetOnline.Location = new System.Drawing.Point(220, 18);
            this.rdoCrlGetOnline.Name = "rdoCrlGetOnline";
            this.rdoCrlGetOnline.Size = new System.Drawing.Size(175, 17);
            this.rdoCrlGetOnline.TabIndex = 25;
            this.rdoCrlGetOnline.TabStop = true;
            this.rdoCrlGetOnline.Text = "Зареди CRL от сайта на ДУУ";
            this.rdoCrlGetOnline.UseVisualStyleBackColor = true;
            this.rdoCrlGetOnline.CheckedChanged += new System.EventHandler(this.rdoCrlGetOnline_CheckedChanged);
            // 
            // rdoCrlFromFile
            // 
            this.rdoCrlFromFile.AutoSize = true;
            this.rdoCrlFromFile.CausesValidation = false;
            this.rdoCrlFromFile.Location = new System.Drawing.Point(10, 18);
            this.rdoCrlFromFile.Name = "rdoCrlFromFile";
            this.rdoCrlFromFile.Size = new System.Drawing.Size(54, 17);
            this.rdoCrlFromFile.TabIndex = 26;
            this.rdoCrlFromFile.Text = "Файл";
            this.rdoCrlFromFile.UseVisualStyleBackColor = true;
            this.rdoCrlFromFile.CheckedChanged += new System.EventHandler(this.rdoCrlFromFile_CheckedChanged);
            // 
            // grpCrlGetFrom
            // 
            this.grpCrlGetFrom.CausesValidation = false;
            this.grpCrlGetFrom.Controls.Add(this.rdoCrlFromFile);
            this.grpCrlGetFrom.Controls.Add(this.rdoCrlGetOnline);
            this.grpCrlGetFrom.Location = new System.Drawing.Point(8, 110);
            this.grpCrlGetFrom.Name = "grpCrlGetFrom";
            this.grpCrlGetFrom.Size = new System.Drawing.Size(469, 48);
            this.grpCrlGetFrom.TabIndex = 12;
            this.grpCrlGetFrom.TabStop = false;
            this.grpCrlGetFrom.Text = "Зареждане на CRL от:";
            // 
            // grpStoreSelect
            // 
            this.grpStoreSelect.CausesValidation = false;
            this.grpStoreSelect.Controls.Add(this.rdoStoreOther);
            this.grpStoreSelect.Controls.Add(this.rdoStoreMy);
            this.grpStoreSelect.Location = new System.Drawing.Point(9, 54);
            this.grpStoreSelect.Name = "grpStoreSelect";
            this.grpStoreSelect.Size = new System.Drawing.Size(468, 50);
            this.grpStoreSelect.TabIndex = 13;
            this.grpStoreSelect.TabStop = false;
            this.grpStoreSelect.Text = "Избор на хранилище за удостоверения:";
            // 
            // rdoStoreOther
            // 
            this.rdoStoreOther.AutoSize = true;
            this.rdoStoreOther.CausesValidation = false;
            this.rdoStoreOther.Location = new System.Drawing.Point(219, 19);
            this.rdoStoreOther.Name = "rdoStoreOther";
            this.rdoStoreOther.Size = new System.Drawing.Size(208, 17);
            this.rdoStoreOther.TabIndex = 1;
            this.rdoStoreOther.Text = "Хранилище за други удостоверения";
            this.rdoStoreOther.UseVisualStyleBackColor = true;
            this.rdoStoreOther.CheckedChanged += new System.EventHandler(this.rdoStoreOther_CheckedChanged);
            // 
            // rdoStoreMy
            // 
            this.rdoStoreMy.AutoSize = true;
            this.rdoStoreMy.CausesValidation = false;
            this.rdoStoreMy.Checked = true;
            this.rdoStoreMy.Location = new System.Drawing.Point(9, 19);
            this.rdoStoreMy.Name = "rdoStoreMy";
            this.rdoStoreMy.Size = new System.Drawing.Size(146, 17);
            this.rdoStoreMy.TabIndex = 0;
            this.rdoStoreMy.TabStop = true;
            this.rdoStoreMy.Text = "Персонално хранилище";
            this.rdoStoreMy.UseVisualStyleBackColor = true;
            this.rdoStoreMy.CheckedChanged += new System.EventHandler(this.rdoStoreMy_CheckedChanged);
            // 
            // Form8
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.CausesValidation = false;
            this.ClientSize = new System.Drawing.Size(1030, 426);
            this.Controls.Add(this.grpStoreSelect);
            this.Controls.Add(this.grpCrlGetFrom);
            this.Controls.Add(this.grpCrl);
            this.Controls.Add(this.grpCertGetFrom);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnCheck);
            this.Controls.Add(this.grpCertDetails);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "Form8";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form8_FormClosing);
            this.Load += new System.EventHandler(this.Form8_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Form8_KeyPress);
            this.grpCertDetails.ResumeLayout(false);
            this.grpCrl.ResumeLayout(false);
            this.grpCrl.PerformLayout();
            this.grpCertGetFrom.ResumeLayout(false);
            this.grpCertGetFrom.PerformLayout();
            this.grpCrlGetFrom.ResumeLayout(false);
            this.grpCrlGetFrom.PerformLayout();
            this.grpStoreSelect.ResumeLayout(false);
            this.grpStoreSelect.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
