/*
 * Provides file helpers and the main menu window. Each FileHelper method wraps one file operation
 * in a try block; on any exception it shows a message box in the language chosen by
 * Vars.Sys.LangIndex and returns false, so callers only need to check the bool. Form1 builds a
 * menu tree, and each working item opens another form as a modal dialog and disposes it after it
 * closes. FormLangSet is called at load and again after the setup and CRL dialogs close, so the
 * menu text, window size and logo position follow the current language index.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Text;
using System.Security.Cryptography;
using System.Security.Principal;
namespace DralaDor
{
	public class FileHelper
	{
    /// <summary>
    /// Opens the file read-only and copies its stream length into FileLenght. On failure FileLenght
    /// keeps whatever the caller passed in. A message appears only for language index 0 or 1; any
    /// other index fails silently but still returns false.
    /// </summary>
    public static bool GetFileLenght(string FilePath, ref long FileLenght)
    {
      bool result = true;
      try
      {
        using(System.IO.FileStream outFile = new System.IO.FileStream(FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        {
          using(System.IO.BinaryReader outrdr = new System.IO.BinaryReader(outFile))
          {
            FileLenght = outrdr.BaseStream.Length;
          } //using
        } //using
      } //try
      catch (System.Exception ex)
      {
        switch (Vars.Sys.LangIndex)
        {
          case 0:
            MessageBox.Show("Грешка при опит да бъде прочетен файл, причина:" + "\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            break;
          case 1:
            MessageBox.Show("Read file error:" + "\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            break;
        } //switch
        result = false;
      } //catch
      return result;
    } //GetFileLenght

    /// <summary>
    /// Reads the whole file into a new array that replaces FileData. On failure FileData is left as
    /// passed in, so callers must test the result before using the array.
    /// </summary>
    public static bool FileRead(string FilePath, ref byte[] FileData)
    {
      bool result = true;
      try
      {
        using (System.IO.FileStream outFile = new FileStream(FilePath, FileMode.Open, System.IO.FileAccess.Read))
        {
          using(System.IO.BinaryReader outrdr = new System.IO.BinaryReader(outFile))
          {
            outrdr.BaseStream.Position = 0;
            long flLen = outrdr.BaseStream.Length;
            // ReadBytes takes an int; a file of 2 GiB or more makes the conversion throw, and the
            // catch reports it as a read error.
            FileData = outrdr.ReadBytes(System.Convert.ToInt32(flLen));
          } //using
        } //using
      } //try
      catch (System.Exception ex)
      {
        switch (Vars.Sys.LangIndex)
        {
          case 0:
            MessageBox.Show("Грешка при опит да бъде прочетен файл, причина:" + "\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            break;
          case 1:
            MessageBox.Show("Read file error:" + "\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            break;
        } //switch
        result = false;
      } //catch
      return result;
    } //FileRead

    /// <summary>
    /// FileMode.Create replaces any existing file, or creates a new one, and FileShare.None blocks
    /// other opens until the writer is disposed. A null buffer throws inside the try when its
    /// Length is read, so it is reported like any other write error.
    /// </summary>
    public static bool FileWrite(string FilePath, ref byte[] binaryBuffer)
    {
      bool result = true;
      try
      {
        // The buffer size equals the data length, but at least 1, since FileStream throws on a
        // size of zero; an empty array makes an empty file.
        using (System.IO.FileStream outFile = new FileStream(FilePath, FileMode.Create, System.IO.FileAccess.Write, FileShare.None,  Math.Max(binaryBuffer.Length, 1), true))
        {
          using(System.IO.BinaryWriter outWriter = new System.IO.BinaryWriter(outFile))
          {
            // BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix, so the file
            // holds exactly the array's contents.
            outWriter.Write(binaryBuffer);
          } //using
        } //using
      } //try
      catch (System.Exception ex)
      {
        switch (Vars.Sys.LangIndex)
        {
          case 0:
            MessageBox.Show("Грешка при опит да бъде записан файл, причина:" + "\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            break;
          case 1:
            MessageBox.Show("Write file error:" + "\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            break;
        } //switch
        result = false;
      } //catch
      return result;
    } //FileWrite

    /// <summary>
    /// Stores the text as UTF-8 with no byte-order mark, since GetBytes emits none. The encoding
    /// runs before the try, so the string must not be null; a null string throws to the caller
    /// rather than showing a message.
    /// </summary>
    public static bool FileWrite(string FilePath, string stringBuffer)
    {
      bool result = true;
      byte[] binaryBuffer = System.Text.Encoding.UTF8.GetBytes(stringBuffer);
      stringBuffer = null;
      try
      {
        // Like the byte overload, an empty string still gives a buffer size of 1 and writes an
        // empty file.
        using (System.IO.FileStream outFile = new FileStream(FilePath, FileMode.Create, System.IO.FileAccess.Write, FileShare.None,  Math.Max(binaryBuffer.Length, 1), true))
        {
          using(System.IO.BinaryWriter outWriter = new System.IO.BinaryWriter(outFile))
          {
            outWriter.Write(binaryBuffer, 0, binaryBuffer.Length);
          } //using
        } //using
      } //try
      catch (System.Exception ex)
      {
        switch (Vars.Sys.LangIndex)
        {
          case 0:
            MessageBox.Show("Грешка при опит да бъде записан файл, причина:" + "\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            break;
          case 1:
            MessageBox.Show("Write file error:" + "\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            break;
        } //switch
        result = false;
      } //catch
      finally 
      {
        binaryBuffer = null;
      } //finally
      return result;
    } //FileWrite

    /// <summary>
    /// Returns false both when the file is absent and when its path cannot be checked, because
    /// File.Exists answers false rather than throwing in those cases.
    /// </summary>
    public static bool FileExist(string FilePath)
    {
      bool result = false;
      try
      {
        result = File.Exists(FilePath);
      } //try
      catch (System.Exception ex)
      {
        switch (Vars.Sys.LangIndex)
        {
          case 0:
            MessageBox.Show("Грешка при опит да бъде достъпен файл, причина:" + "\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            break;
          case 1:
            MessageBox.Show("File read error:" + "\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            break;
        } //switch
        result = false;
      } //catch
      return result;
    } //FileExist

    /// <summary>
    /// File.Delete does not throw when the file is already gone, so a missing file still returns
    /// true. A locked file or a denied path lands in the catch and returns false.
    /// </summary>
    public static bool FileDelete(string FilePath)
    {
      bool result = true;
      try
      {
        File.Delete(FilePath);
      } //try
      catch (System.Exception ex)
      {
        switch (Vars.Sys.LangIndex)
        {
          case 0:
            MessageBox.Show("Грешка при опит да бъде изтрит файл, причина:" + "\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            break;
          case 1:
            MessageBox.Show("File can't be deleted:" + "\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            break;
        } //switch
        result = false;
      } //catch
      return result;
    } //FileDelete

    /// <summary>
    /// MIME type strings for certificate revocation lists in two encodings, and for time-stamp
    /// queries and replies, in the form used in HTTP Content-Type headers.
    /// </summary>
    public struct ContentTypes
    {
      public const string CRL_pkix    = "application/pkix-crl";
      public const string CRL_pkcs7   = "application/x-pkcs7-crl";

      public const string TSA_Request  = "application/timestamp-query";
      public const string TSA_Response = "application/timestamp-reply";
    }
	} //class FileHelper
  /// <summary>
  /// Main window. Its menu fields are created in InitializeComponent and renamed by FormLangSet,
  /// and the menu handlers open the other forms as dialogs.
  /// </summary>
  public class Form1 : System.Windows.Forms.Form
  {
    private System.Windows.Forms.MenuItem mnuCrypto;
    private System.Windows.Forms.MenuItem mnuConfig;
    private System.Windows.Forms.MenuItem mnuAbout;
    private System.Windows.Forms.MenuItem mnuSign;
    private System.Windows.Forms.MenuItem mnuSignVerify;
    private System.Windows.Forms.MenuItem mnuTsa;
    private System.Windows.Forms.MainMenu mainMnu;
    private System.Windows.Forms.MenuItem mnuEncrypt;
    private System.Windows.Forms.MenuItem mnuDecrypt;
    private System.Windows.Forms.MenuItem mnuSignature;
    private System.Windows.Forms.MenuItem mnuTsaReq;
    private System.Windows.Forms.MenuItem mnuTsaVerify;
    private System.Windows.Forms.MenuItem mnuCertCheck;
    private System.Windows.Forms.MenuItem mnuCheckInCRL;
    private System.Windows.Forms.MenuItem mnuSignPkcs7;
    private System.Windows.Forms.MenuItem mnuSignXML;
    private System.Windows.Forms.MenuItem mnuVerifyPkcs7;
    private System.Windows.Forms.MenuItem mnuVerifyXML;
    private System.Windows.Forms.PictureBox pctLogo;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

		public Form1()
		{
      this.InitializeComponent();
		}

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Index on each MenuItem sets its position within its parent. The texts set here are the
    /// Bulgarian ones; FormLangSet overwrites them at load for the active language.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
      this.mainMnu = new System.Windows.Forms.MainMenu(this.components);
      this.mnuSignature = new System.Windows.Forms.MenuItem();
      this.mnuSign = new System.Windows.Forms.MenuItem();
      this.mnuSignPkcs7 = new System.Windows.Forms.MenuItem();
      this.mnuSignXML = new System.Windows.Forms.MenuItem();
      this.mnuSignVerify = new System.Windows.Forms.MenuItem();
      this.mnuVerifyPkcs7 = new System.Windows.Forms.MenuItem();
      this.mnuVerifyXML = new System.Windows.Forms.MenuItem();
      this.mnuCrypto = new System.Windows.Forms.MenuItem();
      this.mnuEncrypt = new System.Windows.Forms.MenuItem();
      this.mnuDecrypt = new System.Windows.Forms.MenuItem();
      this.mnuCertCheck = new System.Windows.Forms.MenuItem();
      this.mnuCheckInCRL = new System.Windows.Forms.MenuItem();
      this.mnuTsa = new System.Windows.Forms.MenuItem();
      this.mnuTsaReq = new System.Windows.Forms.MenuItem();
      this.mnuTsaVerify = new System.Windows.Forms.MenuItem();
      this.mnuConfig = new System.Windows.Forms.MenuItem();
      this.mnuAbout = new System.Windows.Forms.MenuItem();
      this.pctLogo = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.pctLogo)).BeginInit();
      this.SuspendLayout();
      // 
      // mainMnu
      // 
      this.mainMnu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                            this.mnuSignature,
                                                                            this.mnuCrypto,
                                                                            this.mnuCertCheck,
                                                                            this.mnuTsa,
                                                                            this.mnuConfig,
                                                                            this.mnuAbout});
      // 
      // mnuSignature
      // 
      this.mnuSignature.Index = 0;
      this.mnuSignature.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                  this.mnuSign,
                                                                                  this.mnuSignVerify});
      this.mnuSignature.Text = "Подписване";
      // 
      // mnuSign
      // 
      this.mnuSign.Index = 0;
      this.mnuSign.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                            this.mnuSignPkcs7,
                                                                            this.mnuSignXML});
      this.mnuSign.Text = "Подписване";
      // 
      // mnuSignPkcs7
      // 
      this.mnuSignPkcs7.Index = 0;
      this.mnuSignPkcs7.Text = "Подписване на файл";
      this.mnuSignPkcs7.Click += new System.EventHandler(this.mnuSignPkcs7_Click);
      // 
      // mnuSignXML
      // 
      this.mnuSignXML.Index = 1;
      this.mnuSignXML.Text = "Подписване на XML";
      this.mnuSignXML.Click += new System.EventHandler(this.mnuSignXML_Click);
      // 
      // mnuSignVerify
      // 
      this.mnuSignVerify.Index = 1;
      this.mnuSignVerify.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                  this.mnuVerifyPkcs7,
                                                                                  this.mnuVerifyXML});
      this.mnuSignVerify.Text = "Проверка";
      // 
      // mnuVerifyPkcs7
      // 
      this.mnuVerifyPkcs7.Index = 0;
      this.mnuVerifyPkcs7.Text = "Проверка на подписан файл";
      this.mnuVerifyPkcs7.Click += new System.EventHandler(this.mnuVerifyPkcs7_Click);
      // 
      // mnuVerifyXML
      // 
      this.mnuVerifyXML.Index = 1;
      this.mnuVerifyXML.Text = "Проверка на подписан XML";
      this.mnuVerifyXML.Click += new System.EventHandler(this.mnuVerifyXML_Click);
      // 
      // mnuCrypto
      // 
      this.mnuCrypto.Index = 1;
      this.mnuCrypto.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                              this.mnuEncrypt,
                                                                              this.mnuDecrypt});
      this.mnuCrypto.Text = "Криптиране";
      // 
      // mnuEncrypt
      // 
      this.mnuEncrypt.Index = 0;
      this.mnuEncrypt.Text = "Криптиране на файл";
      this.mnuEncrypt.Click += new System.EventHandler(this.mnuEncrypt_Click_1);
      // 
      // mnuDecrypt
      // 
      this.mnuDecrypt.Index = 1;
      this.mnuDecrypt.Text = "Декриптиране на файл";
      this.mnuDecrypt.Click += new System.EventHandler(this.mnuDecrypt_Click_1);
      // 
      // mnuCertCheck
      // 
      this.mnuCertCheck.Index = 2;
      this.mnuCertCheck.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                  this.mnuCheckInCRL});
      this.mnuCertCheck.Text = "Валидност на удост.";
      // 
      // mnuCheckInCRL
      // 
      this.mnuCheckInCRL.Index = 0;
      this.mnuCheckInCRL.Text = "Проверка на удостоверение по CRL";
      this.mnuCheckInCRL.Click += new System.EventHandler(this.mnuCheckInCRL_Click);
      // 
      // mnuTsa
      // 
      this.mnuTsa.Index = 3;
      this.mnuTsa.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                            this.mnuTsaReq,
                                                                            this.mnuTsaVerify});
      this.mnuTsa.Text = "TimeStamp";
      // 
      // mnuTsaReq
      // 
      this.mnuTsaReq.Index = 0;
      this.mnuTsaReq.Text = "Генериране на TimeStamp";
      this.mnuTsaReq.Click += new System.EventHandler(this.mnuTsaReq_Click);
      // 
      // mnuTsaVerify
      // 
      this.mnuTsaVerify.Index = 1;
      this.mnuTsaVerify.Text = "Проверка на TimeStamp";
      this.mnuTsaVerify.Click += new System.EventHandler(this.mnuTsaVerify_Click);
      // 
      // mnuConfig
      // 
      this.mnuConfig.Index = 4;
      this.mnuConfig.Text = "Конфигурация";
      this.mnuConfig.Click += new System.EventHandler(this.mnuConfig_Click);
      // 
      // mnuAbout
      // 
      this.mnuAbout.Index = 5;
      this.mnuAbout.Text = "За програмата";
      this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
      // 
      // pctLogo
      // 
      this.pctLogo.BackColor = System.Drawing.Color.White;
      this.pctLogo.Image = ((System.Drawing.Image)(resources.GetObject("pctLogo.Image")));
      this.pctLogo.Location = new System.Drawing.Point(-6, -18);
      this.pctLogo.Name = "pctLogo";
      this.pctLogo.Size = new System.Drawing.Size(642, 165);
      this.pctLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.pctLogo.TabIndex = 2;
      this.pctLogo.TabStop = false;
      // 
      // Form1
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.BackColor = System.Drawing.Color.White;
      this.CausesValidation = false;
      this.ClientSize = new System.Drawing.Size(638, 149);
      this.Controls.Add(this.pctLogo);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.Menu = this.mainMnu;
      this.Name = "Form1";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Load += new System.EventHandler(this.Form1_Load);
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Form1_KeyPress);
      ((System.ComponentModel.ISupportInitialize)(this.pctLogo)).EndInit();
      this.ResumeLayout(false);

    }

    /// <summary>
    /// The XML sign and verify items are hidden and disabled, so their click handlers cannot be
    /// reached from the menu. FormLangSet runs last because it resizes the form and positions the
    /// logo, which needs the finished layout.
    /// </summary>
    private void Form1_Load(object sender, System.EventArgs e)
    {
      mnuSignXML.Enabled = false;
      mnuSignXML.Visible = false;
      mnuVerifyXML.Enabled = false;
      mnuVerifyXML.Visible = false;
      Text = "Dorrinix - Tool";
      FormLangSet();
    }
    private void Form1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
      // KeyPreview lets the form see Escape before child controls.
      if (e.KeyChar == (char)Keys.Escape) Close();
    }
    /// <summary>
    /// Same pattern as the other dialog handlers. ShowDialog blocks until the dialog closes, then
    /// Dispose frees its window handle and GC.Collect forces a collection.
    /// </summary>
    private void mnuTsaReq_Click(object sender, System.EventArgs e)
    {
      Form6 frm6 = new Form6();
      frm6.StartPosition = FormStartPosition.CenterParent;
      frm6.ShowDialog();
      frm6.Dispose();
      frm6 = null;
      GC.Collect();
    }

    /// <summary>
    /// Opens Form5 the same modal way.
    /// </summary>
    private void mnuTsaVerify_Click(object sender, System.EventArgs e)
    {
      Form5 frm5 = new Form5();
      frm5.StartPosition = FormStartPosition.CenterParent;
      frm5.ShowDialog();
      frm5.Dispose();
      frm5 = null;
      GC.Collect();
    }

    /// <summary>
    /// Opens Form2 the same modal way.
    /// </summary>
    private void mnuSignPkcs7_Click(object sender, System.EventArgs e)
    {
      Form2 frm2 = new Form2();
      frm2.StartPosition = FormStartPosition.CenterParent;
      frm2.ShowDialog();
      frm2.Dispose();
      frm2 = null;
      GC.Collect();
    }

    /// <summary>
    /// Opens Form3 the same modal way.
    /// </summary>
    private void mnuVerifyPkcs7_Click(object sender, System.EventArgs e)
    {
      Form3 frm3 = new Form3();
      frm3.StartPosition = FormStartPosition.CenterParent;
      frm3.ShowDialog();
      frm3.Dispose();
      frm3 = null;
      GC.Collect();
    }

    /// <summary>
    /// This handler, not mnuEncrypt_Click, is the one InitializeComponent attaches to the encrypt
    /// item.
    /// </summary>
    private void mnuEncrypt_Click_1(object sender, System.EventArgs e)
    {
      Form11 frm11 = new Form11();
      frm11.StartPosition = FormStartPosition.CenterParent;
      frm11.ShowDialog();
      frm11.Dispose();
      frm11 = null;
      GC.Collect();
    }

    /// <summary>
    /// This handler, not mnuDecrypt_Click, is the one InitializeComponent attaches to the decrypt
    /// item.
    /// </summary>
    private void mnuDecrypt_Click_1(object sender, System.EventArgs e)
    {
      Form12 frm12 = new Form12();
      frm12.StartPosition = FormStartPosition.CenterParent;
      frm12.ShowDialog();
      frm12.Dispose();
      frm12 = null;
      GC.Collect();
    }

    private void mnuSignXML_Click(object sender, System.EventArgs e)
    {
      Form9 frm9 = new Form9();
      frm9.StartPosition = FormStartPosition.CenterParent;
      frm9.ShowDialog();
      frm9.Dispose();
      frm9 = null;
      GC.Collect();
    }

    private void mnuVerifyXML_Click(object sender, System.EventArgs e)
    {
      Form10 frm10 = new Form10();
      frm10.StartPosition = FormStartPosition.CenterParent;
      frm10.ShowDialog();
      frm10.Dispose();
      frm10 = null;
      GC.Collect();
    }

    private void mnuEncrypt_Click(object sender, System.EventArgs e)
    {
    }

    private void mnuDecrypt_Click(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// FormLangSet runs after the setup dialog closes, so the menu, window size and logo match
    /// whatever Vars.Sys.LangIndex holds at that point. Unlike most handlers, this one does not
    /// call GC.Collect.
    /// </summary>
    private void mnuConfig_Click(object sender, System.EventArgs e)
    {
      Form4 frm4 = new Form4();
      frm4.StartPosition = FormStartPosition.CenterParent;
      frm4.ShowDialog();
      frm4.Dispose();
      frm4 = null;
      FormLangSet();
    }

    private void mnuAbout_Click(object sender, System.EventArgs e)
    {
      Form7 frm7 = new Form7();
      frm7.StartPosition = FormStartPosition.CenterParent;
      frm7.ShowDialog();
      frm7.Dispose();
      frm7 = null;
      GC.Collect();
    }

    /// <summary>
    /// As with the setup dialog, the language is reapplied once the CRL dialog closes.
    /// </summary>
    private void mnuCheckInCRL_Click(object sender, System.EventArgs e)
    {
      Form8 frm8 = new Form8();
      frm8.StartPosition = FormStartPosition.CenterParent;
      frm8.ShowDialog();
      frm8.Dispose();
      frm8 = null;
      FormLangSet();
    }

    /// <summary>
    /// Index 0 gives Bulgarian texts and a width of 680; index 1 gives English texts and a width of
    /// 580. Any other index closes the window, but the centering code below still runs.
    /// </summary>
    private void FormLangSet()
    {
      switch (Vars.Sys.LangIndex)
      {
        case 0:
          Size = new System.Drawing.Size(680, 285);
          pctLogo.Location = new System.Drawing.Point(204, 59);
          mnuCrypto.Text = "Криптиране";
          mnuEncrypt.Text = "Криптиране на файл";
          mnuDecrypt.Text = "Декриптиране на файл";
          mnuSignature.Text = "Подписване";
          mnuSign.Text = "Подписване";
          mnuSignPkcs7.Text = "Подписване на файл";
          mnuSignXML.Text = "Подписване на XML";
          mnuSignVerify.Text = "Проверка";
          mnuVerifyPkcs7.Text = "Проверка на подписан файл";
          mnuVerifyXML.Text = "Проверка на подписан XML";

          mnuCertCheck.Text = "Валидност на удост.";
          mnuCheckInCRL.Text = "Проверка на удостоверение по CRL";
          mnuTsaReq.Text = "Генериране на TimeStamp";
          mnuTsaVerify.Text = "Проверка на TimeStamp";
          mnuConfig.Text = "Настройки";
          mnuAbout.Text = "За програмата";
          break;
        case 1:
          Size = new System.Drawing.Size(580, 285);
          pctLogo.Location = new System.Drawing.Point(154, 59);
          mnuCrypto.Text = "Encryption";
          mnuEncrypt.Text = "File Encrypt";
          mnuDecrypt.Text = "File Decrypt";
          mnuSignature.Text = "Signatures";
          mnuSign.Text = "Sign";
          mnuSignPkcs7.Text = "Sign file";
          mnuSignXML.Text = "Sign XML";
          mnuSignVerify.Text = "Verify";
          mnuVerifyPkcs7.Text = "Verify signed file";
          mnuVerifyXML.Text = "Verify signed XML";
          mnuCertCheck.Text = "Cert. verification";
          mnuCheckInCRL.Text = "Certificate verification by CRL";
          mnuTsaReq.Text = "Generate TimeStamp";
          mnuTsaVerify.Text = "Check TimeStamp";
          mnuConfig.Text = "Program Setup";
          mnuAbout.Text = "About";
          break;
        default:
          Close();
          break;
      } //switch
      // Size is the outer window size including borders, so the logo is centered against the outer
      // width rather than the client area.
      int FormWidth = Size.Width;    //get width of the form
      int FormHeight = Size.Height;  //get height of the form
      // Worked example with the 642-pixel logo: a width of 680 gives (680 - 642) / 2 = 19; a width
      // of 580 gives -62 / 2 = -31, so the image overhangs both edges equally. This overwrites the
      // Location set inside the switch.
      int x = (FormWidth - pctLogo.Size.Width) / 2;
      int y = 21;
      pctLogo.Location = new Point(x , y);
    }
  } //class Form1
} //namespace DralaDor
