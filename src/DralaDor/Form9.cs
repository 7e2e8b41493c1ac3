/*
 * Lets the user sign an XML file with a certificate from the current user's personal store,
 * optionally followed by a timestamp step in Form6. LoadCertsFromStore fills the shared DataTable
 * dt with a blank placeholder row plus one row per filtered certificate, and binds it to the combo
 * box. Choosing a row updates the preview labels. The link writes the chosen certificate to a
 * temporary file and opens it in a process, which closing the form kills. The sign button picks
 * the file, applies an enveloped signature over the whole document with SignedXml and saves it as
 * a separate ".signed" copy.
 */
namespace DralaDor
{
    using System;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Cryptography.Xml;
    using System.Windows.Forms;
    using System.Xml;
    using static DralaDor.CryptoUtils;
    using static DralaDor.CryptoUtils.CertUtils;

    /// <summary>
    /// XML Signing UI class.
    /// </summary>
    public class Form9 : Form
    {
        private Button btnCancel;
        private Button btnSign;
        private GroupBox grpbSignXML;
        private CheckBox chkTS;
        private LinkLabel lnkCertView;
        private Label txtCertValidPeriod;
        private Label txtCertDN;
        private Label txtCertSerialNumber;
        private Label lblCertValidPeriod;
        private Label lblCertDN;
        private Label lblCertSerialNumber;
        private Label lblCertSelect;
        private ComboBox cmboCertSelect;
        /// <summary>
        /// Process opened on the temporary certificate file; it is kept so that a later click on
        /// the link, or closing the form, can kill it and delete that file.
        /// </summary>
        private Process certViewProc = null;
        /// <summary>
        /// Raw bytes of the certificate last sent to the viewer, filled by reference from
        /// CertUtils.GetSelvaliaCertFromStore.
        /// </summary>
        private byte[] certBytes = null;
        /// <summary>
        /// Rows bound to cmboCertSelect: row 0 is a placeholder with Id -1, and row k holds the
        /// store certificate with Id k-1, so combo index, row index and Id stay in step.
        /// </summary>
        DataTable dt = new DataTable();
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Load form (Initializes)
        /// </summary>
        public Form9()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Form load event handler.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">Events arguments.</param>
        private void Form9_Load(object sender, EventArgs e)
        {
            // Default caption; it is replaced below by the file name when a file was passed on the
            // command line.
            this.Text = "Dorrinix - Tool";
            // With a language index other than 0 or 1, FormLangSet calls Close, so the form shuts
            // before its certificates are listed.
            FormLangSet();

            // load from store
            if (!LoadCertsFromStore())
            {
                // Reached when the store cannot be read or holds no matching certificates;
                // LoadCertsFromStore has already shown any message.
                Close();
            }
            else
            {
                // The combo is bound to dt, so Items.Count counts the table's rows, placeholder
                // included.
                if (cmboCertSelect.Items.Count > 0)
                    cmboCertSelect.SelectedIndex = 0;

                // set text caption
                if (Vars.Sys.FileFromCmdLine != null) // if file is from command line
                    this.Text = Utils.GetFileNameFromPath(Vars.Sys.FileFromCmdLine) + ", Dorrinix - Tool";
            }
        }

        /// <summary>
        /// Form closing event handler.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">Events arguments.</param>
        private void Form9_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The table is released on close; only the shared fields and the viewer process need
            // clean-up here.
            if (dt != null)
                dt.Dispose(); dt = null;

            certBytes = null;

            // process cleanup
            if (certViewProc != null)
            {
                // delete temp file
                try { System.IO.File.Delete(Vars.Sys.TempPath + Vars.Sys.CertViewTempName); } catch { }

                // kill proces by force
                try { certViewProc.Kill(); } catch { }

                // free resource
                certViewProc.Dispose();
                // Cleared so no later handler uses a disposed process.
                certViewProc = null;
            }
        } // Form9_FormClosing

