/*
 * Shows a dialog that lets the user pick a certificate from either the personal or the
 * other-people store and encrypt one file to it, writing the result beside the source with ".enc"
 * appended. LoadCertsFromStore fills the shared table dt with a blank placeholder row followed by
 * one row per store certificate, and binds the combo box to it. The detail labels read dt by combo
 * index. Viewing and encrypting both re-read the certificate from the store at combo index minus
 * one and call CertStoreIsChanged against dt before using it. All user-visible text follows
 * Vars.Sys.LangIndex, where 0 and 1 are handled.
 */
using System;
using System.Windows.Forms;

namespace DralaDor
{
  public class Form11 : Form
  {
    /// <summary>
    /// Store that LoadCertsFromStore and both GetCertificateFromStore calls read from; the radio
    /// handlers set it before reloading so the list and later lookups use the same store.
    /// </summary>
    private CryptoUtils.CertUtils.CertificateStoreSelector certStoreSel;
    /// <summary>
    /// Viewer process started on the temporary certificate file; null whenever no viewer has been
    /// started or after it has been cleaned up.
    /// </summary>
    private System.Diagnostics.Process certViewProc = null;
    /// <summary>
    /// Raw bytes of the most recently looked-up certificate, set to null when the lookup fails so
    /// callers can stop on null.
    /// </summary>
    private byte[] certBytes = null;
    /// <summary>
    /// Table bound to cmboCertSelect: row 0 is the placeholder with Id -1 and row N + 1 holds store
    /// certificate N, so combo index and row index always match.
    /// </summary>
    private System.Data.DataTable dt = null;
    private System.ComponentModel.IContainer components = null;
    private GroupBox grpbEncCert;
    private LinkLabel lnkCertView;
    private Label txtCertValidPeriod;
    private Label txtCertDN;
    private Label txtCertSerialNumber;
    private Label lblCertValidPeriod;
    private Label lblCertDN;
    private Label lblCertSerialNumber;
    private Label lblCertSelect;
    private ComboBox cmboCertSelect;
    private Button btnCancel;
    private Button btnEncrypt;
    private GroupBox grpStoreSelect;
    private RadioButton rdoStoreOther;
    private RadioButton rdoStoreMy;

    public Form11()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Sets the title and translated captions, then loads the store list; a failed load, including
    /// an empty store, closes the form before it is used.
    /// </summary>
    private void Form11_Load(object sender, EventArgs e)
    {
      this.Text = "Dorrinix - Tool";
      this.FormLangSet();
      this.rdoStoreMy.Select();
      if (!this.LoadCertsFromStore())
      {
        this.Close();
      }
      else
      {
        if (this.cmboCertSelect.Items.Count > 0)
          this.cmboCertSelect.SelectedIndex = 0;
        // When a file came from the command line its name is shown in the title, so the user sees
        // which file will be encrypted.
        if (Vars.Sys.FileFromCmdLine != null)
          this.Text = Utils.GetFileNameFromPath(Vars.Sys.FileFromCmdLine) + ", Dorrinix - Tool";
      }
    }

    /// <summary>
    /// Releases the table and cached bytes, then, only if a viewer was started, removes the
    /// temporary certificate file and ends the viewer. Errors from both the delete and the kill are
    /// swallowed so the process object is still disposed and cleared.
    /// </summary>
    private void Form11_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (this.dt != null)
        this.dt.Dispose();
      this.dt = null;
      this.certBytes = null;
      if (this.certViewProc == null)
        return;
      try
      {
        System.IO.File.Delete(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);
      }
      catch
      {
      }
      try
      {
        this.certViewProc.Kill();
      }
      catch
      {
      }
      this.certViewProc.Dispose();
      this.certViewProc = null;
    }

