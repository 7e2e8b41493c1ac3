/*
 * Decrypts one .enc file in two steps and closes itself when done. First btnFileInput_Click takes
 * the path from the command line or from an open dialog. It rejects files that are empty or larger
 * than the configured limit, reads the bytes and lets CmsEncrypt.DecryptingDecode fill in the
 * algorithm name. The decrypt button, wired to btnCheckFile_Click, then asks for a save path,
 * decrypts the held bytes and writes them out. The file name, path and algorithm sit in static
 * fields shared by every instance and are cleared when the form closes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

namespace DralaDor
{
	public class Form12 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox grpDecrypt;
		private System.Windows.Forms.Button btnDecryptFile;
		private System.Windows.Forms.Label txtEncrFile;
		private System.Windows.Forms.Label txtAlgName;
		private System.Windows.Forms.Label lblEncrFile;
		private System.Windows.Forms.Label lblAlgName;
		private System.Windows.Forms.Button btnFileInput;

		/// <summary>
		/// Static, so a value left here is seen by any later Form12 until Form12_FormClosing clears
		/// it.
		/// </summary>
		private static string FilePath;
		private static string FileName;
		private static string AlgName;

		/// <summary>
		/// Stays null until a file is read and decoded, and btnCheckFile_Click does nothing while
		/// it is null.
		/// </summary>
		private byte[] encryptedData = null;
		private System.ComponentModel.IContainer components = null;

		public Form12()
		{
			InitializeComponent();
		}

		/// <summary>
		/// FormLangSet runs first, so its default branch can close the form before any file is
		/// loaded.
		/// </summary>
		private void Form12_Load(object sender, System.EventArgs e)
		{
            this.Text = "Dorrinix - Tool";
            FormLangSet();
			if(Vars.Sys.FileFromCmdLine != null)
			{
				this.Text = Utils.GetFileNameFromPath(Vars.Sys.FileFromCmdLine) + ", Dorrinix - Tool";
				// With FileFromCmdLine set, the click handler skips the open dialog and loads that
				// file directly.
				// PerformClick does nothing while the form is still hidden, so the handler is called.
				btnFileInput_Click(this, EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Clears the static fields so the next instance does not start with this file's name, path
		/// or algorithm.
		/// </summary>
		private void Form12_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			FileName = null;
			FilePath = null;
			AlgName = null;
			encryptedData = null;
		}

		/// <summary>
		/// This only sees Escape because InitializeComponent sets KeyPreview to true.
		/// </summary>
		private void Form12_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar==(char)Keys.Escape)
				this.Close();
		}
				
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// A read or size failure keeps btnFileInput enabled so another file can be picked. A
		/// decode failure closes the form, and success locks the input button.
		/// </summary>
		private void btnFileInput_Click(object sender, System.EventArgs e)
		{
			long flen;
			if(Vars.Sys.FileFromCmdLine == null)
			{
				System.Windows.Forms.FileDialog dlg1 = new System.Windows.Forms.OpenFileDialog();
				// Cleared before ShowDialog so that an empty name afterwards means nothing was
				// chosen, because the dialog result itself is not checked.
				dlg1.FileName = "";
				switch(Vars.Sys.LangIndex)
				{
					case 0:
						dlg1.Title = "Dorrinix - Tool, файл за декриптиране";
						break;
					case 1:
						dlg1.Title = "Dorrinix - Tool, file for decryption";
						break;
				}
				dlg1.Filter = "All Files (*.enc)|*.enc";
				dlg1.CheckFileExists = true;
				dlg1.ShowDialog();
				if(dlg1.FileName == "")
				{
					this.Text = "Dorrinix - Tool";
					encryptedData = null;
					AlgName = null;
					dlg1.Dispose();
					System.GC.Collect();
					return;
				}
				FileName = Utils.GetFileNameFromPath(dlg1.FileName);
				FilePath = Utils.GetPathNoFileName(dlg1.FileName);
				dlg1.Dispose(); dlg1=null;
			}	
			else
			{
				FileName = Utils.GetFileNameFromPath(Vars.Sys.FileFromCmdLine);
				FilePath = Utils.GetPathNoFileName(Vars.Sys.FileFromCmdLine);
			}
			
			// flen stays 0 unless GetFileLenght sets it, and 0 is then reported as an empty file.
			flen=0;
			FileHelper.GetFileLenght((FilePath+FileName), ref flen);
			if(flen>Vars.Sys.MaxBytesDecryptFileLenght)
			{
				switch(Vars.Sys.LangIndex)
				{
					case 0:
						System.Windows.Forms.MessageBox.Show("Декриптирането е прекратено, причина: Файлът е прекалено голям.\nМаксималната големина на файла може да е " + Vars.Sys.MaxMBDecryptFileLenght.ToString() + "MB.",	"Dorrinix - Tool",	MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						break;
					case 1:
						System.Windows.Forms.MessageBox.Show("File for decrypting is to large. Max file lenght is " + Vars.Sys.MaxMBDecryptFileLenght.ToString() + "MB.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						break;
				}
				return;
			}
			else if(flen<1)
			{
				switch(Vars.Sys.LangIndex)
				{
					case 0:
						System.Windows.Forms.MessageBox.Show("Грешка: Файлът избран от Вас е празен.",	"Dorrinix - Tool",	MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						break;
					case 1:
						System.Windows.Forms.MessageBox.Show("Error, file is empty.", "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						break;
				}
				return;
			}
			else if(!FileHelper.FileRead((FilePath+FileName), ref encryptedData))
			{
				// Read failure shows no message here and leaves the form open.
				encryptedData = null;
				FilePath = null;
				FileName = null;
				return;
			}
			else if(!CryptoUtils.CmsEncrypt.DecryptingDecode(ref encryptedData, ref AlgName))
			{
                // DecryptingDecode takes encryptedData by ref and also yields AlgName; when it
                // fails the form closes.
                this.Text = "Dorrinix - Tool";
                AlgName = null;
				encryptedData = null;
				btnDecryptFile.Enabled = false;
				this.Close();
				return;
			}
			else
			{
                // Shows the chosen name and algorithm, and from here only decrypting or closing is
                // possible.
                this.Text = FileName + ", Dorrinix - Tool";
                txtEncrFile.Text = FileName;
				txtAlgName.Text = AlgName;
				btnDecryptFile.Enabled = true;
				btnFileInput.Enabled = false;
				System.GC.Collect();
			}
		}

		/// <summary>
		/// Every path that gets past the null check closes the form, whether the user cancels,
		/// decryption fails or the write fails.
		/// </summary>
		private void btnCheckFile_Click(object sender, System.EventArgs e)
		{
			if(encryptedData == null) return;

			// If stripping the extension gives "", the full name is kept. For example, if the
			// helpers return "report.pdf" and ".pdf", the filter becomes "(*.pdf)|*.pdf".
			string tmpFilePath = Utils.GetFileWithoutExtension(ref FileName);
			if(tmpFilePath == "") tmpFilePath = FileName;
			
			string ext = Utils.GetFileExtensionFromName(ref tmpFilePath);
            
			FileDialog dlg1 = new SaveFileDialog();
			dlg1.FileName = tmpFilePath;
			if(ext=="")
				dlg1.Filter = "(*.*)|*.*";
			else
				dlg1.Filter = "(*" + ext + ")|*" + ext;
			switch(Vars.Sys.LangIndex)
			{
				case 0:
					dlg1.Title = "Dorrinix - Tool, файл за декриптиране";
					break;
				case 1:
					dlg1.Title = "Dorrinix - Tool, file for decryption";
					break;
			}
			// The empty-name check below also covers a dialog that returns without a path.
			if(dlg1.ShowDialog() == DialogResult.Cancel )
			{
				dlg1.Dispose(); dlg1=null;
				this.Close();
				return;
			}
			if(dlg1.FileName == "")
			{
				dlg1.Dispose(); dlg1=null;
				this.Close();
				return;
			}

			tmpFilePath = dlg1.FileName;
			dlg1.Dispose(); dlg1=null;

			//procedure
			byte[] encrDataSample = null;
			// Decrypting fills encrDataSample from encryptedData; the held bytes are dropped
			// before writing, whether or not the write succeeds.
			if(CryptoUtils.CmsEncrypt.Decrypting(ref encryptedData, ref encrDataSample))
			{
				encryptedData = null;
				// A failed write shows no message here, and the form still closes.
				if(FileHelper.FileWrite(tmpFilePath, ref encrDataSample))
				{
					encrDataSample = null;
					System.GC.Collect();
					switch(Vars.Sys.LangIndex)
					{
						case 0:
							System.Windows.Forms.MessageBox.Show("Файлът е декриптиран: " + tmpFilePath,
								"Dorrinix - Tool",
								MessageBoxButtons.OK,
								MessageBoxIcon.Asterisk);
							break;
						case 1:
							System.Windows.Forms.MessageBox.Show("File is decrypted: " + tmpFilePath,
								"Dorrinix - Tool",
								MessageBoxButtons.OK,
								MessageBoxIcon.Asterisk);
							break;
					}
				}
			}
			else
			{
				encryptedData = null;
				encrDataSample = null;
			}
			this.Close();
			return;
		}

		private void FormLangSet()
		{
			switch(Vars.Sys.LangIndex)
			{
				case 0: //bul
					grpDecrypt.Text = "Декриптиране:";
					lblEncrFile.Text = "Криптиран файл:";
					lblAlgName.Text = "Криптиращ алгоритъм:";
					btnFileInput.Text = "Криптиран файл";
					btnDecryptFile.Text = "Декриптирай файл";
					btnCancel.Text = "Затвори";
					break;

				case 1: //eng
					grpDecrypt.Text = "File decryption:";
					lblEncrFile.Text = "Encrypted file:";
					lblAlgName.Text = "Algorithm name:";
					btnFileInput.Text = "Encrypted file";
					btnDecryptFile.Text = "Decrypting file";
					btnCancel.Text = "Close";
					break;
				// Any other language index closes the form.
				default:
					this.Close();
					break;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// btnDecryptFile starts disabled and its Click goes to btnCheckFile_Click.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form12));
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpDecrypt = new System.Windows.Forms.GroupBox();
			this.txtEncrFile = new System.Windows.Forms.Label();
			this.txtAlgName = new System.Windows.Forms.Label();
			this.lblEncrFile = new System.Windows.Forms.Label();
			this.lblAlgName = new System.Windows.Forms.Label();
			this.btnDecryptFile = new System.Windows.Forms.Button();
			this.btnFileInput = new System.Windows.Forms.Button();
			this.grpDecrypt.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.CausesValidation = false;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(404, 79);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(100, 23);
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "Затвори";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// grpDecrypt
			// 
			this.grpDecrypt.CausesValidation = false;
			this.grpDecrypt.Controls.Add(this.txtEncrFile);
			this.grpDecrypt.Controls.Add(this.txtAlgName);
			this.grpDecrypt.Controls.Add(this.lblEncrFile);
			this.grpDecrypt.Controls.Add(this.lblAlgName);
			this.grpDecrypt.Location = new System.Drawing.Point(8, 1);
			this.grpDecrypt.Name = "grpDecrypt";
			this.grpDecrypt.Size = new System.Drawing.Size(496, 72);
			this.grpDecrypt.TabIndex = 10;
			this.grpDecrypt.TabStop = false;
			this.grpDecrypt.Text = " Декриптиране: ";
			// 
			// txtEncrFile
			// 
			this.txtEncrFile.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.txtEncrFile.CausesValidation = false;
			this.txtEncrFile.Location = new System.Drawing.Point(158, 42);
			this.txtEncrFile.Name = "txtEncrFile";
			this.txtEncrFile.Size = new System.Drawing.Size(324, 20);
			this.txtEncrFile.TabIndex = 19;
			this.txtEncrFile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtAlgName
			// 
			this.txtAlgName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.txtAlgName.CausesValidation = false;
			this.txtAlgName.Location = new System.Drawing.Point(158, 16);
			this.txtAlgName.Name = "txtAlgName";
			this.txtAlgName.Size = new System.Drawing.Size(324, 20);
			this.txtAlgName.TabIndex = 17;
			this.txtAlgName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblEncrFile
			// 
			this.lblEncrFile.CausesValidation = false;
			this.lblEncrFile.Location = new System.Drawing.Point(10, 42);
			this.lblEncrFile.Name = "lblEncrFile";
			this.lblEncrFile.Size = new System.Drawing.Size(142, 20);
			this.lblEncrFile.TabIndex = 16;
			this.lblEncrFile.Text = "Криптиран файл:";
			this.lblEncrFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblAlgName
			// 
			this.lblAlgName.CausesValidation = false;
			this.lblAlgName.Location = new System.Drawing.Point(10, 16);
			this.lblAlgName.Name = "lblAlgName";
			this.lblAlgName.Size = new System.Drawing.Size(142, 20);
			this.lblAlgName.TabIndex = 14;
			this.lblAlgName.Text = "Криптиращ алгоритъм:";
			this.lblAlgName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnDecryptFile
			// 
			this.btnDecryptFile.CausesValidation = false;
			this.btnDecryptFile.Enabled = false;
			this.btnDecryptFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDecryptFile.Location = new System.Drawing.Point(134, 79);
			this.btnDecryptFile.Name = "btnDecryptFile";
			this.btnDecryptFile.Size = new System.Drawing.Size(120, 23);
			this.btnDecryptFile.TabIndex = 9;
			this.btnDecryptFile.Text = "Декриптирай файл";
			this.btnDecryptFile.Click += new System.EventHandler(this.btnCheckFile_Click);
			// 
			// btnFileInput
			// 
			this.btnFileInput.CausesValidation = false;
			this.btnFileInput.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnFileInput.Location = new System.Drawing.Point(8, 79);
			this.btnFileInput.Name = "btnFileInput";
			this.btnFileInput.Size = new System.Drawing.Size(120, 23);
			this.btnFileInput.TabIndex = 13;
			this.btnFileInput.Text = "Криптиран файл";
			this.btnFileInput.Click += new System.EventHandler(this.btnFileInput_Click);
			// 
			// Form12
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(512, 108);
			this.Controls.Add(this.btnFileInput);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.grpDecrypt);
			this.Controls.Add(this.btnDecryptFile);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Name = "Form12";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form12_FormClosing);
			this.Load += new System.EventHandler(this.Form12_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Form12_KeyPress);
			this.grpDecrypt.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