        /// <summary>
        /// KeyPress event handler.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">Events arguments.</param>
        private void Form9_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPreview lets the form see Escape before the focused control.
            if (e.KeyChar == (char)Keys.Escape)
                Close();
        } // Form9_KeyPress

        /// <summary>
        /// Event handler for cancel button click event.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">Events arguments.</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        } // btnCancel_Click

        /// <summary>
        /// Certificate select changed event handler.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">Events arguments.</param>
        private void cmboCertSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 while nothing is chosen, such as during rebinding. Because the
            // combo is bound straight to dt, its index is also the row index, so picking the
            // placeholder row 0 fills the three labels with empty strings.
            if (cmboCertSelect.SelectedIndex < 0)
                return;

            // preview selected certificate info:
            txtCertSerialNumber.Text = dt.Rows[cmboCertSelect.SelectedIndex].ItemArray[(int)Utils.DataTableColumn.SerialNumber].ToString();
            txtCertDN.Text = dt.Rows[cmboCertSelect.SelectedIndex].ItemArray[(int)Utils.DataTableColumn.Subject].ToString();
            txtCertValidPeriod.Text = dt.Rows[cmboCertSelect.SelectedIndex].ItemArray[(int)Utils.DataTableColumn.ValidFromTo].ToString();
        } // cmboCertSelect_SelectedIndexChanged

        /// <summary>
        /// Link label LinkClicked event handler.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">Events arguments.</param>
        private void lnkCertView_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // check if process is closed and close it
            if (certViewProc != null)
            {
                // delete certificate temp file
                FileHelper.FileDelete(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);
             
                // close windows certificate view process
                try
                {
                    // kill connect process
                    if (!certViewProc.HasExited)
                        certViewProc.Kill();
                }
                catch { }
                finally
                {
                    // Placed in finally so the handle is released and the field cleared even when
                    // Kill throws, for example when the process is already gone. A new viewer can
                    // then start cleanly.
                    certViewProc.Dispose();
                    certViewProc = null;
                }
            }

            // get bytes from certificate
            if (!CertUtils.GetSelvaliaCertFromStore(cmboCertSelect.SelectedIndex - 1, ref certBytes, CertUtils.CertificateStoreSelector.My))
                certBytes = null;

            // check certificate bytes
            if (certBytes == null)
                return; // error

            // check if certificate store is changed
            X509Certificate2 cert = new X509Certificate2(certBytes);

            // The argument SelectedIndex - 1 above is the row's Id: combo row 2 gives store index
            // 1. When CertStoreIsChanged reports true for that certificate and row, the form
            // closes instead of showing it.
            if (CertUtils.CertStoreIsChanged(ref cert, cmboCertSelect.SelectedIndex, ref dt))
            {
                // Reset releases the certificate object's resources. The viewer needs only
                // certBytes, so the object is reset on both paths.
                cert.Reset();
                cert = null;

                Close();
                return; // close form
            }

            // Same clean-up as the closing branch; certBytes still holds the data written to the
            // temporary file below.
            cert.Reset();
            cert = null;

            // save certificate bytes to temporary file in temporary directory
            try
            {
                // write file
                if (!FileHelper.FileWrite(Vars.Sys.TempPath + Vars.Sys.CertViewTempName, ref certBytes))
                    return;

                // run process
                certViewProc = Process.Start(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);
            }
            catch(Exception ex)
            {
                // Messages exist only for index 0 (Bulgarian) and 1 (English); with any other
                // index the error is dropped silently.
                switch (Vars.Sys.LangIndex)
                {
                    case 0: MessageBox.Show("Грешка при опит да бъде записан файл, причина:\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning); break;
                    case 1: MessageBox.Show("Write file error:\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning); break;
                }
            } // display preview cert. with windows dialog
        } // lnkCertView_LinkClicked

        /// <summary>
        /// Event handler for sign button click event.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">Events arguments.</param>
        private void btnSign_Click(object sender, EventArgs e)
        {
            // Nothing is selected, for example while the combo is empty, so there is nothing to
            // sign.
            if (cmboCertSelect.SelectedIndex < 0)
                return;

            // certificate is ok but not selected!
            if ((int)cmboCertSelect.SelectedValue == -1)
            {
                // SelectedValue is the Id column (ValueMember), so -1 means the blank placeholder
                // row is chosen rather than a real certificate.
                switch (Vars.Sys.LangIndex)
                {
                    case 0: MessageBox.Show("Не сте избрали удостоверение.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Question); break;
                    case 1: MessageBox.Show("No selected certificate", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Question); break;
                }

                return;
            } // no selected certificate

            // get all variables needed from program
            string fileName;
            string filePath;
            string signFileName;
            long fileLen;
            XmlDocument xmlDoc;
            X509Certificate2 cert;
            AsymmetricAlgorithm priv;
            RSACryptoServiceProvider rsa;
            SignedXml signedXml;
            Form6 form6;

            // check if file is from command line (from file association)
            if (Vars.Sys.FileFromCmdLine == null)
            {
                // select file and get path and name
                FileDialog fd = new OpenFileDialog();
                // Starts empty so a cancelled dialog leaves FileName as "" and the check below
                // ends the method; the dialog's result itself is not read.
                fd.FileName = "";

                switch (Vars.Sys.LangIndex)
                {
                    case 0: fd.Title = "Dorrinix - Tool, Файл за подписване..."; break;
                    case 1: fd.Title = "Dorrinix - Tool, File for signing..."; break;
                }

                // Only .xml files are offered, and CheckFileExists rejects names typed in that do
                // not exist.
                fd.Filter = "XML Files (*.xml)|*.xml";
                fd.CheckFileExists = true;
                fd.ShowDialog();

                if (fd.FileName == "")
                    return;

                // From here on, folder and name are joined by plain string concatenation, as in
                // filePath + fileName.
                fileName = Utils.GetFileNameFromPath(fd.FileName);
                filePath = Utils.GetPathNoFileName(fd.FileName);

                fd.Dispose();
                fd = null;
            }
            else // if file is from command line (from file association)
            {
                // The file given on the command line is used directly, without a dialog.
                fileName = Utils.GetFileNameFromPath(Vars.Sys.FileFromCmdLine);
                filePath = Utils.GetPathNoFileName(Vars.Sys.FileFromCmdLine);

                // Disabling the button means a command-line file is signed once per opening of
                // this form.
                btnSign.Enabled = false;
            }

            // Caption now shows the file being signed, for both the dialog and command-line paths.
            this.Text = fileName + ", Dorrinix - Tool";
            // Example: "invoice.xml" gives "invoice.signed.xml" and "A.XML" gives "A.signed.XML", so
            // the signed copy never takes the source file's name.
            signFileName = System.IO.Path.GetFileNameWithoutExtension(fileName) + ".signed" + System.IO.Path.GetExtension(fileName);

            // if signed file with same name exist
            if (FileHelper.FileExist(filePath + signFileName))
            {
                // Only an explicit No stops here. Any other result, including None when no message
                // was shown, carries on, and xmlDoc.Save later replaces the existing signed file.
                DialogResult dr = DialogResult.None;

                switch (Vars.Sys.LangIndex)
                {
                    case 0: dr = MessageBox.Show("Файлът \"%file%\" вече съществува,\nискате ли да презапишете съдържанието на предишния файл?".Replace("%file%", filePath + signFileName), "Dorrinix - Tool", MessageBoxButtons.YesNo, MessageBoxIcon.Question); break;
                    case 1: dr = MessageBox.Show("File \"%file%\" already exist. Do you want to replace it?".Replace("%file%", filePath + signFileName), "Dorrinix - Tool", MessageBoxButtons.YesNo, MessageBoxIcon.Question); break;
                }

                if (dr == DialogResult.No)
                {
                    fileName = null;
                    filePath = null; // free memory
                    return;
                }
            } // something is selected

            // Preset to 0 so that, if GetFileLenght leaves the value unchanged, the check below
            // treats the file as empty and stops.
            fileLen = 0;

            // get file length
            FileHelper.GetFileLenght(filePath + fileName, ref fileLen);

            // check is file length is 0
            if (fileLen < 1)
            {
                switch (Vars.Sys.LangIndex)
                {
                    case 0: MessageBox.Show("Грешка: Файлът избран от Вас е празен.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning); break;
                    case 1: MessageBox.Show("Error, file is empty.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning); break;
                }
                return;
            }

            // check if file is valid XML format
            xmlDoc = null;
            // Set before the try so the finally block and the checks below see a defined value on
            // every path.
            cert = null;

            try
            {
                xmlDoc = new XmlDocument();
                // With no resolver, Load does not fetch external resources, such as DTDs or
                // entities, that the file refers to.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(filePath + fileName);
            }
            catch (Exception ex)
            {
                // A file that is not well-formed XML ends the method with the parser's message.
                xmlDoc = null;

                switch (Vars.Sys.LangIndex)
                {
                    case 0: MessageBox.Show("Невалиден формат на XML файл, описание:\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning); break;
                    case 1: MessageBox.Show("File is not valid XML format, description:\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning); break;
                }
                return;
            } // end catch
            
            // get certificate from certificate store
            if (!CertUtils.GetSelvaliaCertFromStore(cmboCertSelect.SelectedIndex - 1, ref cert, CertUtils.CertificateStoreSelector.My))
                cert = null;

            // Lookup failed; the method returns without a message of its own.
            if (cert == null)
                return; // error


            // check if certificate store is changed
            if (CertUtils.CertStoreIsChanged(ref cert, cmboCertSelect.SelectedIndex, ref dt))
            {
                cert.Reset();
                cert = null;

                Close();
                return; // close form
            }
 
            // variables used in try block
            priv = null;
            // Preset to null so the finally block can tell which of these objects were actually
            // created.
            rsa = null;
            signedXml = null;

            try
            {
                // get private key from certificate
                priv = cert.PrivateKey;
                // The cast throws when the key is not an RSACryptoServiceProvider, and the catch
                // below reports that message. A certificate without a private key gives null here,
                // and null casts through.
                rsa = (RSACryptoServiceProvider)priv; // convert AsymmetricAlgorithm to RSACryptoServiceProvider

                // Configure the SignedXml class for signing.
                signedXml = new SignedXml(xmlDoc);
                // The KeyInfo with X509 data puts the signer's certificate inside the signature,
                // so a verifier can check it without a separate copy.
                signedXml.KeyInfo = new KeyInfo();

                // X509 'data section', needed for signature validation
                signedXml.KeyInfo.AddClause(new KeyInfoX509Data(cert));

                // RSA private key for signing
                signedXml.SigningKey = rsa;

                // preferences
                Reference reference = new Reference("");
                // The empty URI makes the reference cover the whole document. The enveloped
                // transform leaves the Signature element out of the digest, which is needed
                // because that element is appended inside the root only after ComputeSignature.
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                signedXml.AddReference(reference);
                reference = null;

                // Calculate signature
                signedXml.ComputeSignature();

                // Save signed document
                xmlDoc.DocumentElement.AppendChild(signedXml.GetXml());
                // Written to the ".signed" name, so the source file on disk is unchanged.
                xmlDoc.Save(filePath + signFileName);
            }
            catch (Exception ex)
            {
                // On failure no file is reported; the finally block still runs before the return.
                switch (Vars.Sys.LangIndex)
                {
                    case 0: MessageBox.Show("Процеса е прекратен неочаквано, причина:\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning); break;
                    case 1: MessageBox.Show("Process is terminated:\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning); break;
                }
                return; // close
            } // sign data
            finally
            {
                // free memory
                if(xmlDoc != null)
                    xmlDoc.RemoveAll(); xmlDoc = null;

                // The finally block runs after success and after failure, so the document,
                // certificate and key objects are always released before the message or the Form6
                // step.
                if(cert != null)
                    cert.Reset(); cert = null;

                if (priv != null)
                    priv.Clear(); priv = null;

                if (rsa != null)
                    rsa.Clear(); rsa = null;

                // signedXml has no Clear; dropping the reference is all that is done for it.
                signedXml = null;
            }

            // successfull sign message
            switch (Vars.Sys.LangIndex)
            {
                // Shows the full path of the new file.
                case 0: MessageBox.Show("Файлът е подписан: " + filePath + signFileName, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Information); break;
                case 1: MessageBox.Show("File is signed: " + filePath + signFileName, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Information); break;
            }

            // check if Timestamp is needed
            if (!chkTS.Checked)
            {
                // Without the timestamp option, the job ends once the success message is closed.
                Close();
            }
            else
            {
                // store signed file name for processing
                Vars.Sys.SignedFileToTS = filePath + signFileName;

                // Form6 runs modally, and the signed file's path is set in Vars.Sys.SignedFileToTS
                // just before it opens. This form closes only after Form6 returns.
                form6 = new Form6();
                form6.StartPosition = FormStartPosition.CenterParent;
                form6.ShowDialog();
                form6.Dispose();
                form6 = null;

                Close(); // close this form
            }
        } // btnSign_Click

        /// <summary>
        /// Load certificates from certificate store based on filter parameters.
        /// </summary>
        /// <returns>True on success, false on error.</returns>
        private bool LoadCertsFromStore()
        {
            // Stays true only when at least one certificate was listed and bound.
            bool result = true;

            // load certificates from store
            CertUtils.CertStoreHelper cs = new CertUtils.CertStoreHelper();

            // A failed store read gives false with no message from this method.
            if (!cs.ReadCertStore(CertFilter.SelvaliaCertificates, CertUtils.CertificateStoreSelector.My))
            {
                result = false;
            }
            else
            {
                // check if Selvalia Certificates is founded
                if (cs.CertsCount == 0)
                {
                     // Returning false makes Form9_Load close the form after this warning.
                     result = false;

                     switch (Vars.Sys.LangIndex)
                     {
                         case 0: MessageBox.Show("Няма намерени удостоверения издадени от Dorrinix", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning); break;
                         case 1: MessageBox.Show("Not foundet Dorrinix certificates.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning); break;
                     }
                }
                else
                {
                    // Utils.GetCertTable sets up dt; the DataTableColumn indexes used below must
                    // match its column order.
                    Utils.GetCertTable(ref dt);

                    DataRow dr = null;
                    string subjString = null;
                    dr = dt.NewRow();

                    // Placeholder row 0 with Id -1: the combo opens blank, and btnSign_Click
                    // refuses to sign while it is selected.
                    dr[(int)Utils.DataTableColumn.Id] = -1;
                    dr[(int)Utils.DataTableColumn.DisplayName] = "";
                    dr[(int)Utils.DataTableColumn.SerialNumber] = "";
                    dr[(int)Utils.DataTableColumn.Subject] = "";
                    dr[(int)Utils.DataTableColumn.ValidFromTo] = "";
                    dr[(int)Utils.DataTableColumn.Issuer] = "";

                    dt.Rows.Add(dr);

                    // Certificate i becomes row i+1 with Id i, the offset that
                    // GetSelvaliaCertFromStore callers undo with SelectedIndex - 1.
                    for (int i = 0; i < cs.CertsCount; i++)
                    {
                        subjString = cs.GetCertificate(i).Subject;
                        dr = dt.NewRow();

                        dr[(int)Utils.DataTableColumn.Id] = i;
                        dr[(int)Utils.DataTableColumn.DisplayName] = Utils.GetValueFromString("CN=", ref subjString, ",");
                        dr[(int)Utils.DataTableColumn.SerialNumber] = cs.GetCertificate(i).SerialNumber;
                        // Each ", " becomes a line break so txtCertDN, a tall label, shows one
                        // name part per line: "CN=A, O=B" becomes "CN=A\r\nO=B".
                        dr[(int)Utils.DataTableColumn.Subject] = subjString.Replace(", ", "\r\n");
                        // Both dates are shown in UTC, for example "start (GMT) / end (GMT)", so
                        // the display does not depend on the local time zone.
                        dr[(int)Utils.DataTableColumn.ValidFromTo] = cs.GetCertificate(i).NotBefore.ToUniversalTime().ToString() + " (GMT) / " + cs.GetCertificate(i).NotAfter.ToUniversalTime().ToString() + " (GMT)";
                        dr[(int)Utils.DataTableColumn.Issuer] = cs.GetCertificate(i).Issuer;

                        dt.Rows.Add(dr);
                        dr = null;
                    }

                    cs.Dispose();
                    cs = null;

                    // Items is cleared before DataSource is set; from then on the combo lists dt's
                    // rows.
                    cmboCertSelect.Items.Clear();
                    cmboCertSelect.DataSource = dt;
                    cmboCertSelect.DisplayMember = dt.Columns[(int)Utils.DataTableColumn.DisplayName].ColumnName;
                    // With the Id column as ValueMember, SelectedValue yields the Id that
                    // btnSign_Click tests against -1.
                    cmboCertSelect.ValueMember = dt.Columns[(int)Utils.DataTableColumn.Id].ColumnName;
                    // Selecting the placeholder raises SelectedIndexChanged, which leaves the
                    // preview labels empty.
                    cmboCertSelect.SelectedIndex = 0;
                }
            }

            // false here makes the caller close the form.
            return result;
        } // LoadCertsFromStore

        /// <summary>
        /// Set application form langauge (Bulgarian or English).
        /// </summary>
        private void FormLangSet()
        {
            // Captions come from Vars.Sys.LangIndex: 0 gives Bulgarian and 1 gives English,
            // overriding the designer's Bulgarian defaults.
            switch (Vars.Sys.LangIndex)
            {
                case 0: // Bulgarian
                    grpbSignXML.Text = " Подписване на XML: "; // Signing XML
                    lblCertSelect.Text = "Изберете удостоверение:"; // Select certificate
                    lblCertValidPeriod.Text = "Период на валидност:"; // Validity period
                    lblCertSerialNumber.Text = "Сериен номер:"; // Serial Number
                    lblCertDN.Text = "Публична част:"; // Public part
                    lnkCertView.Text = "Виж Удостоверението:"; // View certificate
                    btnSign.Text = "Подпиши"; // Sign
                    btnCancel.Text = "Затвори"; // Close
                    chkTS.Text = "Подпиши и завери с Timestamp"; // Sign and Timestamp
                    break;
                case 1: // English
                    grpbSignXML.Text = " XML signing: ";
                    lblCertSelect.Text = "Choose certificate:";
                    lblCertValidPeriod.Text = "Period validity:";
                    lblCertSerialNumber.Text = "Serial Number:";
                    lblCertDN.Text = "Subject name:";
                    lnkCertView.Text = "Certificate:";
                    btnSign.Text = "Sign";
                    btnCancel.Text = "Close";
                    chkTS.Text = "Sign with TimeStamp";
                    break;
                default: // if something is wrong, close program
                    // An unknown language index closes the form, so no control is left with stray
                    // captions.
                    Close();
                    break;
            } // Language    
        } // FormLangSet

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds any designer-created components; the controls themselves are
            // disposed by base.Dispose.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form9));
            this.btnCancel = new Button();
            this.btnSign = new Button();
            this.grpbSignXML = new GroupBox();
            this.chkTS = new CheckBox();
            this.lnkCertView = new LinkLabel();
            this.txtCertValidPeriod = new Label();
            this.txtCertDN = new Label();
            this.txtCertSerialNumber = new Label();
            this.lblCertValidPeriod = new Label();
            this.lblCertDN = new Label();
            this.lblCertSerialNumber = new Label();
            this.lblCertSelect = new Label();
            this.cmboCertSelect = new ComboBox();
            this.grpbSignXML.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.CausesValidation = false;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Location = new Point(447, 371);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(120, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Затвори";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnSign
            // 
            this.btnSign.CausesValidation = false;
            this.btnSign.FlatStyle = FlatStyle.Flat;
            this.btnSign.Location = new Point(8, 371);
            this.btnSign.Name = "btnSign";
            this.btnSign.Size = new Size(120, 23);
            this.btnSign.TabIndex = 8;
            this.btnSign.Text = "Подпиши";
            this.btnSign.Click += new EventHandler(this.btnSign_Click);
            // 
            // grpbSignXML
            // 
            this.grpbSignXML.CausesValidation = false;
            this.grpbSignXML.Controls.Add(this.chkTS);
            this.grpbSignXML.Controls.Add(this.lnkCertView);
            this.grpbSignXML.Controls.Add(this.txtCertValidPeriod);
            this.grpbSignXML.Controls.Add(this.txtCertDN);
            this.grpbSignXML.Controls.Add(this.txtCertSerialNumber);
            this.grpbSignXML.Controls.Add(this.lblCertValidPeriod);
            this.grpbSignXML.Controls.Add(this.lblCertDN);
            this.grpbSignXML.Controls.Add(this.lblCertSerialNumber);
            this.grpbSignXML.Controls.Add(this.lblCertSelect);
            this.grpbSignXML.Controls.Add(this.cmboCertSelect);
            this.grpbSignXML.Location = new Point(8, 2);
            this.grpbSignXML.Name = "grpbSignXML";
            this.grpbSignXML.Size = new Size(559, 363);
            this.grpbSignXML.TabIndex = 7;
            this.grpbSignXML.TabStop = false;
            this.grpbSignXML.Text = " Подписване на XML файлове:  ";
            // 
            // chkTS
            // 
            this.chkTS.Location = new Point(169, 19);
            this.chkTS.Name = "chkTS";
            this.chkTS.Size = new Size(328, 16);
            this.chkTS.TabIndex = 13;
            this.chkTS.Text = "Подпиши и завери с Timestamp";
            // 
            // lnkCertView
            // 
            this.lnkCertView.CausesValidation = false;
            this.lnkCertView.Location = new Point(8, 337);
            this.lnkCertView.Name = "lnkCertView";
            this.lnkCertView.Size = new Size(128, 16);
            this.lnkCertView.TabIndex = 12;
            this.lnkCertView.TabStop = true;
            this.lnkCertView.Text = "Виж Удостоверението";
            this.lnkCertView.TextAlign = ContentAlignment.MiddleLeft;
            this.lnkCertView.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkCertView_LinkClicked);
            // 
            // txtCertValidPeriod
            // 
            this.txtCertValidPeriod.BorderStyle = BorderStyle.Fixed3D;
            this.txtCertValidPeriod.CausesValidation = false;
            this.txtCertValidPeriod.Location = new Point(169, 65);
            this.txtCertValidPeriod.Name = "txtCertValidPeriod";
            this.txtCertValidPeriod.Size = new Size(384, 20);
            this.txtCertValidPeriod.TabIndex = 10;
            this.txtCertValidPeriod.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // txtCertDN
            // 
            this.txtCertDN.BorderStyle = BorderStyle.Fixed3D;
            this.txtCertDN.CausesValidation = false;
            this.txtCertDN.Location = new Point(169, 113);
            this.txtCertDN.Name = "txtCertDN";
            this.txtCertDN.Size = new Size(384, 240);
            this.txtCertDN.TabIndex = 9;
            // 
            // txtCertSerialNumber
            // 
            this.txtCertSerialNumber.BorderStyle = BorderStyle.Fixed3D;
            this.txtCertSerialNumber.CausesValidation = false;
            this.txtCertSerialNumber.Location = new Point(169, 89);
            this.txtCertSerialNumber.Name = "txtCertSerialNumber";
            this.txtCertSerialNumber.Size = new Size(384, 20);
            this.txtCertSerialNumber.TabIndex = 8;
            this.txtCertSerialNumber.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblCertValidPeriod
            // 
            this.lblCertValidPeriod.CausesValidation = false;
            this.lblCertValidPeriod.Location = new Point(8, 65);
            this.lblCertValidPeriod.Name = "lblCertValidPeriod";
            this.lblCertValidPeriod.Size = new Size(155, 16);
            this.lblCertValidPeriod.TabIndex = 5;
            this.lblCertValidPeriod.Text = "Период на валидност:";
            // 
            // lblCertDN
            // 
            this.lblCertDN.CausesValidation = false;
            this.lblCertDN.Location = new Point(8, 113);
            this.lblCertDN.Name = "lblCertDN";
            this.lblCertDN.Size = new Size(155, 16);
            this.lblCertDN.TabIndex = 4;
            this.lblCertDN.Text = "Публича част:";
            // 
            // lblCertSerialNumber
            // 
            this.lblCertSerialNumber.CausesValidation = false;
            this.lblCertSerialNumber.Location = new Point(8, 89);
            this.lblCertSerialNumber.Name = "lblCertSerialNumber";
            this.lblCertSerialNumber.Size = new Size(155, 16);
            this.lblCertSerialNumber.TabIndex = 3;
            this.lblCertSerialNumber.Text = "Сериен номер:";
            // 
            // lblCertSelect
            // 
            this.lblCertSelect.CausesValidation = false;
            this.lblCertSelect.Location = new Point(8, 40);
            this.lblCertSelect.Name = "lblCertSelect";
            this.lblCertSelect.Size = new Size(155, 21);
            this.lblCertSelect.TabIndex = 1;
            this.lblCertSelect.Text = "Изберете Удостоверение:";
            this.lblCertSelect.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cmboCertSelect
            // 
            this.cmboCertSelect.CausesValidation = false;
            this.cmboCertSelect.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmboCertSelect.Location = new Point(169, 41);
            this.cmboCertSelect.Name = "cmboCertSelect";
            this.cmboCertSelect.Size = new Size(384, 21);
            this.cmboCertSelect.TabIndex = 0;
            this.cmboCertSelect.SelectedIndexChanged += new EventHandler(this.cmboCertSelect_SelectedIndexChanged);
            // 
            // Form9
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoValidate = AutoValidate.Disable;
            this.CausesValidation = false;
            this.ClientSize = new Size(573, 401);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSign);
            this.Controls.Add(this.grpbSignXML);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.KeyPreview = true;
            this.Name = "Form9";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosing += new FormClosingEventHandler(this.Form9_FormClosing);
            this.Load += new EventHandler(this.Form9_Load);
            this.KeyPress += new KeyPressEventHandler(this.Form9_KeyPress);
            this.grpbSignXML.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    } // public class Form9 : Form
} // namespace DralaDor