    private void Form11_KeyPress(object sender, KeyPressEventArgs e)
    {
      // KeyPreview is set, so the form sees Esc before its child controls do.
      if (e.KeyChar != (char)Keys.Escape)
        return;
      this.Close();
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// The combo is bound to dt, so SelectedIndex is also the row index; selecting the placeholder
    /// row fills the three labels with empty strings.
    /// </summary>
    private void cmboCertSelect_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (this.cmboCertSelect.SelectedIndex < 0)
        return;
      this.txtCertSerialNumber.Text = this.dt.Rows[this.cmboCertSelect.SelectedIndex].ItemArray[(int)Utils.DataTableColumn.SerialNumber].ToString();
      this.txtCertDN.Text = this.dt.Rows[this.cmboCertSelect.SelectedIndex].ItemArray[(int)Utils.DataTableColumn.Subject].ToString();
      this.txtCertValidPeriod.Text = this.dt.Rows[this.cmboCertSelect.SelectedIndex].ItemArray[(int)Utils.DataTableColumn.ValidFromTo].ToString();
    }

    private void rdoStoreMy_CheckedChanged(object sender, EventArgs e)
    {
      // Also raised for the button being unchecked; only the checked store is loaded.
      if (!this.rdoStoreMy.Checked)
        return;
      // Switching stores rebuilds dt and rebinds the combo; if the chosen store cannot be read or
      // is empty the whole form closes, as it does at load.
      this.certStoreSel = CryptoUtils.CertUtils.CertificateStoreSelector.My;
      if (this.LoadCertsFromStore())
        return;
      this.Close();
    }

    private void rdoStoreOther_CheckedChanged(object sender, EventArgs e)
    {
      if (!this.rdoStoreOther.Checked)
        return;
      // Same as the personal-store handler but for the other-people store.
      this.certStoreSel = CryptoUtils.CertUtils.CertificateStoreSelector.OtherPeople;
      if (this.LoadCertsFromStore())
        return;
      this.Close();
    }

    /// <summary>
    /// Opens the selected certificate in an external viewer by writing its bytes to a fixed
    /// temporary file and starting that file. Any earlier viewer and its file are removed first,
    /// because both uses share the same temporary name.
    /// </summary>
    private void lnkCertView_LinkClicked(
      object sender,
      LinkLabelLinkClickedEventArgs e)
    {
      if (this.certViewProc != null)
      {
        FileHelper.FileDelete(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);
        try
        {
          if (!this.certViewProc.HasExited)
            this.certViewProc.Kill();
        }
        catch
        {
        }
        finally
        {
          this.certViewProc.Dispose();
          this.certViewProc = null;
        }
      }
      // The combo's first row is the "-1" placeholder, so combo index N maps to store index N - 1.
      // For example, SelectedIndex 3 reads store certificate 2, matching the Id 2 built in
      // LoadCertsFromStore.
      if (!CryptoUtils.CertUtils.GetCertificateFromStore(this.cmboCertSelect.SelectedIndex - 1, ref this.certBytes, this.certStoreSel))
        this.certBytes = null;
      // Null here means the store lookup failed, so nothing is shown.
      if (this.certBytes == null)
        return;
      System.Security.Cryptography.X509Certificates.X509Certificate2 cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(this.certBytes);
      // The freshly read certificate is checked against the dt row at the combo index; when
      // CertStoreIsChanged returns true the form closes instead of showing a certificate that may
      // not match the listed row.
      if (CryptoUtils.CertUtils.CertStoreIsChanged(ref cert, this.cmboCertSelect.SelectedIndex, ref this.dt))
      {
        cert.Reset();
        cert = null;
        this.Close();
      }
      else
      {
        cert.Reset();
        cert = null;
        try
        {
          // The viewer is started only when the write succeeds; the started file opens in whatever
          // program the shell associates with it.
          if (FileHelper.FileWrite(Vars.Sys.TempPath + Vars.Sys.CertViewTempName, ref this.certBytes))
            this.certViewProc = System.Diagnostics.Process.Start(Vars.Sys.TempPath + Vars.Sys.CertViewTempName);
        }
        catch (Exception ex)
        {
          // A failed write or start is reported in the current language; for any LangIndex other
          // than 0 or 1 no message is shown.
          switch (Vars.Sys.LangIndex)
          {
            case 0:
              MessageBox.Show("Грешка при опит да бъде записан файл, причина:\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              break;
            case 1:
              MessageBox.Show("Write file error:\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              break;
          }
        }
      }
    }

    /// <summary>
    /// Encrypts one file to the selected certificate. The file is either the command-line file or
    /// one chosen in a dialog, it is checked for overwrite, size and emptiness, and it is then
    /// encrypted with a certificate freshly re-read from the store. The form closes after any
    /// attempt that reaches the encryption step.
    /// </summary>
    private void btnEncrypt_Click(object sender, EventArgs e)
    {
      if (this.cmboCertSelect.SelectedIndex < 0)
        return;
      // SelectedValue is the Id column, so -1 identifies the placeholder row and means no
      // certificate was chosen.
      if ((int) this.cmboCertSelect.SelectedValue == -1)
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
      }
      else
      {
        string fileName;
        string path;
        // Without a command-line file the user picks one; an empty FileName after the dialog means
        // it was cancelled.
        if (Vars.Sys.FileFromCmdLine == null)
        {
          FileDialog fileDialog = new OpenFileDialog();
          fileDialog.FileName = "";
          switch (Vars.Sys.LangIndex)
          {
            case 0:
              fileDialog.Title = "Dorrinix - Tool, файл за криптиране";
              break;
            case 1:
              fileDialog.Title = "Dorrinix - Tool, file for encryption";
              break;
          }
          fileDialog.Filter = "All Files (*.*)|*.*";
          fileDialog.CheckFileExists = true;
          fileDialog.ShowDialog();
          if (fileDialog.FileName == "")
          {
            fileDialog.Dispose();
            return;
          }
          fileName = Utils.GetFileNameFromPath(fileDialog.FileName);
          path = Utils.GetPathNoFileName(fileDialog.FileName);
          fileDialog.Dispose();
        }
        else
        {
          fileName = Utils.GetFileNameFromPath(Vars.Sys.FileFromCmdLine);
          path = Utils.GetPathNoFileName(Vars.Sys.FileFromCmdLine);
          // In command-line mode the button is disabled, so the command-line file can only be
          // processed by this one click.
          this.btnEncrypt.Enabled = false;
        }
        this.Text = fileName + ", Dorrinix - Tool";
        // The output name is the source name plus ".enc" in the same folder, for example
        // "report.pdf" becomes "report.pdf.enc".
        if (FileHelper.FileExist(path + fileName + ".enc"))
        {
          DialogResult dialogResult = DialogResult.None;
          switch (Vars.Sys.LangIndex)
          {
            case 0:
              dialogResult = MessageBox.Show("Файлът \"%file%\" вече съществува,\nискате ли да презапишете съдържанието на предишния файл?".Replace("%file%", path + fileName + ".enc"), "Dorrinix - Tool", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
              break;
            case 1:
              dialogResult = MessageBox.Show("File \"%file%\" already exist. Do you want to replace it?".Replace("%file%", path + fileName + ".enc"), "Dorrinix - Tool", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
              break;
          }
          // Only an explicit No stops; if LangIndex is neither 0 nor 1, dialogResult stays None
          // and the existing file is overwritten without asking.
          if (dialogResult == DialogResult.No)
            return;
        }
        // Starts at 0, so if GetFileLenght leaves it unchanged the file is treated as empty by the
        // branch below.
        long outFileLength = 0;
        FileHelper.GetFileLenght(path + fileName, ref outFileLength);
        // The limit is compared in bytes, while the message shows the separate MB value.
        if (outFileLength > Vars.Sys.MaxBytesEncryptFileLenght)
        {
          switch (Vars.Sys.LangIndex)
          {
            case 0:
              MessageBox.Show("Криптирането е прекратено, причина: Файлът е прекалено голям.\nМаксималната големина на файла може да е " + Vars.Sys.MaxMBEncryptFileLenght.ToString() + "MB.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              break;
            case 1:
              MessageBox.Show("File for encrypting is to large. Max file lenght is " + Vars.Sys.MaxMBEncryptFileLenght.ToString() + "MB.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              break;
          }
        }
        else if (outFileLength < 1)
        {
          switch (Vars.Sys.LangIndex)
          {
            case 0:
              MessageBox.Show("Грешка: Файлът избран от Вас е празен.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              break;
            case 1:
              MessageBox.Show("Error, file is empty.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
              break;
          }
        }
        else
        {
          byte[] content = null;
          byte[] EncryptedData = null;
          // A failed read clears the locals and ends the click without a message here or closing
          // the form.
          if (!FileHelper.FileRead(path + fileName, ref content))
          {
            content = null;
            path = null;
            fileName = null;
          }
          else
          {
            // The certificate is read again right before encrypting, using the same
            // placeholder-shifted index as the viewer, for example combo index 1 reads store
            // certificate 0.
            if (!CryptoUtils.CertUtils.GetCertificateFromStore(this.cmboCertSelect.SelectedIndex - 1, ref this.certBytes, this.certStoreSel))
              this.certBytes = null;
            if (this.certBytes == null)
              return;
            System.Security.Cryptography.X509Certificates.X509Certificate2 cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(this.certBytes);
            if (CryptoUtils.CertUtils.CertStoreIsChanged(ref cert, this.cmboCertSelect.SelectedIndex, ref this.dt))
            {
              cert.Reset();
              cert = null;
              this.Close();
            }
            else
            {
              // Encrypting fills EncryptedData from content using cert; on failure all buffers are
              // dropped and no file is written.
              if (CryptoUtils.CmsEncrypt.Encrypting(ref cert, ref content, ref EncryptedData))
              {
                content = null;
                cert.Reset();
                cert = null;
                // A success message appears only after the write succeeds; a failed write shows
                // nothing here and the form still closes.
                if (FileHelper.FileWrite(path + fileName + ".enc", ref EncryptedData))
                {
                  EncryptedData = null;
                  // Both buffers can be as large as the encryption limit, so a collection is
                  // forced after dropping them.
                  GC.Collect();
                  switch (Vars.Sys.LangIndex)
                  {
                    case 0:
                      MessageBox.Show("Файлът е криптиран: " + path + fileName + ".enc", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                      break;
                    case 1:
                      MessageBox.Show("File is encrypted: " + path + fileName + ".enc", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                      break;
                  }
                }
              }
              else
              {
                content = null;
                EncryptedData = null;
                cert.Reset();
                cert = null;
              }
              this.Close();
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns false when the store cannot be read, or, after a message, when it holds no
    /// certificates. Otherwise it rebuilds dt as one placeholder row plus one row per certificate,
    /// binds the combo and selects the placeholder.
    /// </summary>
    private bool LoadCertsFromStore()
    {
      bool result = true;
      CryptoUtils.CertUtils.CertStoreHelper certStoreHelper = new CryptoUtils.CertUtils.CertStoreHelper();
      if (!certStoreHelper.ReadCertStore(CryptoUtils.CertUtils.CertFilter.AllCertificates, this.certStoreSel))
      {
        result = false;
      }
      else if (certStoreHelper.CertsCount == 0)
      {
        result = false;
        switch (Vars.Sys.LangIndex)
        {
          case 0:
            MessageBox.Show("Няма намерени удостоверения издадени от Dorrinix", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            break;
          case 1:
            MessageBox.Show("Not foundet Dorrinix certificates.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            break;
        }
      }
      else
      {
        // The columns are addressed by the DataTableColumn enum both here and in the other
        // handlers, so the table from GetCertTable must keep that column order.
        Utils.GetCertTable(ref this.dt);
        string certSubject = null;
        // The placeholder row comes first, with Id -1 and empty texts, so that nothing is selected
        // until the user picks a certificate.
        System.Data.DataRow row = this.dt.NewRow();
        row[(int)Utils.DataTableColumn.Id] = -1;
        row[(int)Utils.DataTableColumn.DisplayName] = "";
        row[(int)Utils.DataTableColumn.SerialNumber] = "";
        row[(int)Utils.DataTableColumn.Subject] = "";
        row[(int)Utils.DataTableColumn.ValidFromTo] = "";
        row[(int)Utils.DataTableColumn.Issuer] = "";
        this.dt.Rows.Add(row);
        for (int index = 0; index < certStoreHelper.CertsCount; ++index)
        {
          certSubject = certStoreHelper.GetCertificate(index).Subject;
          row = this.dt.NewRow();
          // Id stores the store index, so a row's Id is always its combo index minus one.
          row[(int)Utils.DataTableColumn.Id] = index;
          // The combo text is the part of the subject between "CN=" and the following ",", taken
          // with GetValueFromString.
          row[(int)Utils.DataTableColumn.DisplayName] = Utils.GetValueFromString("CN=", ref certSubject, ",");
          row[(int)Utils.DataTableColumn.SerialNumber] = certStoreHelper.GetCertificate(index).SerialNumber;
          // Turning ", " into line breaks shows each subject part on its own line, for example
          // "CN=A, O=B" becomes two lines in the tall label.
          row[(int)Utils.DataTableColumn.Subject] = certSubject.Replace(", ", "\r\n");
          // Both dates are converted to UTC before formatting, which matches the "(GMT)" suffix.
          row[(int)Utils.DataTableColumn.ValidFromTo] = certStoreHelper.GetCertificate(index).NotBefore.ToUniversalTime().ToString() + " (GMT) / " + certStoreHelper.GetCertificate(index).NotAfter.ToUniversalTime().ToString() + " (GMT)";
          row[(int)Utils.DataTableColumn.Issuer] = certStoreHelper.GetCertificate(index).Issuer;
          this.dt.Rows.Add(row);
          row = null;
        }
        certStoreHelper.Dispose();
        certStoreHelper = null;
        // Setting SelectedIndex after binding raises SelectedIndexChanged, which clears the detail
        // labels through the placeholder row.
        this.cmboCertSelect.DataSource = this.dt;
        this.cmboCertSelect.DisplayMember = this.dt.Columns[(int)Utils.DataTableColumn.DisplayName].ColumnName;
        this.cmboCertSelect.ValueMember = this.dt.Columns[(int)Utils.DataTableColumn.Id].ColumnName;
        this.cmboCertSelect.SelectedIndex = 0;
      }
      return result;
    }

    /// <summary>
    /// Index 0 applies Bulgarian captions and 1 applies English ones; any other index closes the
    /// form.
    /// </summary>
    private void FormLangSet()
    {
      switch (Vars.Sys.LangIndex)
      {
        case 0:
          this.grpStoreSelect.Text = "Избор на хранилище за удостоверения:";
          this.rdoStoreMy.Text = "Персонално хранилище";
          this.rdoStoreOther.Text = "Хранилище за други удостоверения";
          this.grpbEncCert.Text = "Криптиране:";
          this.lblCertSelect.Text = "Изберете удостоверение:";
          this.lblCertValidPeriod.Text = "Период на валидност:";
          this.lblCertSerialNumber.Text = "Сериен номер:";
          this.lblCertDN.Text = "Публична част:";
          this.lnkCertView.Text = "Виж Удостоверението:";
          this.btnEncrypt.Text = "Криптирай файл";
          this.btnCancel.Text = "Затвори";
          break;
        case 1:
          this.grpStoreSelect.Text = "Certificate store select:";
          this.rdoStoreMy.Text = "My certificate store";
          this.rdoStoreOther.Text = "Other people certificate store";
          this.grpbEncCert.Text = "File encryption:";
          this.lblCertSelect.Text = "Choose certificate:";
          this.lblCertValidPeriod.Text = "Period validity:";
          this.lblCertSerialNumber.Text = "Serial Number:";
          this.lblCertDN.Text = "Subject name:";
          this.lnkCertView.Text = "Certificate:";
          this.btnEncrypt.Text = "Encrypt file";
          this.btnCancel.Text = "Close";
          break;
        default:
          this.Close();
          break;
      }
    }

    /// <summary>
    /// Disposes designer components only when called from Dispose rather than a finalizer.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds and lays out the controls and wires every event handler used above; KeyPreview is set
    /// here, which the Escape handling relies on.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (Form11));
      this.grpbEncCert = new GroupBox();
      this.lnkCertView = new LinkLabel();
      this.txtCertValidPeriod = new Label();
      this.txtCertDN = new Label();
      this.txtCertSerialNumber = new Label();
      this.lblCertValidPeriod = new Label();
      this.lblCertDN = new Label();
      this.lblCertSerialNumber = new Label();
      this.lblCertSelect = new Label();
      this.cmboCertSelect = new ComboBox();
      this.btnCancel = new Button();
      this.btnEncrypt = new Button();
      this.grpStoreSelect = new GroupBox();
      this.rdoStoreOther = new RadioButton();
      this.rdoStoreMy = new RadioButton();
      this.grpbEncCert.SuspendLayout();
      this.grpStoreSelect.SuspendLayout();
      this.SuspendLayout();
      this.grpbEncCert.CausesValidation = false;
      this.grpbEncCert.Controls.Add(this.lnkCertView);
      this.grpbEncCert.Controls.Add(this.txtCertValidPeriod);
      this.grpbEncCert.Controls.Add(this.txtCertDN);
      this.grpbEncCert.Controls.Add(this.txtCertSerialNumber);
      this.grpbEncCert.Controls.Add(this.lblCertValidPeriod);
      this.grpbEncCert.Controls.Add(this.lblCertDN);
      this.grpbEncCert.Controls.Add(this.lblCertSerialNumber);
      this.grpbEncCert.Controls.Add(this.lblCertSelect);
      this.grpbEncCert.Controls.Add(this.cmboCertSelect);
      this.grpbEncCert.Location = new System.Drawing.Point(8, 56);
      this.grpbEncCert.Name = "grpbEncCert";
      this.grpbEncCert.Size = new System.Drawing.Size(501, 339);
      this.grpbEncCert.TabIndex = 1;
      this.grpbEncCert.TabStop = false;
      this.grpbEncCert.Text = "Криптиране:";
      this.lnkCertView.CausesValidation = false;
      this.lnkCertView.Location = new System.Drawing.Point(8, 315);
      this.lnkCertView.Name = "lnkCertView";
      this.lnkCertView.Size = new System.Drawing.Size(151, 16);
      this.lnkCertView.TabIndex = 12;
      this.lnkCertView.TabStop = true;
      this.lnkCertView.Text = "Виж Удостоверението";
      this.lnkCertView.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.lnkCertView.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkCertView_LinkClicked);
      this.txtCertValidPeriod.BorderStyle = BorderStyle.Fixed3D;
      this.txtCertValidPeriod.CausesValidation = false;
      this.txtCertValidPeriod.Location = new System.Drawing.Point(165, 43);
      this.txtCertValidPeriod.Name = "txtCertValidPeriod";
      this.txtCertValidPeriod.Size = new System.Drawing.Size(328, 20);
      this.txtCertValidPeriod.TabIndex = 10;
      this.txtCertValidPeriod.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.txtCertDN.BorderStyle = BorderStyle.Fixed3D;
      this.txtCertDN.CausesValidation = false;
      this.txtCertDN.Location = new System.Drawing.Point(165, 91);
      this.txtCertDN.Name = "txtCertDN";
      this.txtCertDN.Size = new System.Drawing.Size(328, 240);
      this.txtCertDN.TabIndex = 9;
      this.txtCertSerialNumber.BorderStyle = BorderStyle.Fixed3D;
      this.txtCertSerialNumber.CausesValidation = false;
      this.txtCertSerialNumber.Location = new System.Drawing.Point(165, 67);
      this.txtCertSerialNumber.Name = "txtCertSerialNumber";
      this.txtCertSerialNumber.Size = new System.Drawing.Size(328, 20);
      this.txtCertSerialNumber.TabIndex = 8;
      this.txtCertSerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.lblCertValidPeriod.CausesValidation = false;
      this.lblCertValidPeriod.Location = new System.Drawing.Point(8, 43);
      this.lblCertValidPeriod.Name = "lblCertValidPeriod";
      this.lblCertValidPeriod.Size = new System.Drawing.Size(151, 16);
      this.lblCertValidPeriod.TabIndex = 5;
      this.lblCertValidPeriod.Text = "Период на валидност:";
      this.lblCertDN.CausesValidation = false;
      this.lblCertDN.Location = new System.Drawing.Point(8, 91);
      this.lblCertDN.Name = "lblCertDN";
      this.lblCertDN.Size = new System.Drawing.Size(151, 16);
      this.lblCertDN.TabIndex = 4;
      this.lblCertDN.Text = "Публича част:";
      this.lblCertSerialNumber.CausesValidation = false;
      this.lblCertSerialNumber.Location = new System.Drawing.Point(8, 67);
      this.lblCertSerialNumber.Name = "lblCertSerialNumber";
      this.lblCertSerialNumber.Size = new System.Drawing.Size(151, 16);
      this.lblCertSerialNumber.TabIndex = 3;
      this.lblCertSerialNumber.Text = "Сериен номер:";
      this.lblCertSelect.CausesValidation = false;
      this.lblCertSelect.Location = new System.Drawing.Point(8, 19);
      this.lblCertSelect.Name = "lblCertSelect";
      this.lblCertSelect.Size = new System.Drawing.Size(151, 21);
      this.lblCertSelect.TabIndex = 1;
      this.lblCertSelect.Text = "Изберете удостоверение:";
      this.lblCertSelect.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.cmboCertSelect.CausesValidation = false;
      this.cmboCertSelect.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cmboCertSelect.Location = new System.Drawing.Point(165, 19);
      this.cmboCertSelect.Name = "cmboCertSelect";
      this.cmboCertSelect.Size = new System.Drawing.Size(328, 21);
      this.cmboCertSelect.TabIndex = 0;
      this.cmboCertSelect.SelectedIndexChanged += new EventHandler(this.cmboCertSelect_SelectedIndexChanged);
      this.btnCancel.CausesValidation = false;
      this.btnCancel.FlatStyle = FlatStyle.Flat;
      this.btnCancel.Location = new System.Drawing.Point(389, 401);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(120, 23);
      this.btnCancel.TabIndex = 8;
      this.btnCancel.Text = "Затвори";
      this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
      this.btnEncrypt.CausesValidation = false;
      this.btnEncrypt.FlatStyle = FlatStyle.Flat;
      this.btnEncrypt.Location = new System.Drawing.Point(8, 401);
      this.btnEncrypt.Name = "btnEncrypt";
      this.btnEncrypt.Size = new System.Drawing.Size(120, 23);
      this.btnEncrypt.TabIndex = 7;
      this.btnEncrypt.Text = "Криптирай файл";
      this.btnEncrypt.Click += new EventHandler(this.btnEncrypt_Click);
      this.grpStoreSelect.Controls.Add(this.rdoStoreOther);
      this.grpStoreSelect.Controls.Add(this.rdoStoreMy);
      this.grpStoreSelect.Location = new System.Drawing.Point(8, 0);
      this.grpStoreSelect.Name = "grpStoreSelect";
      this.grpStoreSelect.Size = new System.Drawing.Size(501, 50);
      this.grpStoreSelect.TabIndex = 9;
      this.grpStoreSelect.TabStop = false;
      this.grpStoreSelect.Text = "Избор на хранилище за удостоверения:";
      this.rdoStoreOther.AutoSize = true;
      this.rdoStoreOther.Location = new System.Drawing.Point(264, 19);
      this.rdoStoreOther.Name = "rdoStoreOther";
      this.rdoStoreOther.Size = new System.Drawing.Size(208, 17);
      this.rdoStoreOther.TabIndex = 1;
      this.rdoStoreOther.TabStop = true;
      this.rdoStoreOther.Text = "Хранилище за други удостоверения";
      this.rdoStoreOther.UseVisualStyleBackColor = true;
      this.rdoStoreOther.CheckedChanged += new EventHandler(this.rdoStoreOther_CheckedChanged);
      this.rdoStoreMy.AutoSize = true;
      this.rdoStoreMy.Location = new System.Drawing.Point(27, 19);
      this.rdoStoreMy.Name = "rdoStoreMy";
      this.rdoStoreMy.Size = new System.Drawing.Size(146, 17);
      this.rdoStoreMy.TabIndex = 0;
      this.rdoStoreMy.TabStop = true;
      this.rdoStoreMy.Text = "Персонално хранилище";
      this.rdoStoreMy.UseVisualStyleBackColor = true;
      this.rdoStoreMy.CheckedChanged += new EventHandler(this.rdoStoreMy_CheckedChanged);
      this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(517, 432);
      this.Controls.Add(this.grpStoreSelect);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnEncrypt);
      this.Controls.Add(this.grpbEncCert);
      this.FormBorderStyle = FormBorderStyle.FixedSingle;
      this.Icon = (System.Drawing.Icon) resources.GetObject("$this.Icon");
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.Name = "Form11";
      this.StartPosition = FormStartPosition.CenterScreen;
      this.FormClosing += new FormClosingEventHandler(this.Form11_FormClosing);
      this.Load += new EventHandler(this.Form11_Load);
      this.KeyPress += new KeyPressEventHandler(this.Form11_KeyPress);
      this.grpbEncCert.ResumeLayout(false);
      this.grpStoreSelect.ResumeLayout(false);
      this.grpStoreSelect.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
