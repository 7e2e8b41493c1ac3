/*
 * A settings dialog for the time-stamp server, the interface language and Windows file
 * associations. Load localizes the captions from Vars.Sys.LangIndex and then fills the controls
 * from Vars.Sys. Save copies the control values back into Vars.Sys and then either registers or
 * removes the four file types and their context-menu verbs. It then replaces the config file and
 * closes only if both the delete and the write succeed. Escape and the Close button close the form
 * without saving anything.
 */
#region ------- usind section ------
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Resources;
using static DralaDor.Utils;
#endregion

namespace DralaDor
{
	/// <summary>
	/// =========== Програмни настройки ============
	/// </summary>
	public class Form4 : System.Windows.Forms.Form
	{
		#region ----- private - forms variables ------------
		private System.Windows.Forms.GroupBox grpConfig;
		private System.Windows.Forms.Label lblTSAserver;
		private System.Windows.Forms.TextBox txtTSAserver;
		private System.Windows.Forms.CheckBox chkFileAssociation;
		private System.Windows.Forms.ComboBox cmboLanguage;
		private System.Windows.Forms.TextBox txtProxy;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblHttpProxy;
		private System.Windows.Forms.Label lblLahgSel;

		/// <summary>
		/// Designer container, checked for null in Dispose because no component in
		/// InitializeComponent is added to it.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion
		#region ------------ Форма -------------
		/// <summary>
		/// инициализационен конструктор на класа
		/// </summary>
		public Form4()
		{
			// Creates the controls and wires the Load, KeyPress and Click handlers, so it must run
			// before Load fills the controls.
			InitializeComponent();
		}

		/// <summary>
		/// Използвани ресурси
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		#region ------ InitializeComponent -------
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form4));
			this.grpConfig = new System.Windows.Forms.GroupBox();
			this.txtProxy = new System.Windows.Forms.TextBox();
			this.lblHttpProxy = new System.Windows.Forms.Label();
			this.cmboLanguage = new System.Windows.Forms.ComboBox();
			this.chkFileAssociation = new System.Windows.Forms.CheckBox();
			this.txtTSAserver = new System.Windows.Forms.TextBox();
			this.lblLahgSel = new System.Windows.Forms.Label();
			this.lblTSAserver = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpConfig.SuspendLayout();
			this.SuspendLayout();
			// grpConfig
			// 
			this.grpConfig.Controls.Add(this.txtProxy);
			this.grpConfig.Controls.Add(this.lblHttpProxy);
			this.grpConfig.Controls.Add(this.cmboLanguage);
			this.grpConfig.Controls.Add(this.chkFileAssociation);
			this.grpConfig.Controls.Add(this.txtTSAserver);
			this.grpConfig.Controls.Add(this.lblLahgSel);
			this.grpConfig.Controls.Add(this.lblTSAserver);
			this.grpConfig.Location = new System.Drawing.Point(8, 2);
			this.grpConfig.Name = "grpConfig";
			this.grpConfig.Size = new System.Drawing.Size(536, 126);
			this.grpConfig.TabIndex = 0;
			this.grpConfig.TabStop = false;
			// 
			// txtProxy
			// 
			this.txtProxy.BackColor = System.Drawing.SystemColors.Window;
			this.txtProxy.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtProxy.Location = new System.Drawing.Point(152, 96);
			this.txtProxy.MaxLength = 0;
			this.txtProxy.Name = "txtProxy";
			this.txtProxy.ReadOnly = true;
			this.txtProxy.Size = new System.Drawing.Size(376, 20);
			this.txtProxy.TabIndex = 10;
			this.txtProxy.Text = "Взима се автоматично от настройките на Internet Explorer";
			// 
			// lblHttpProxy
			// 
			this.lblHttpProxy.Location = new System.Drawing.Point(8, 96);
			this.lblHttpProxy.Name = "lblHttpProxy";
			this.lblHttpProxy.Size = new System.Drawing.Size(136, 16);
			this.lblHttpProxy.TabIndex = 9;
			this.lblHttpProxy.Text = "HTTP Прокси сървър:";
			// 
			// cmboLanguage
			// 
			this.cmboLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmboLanguage.Location = new System.Drawing.Point(152, 48);
			this.cmboLanguage.Name = "cmboLanguage";
			this.cmboLanguage.Size = new System.Drawing.Size(376, 21);
			this.cmboLanguage.TabIndex = 7;
			// 
			// chkFileAssociation
			// 
			this.chkFileAssociation.Location = new System.Drawing.Point(152, 73);
			this.chkFileAssociation.Name = "chkFileAssociation";
			this.chkFileAssociation.Size = new System.Drawing.Size(376, 16);
			this.chkFileAssociation.TabIndex = 6;
			this.chkFileAssociation.Text = "Асоцииране на файловете и добавяне на контексно меню";
			// 
			// txtTSAserver
			// 
			this.txtTSAserver.BackColor = System.Drawing.SystemColors.Window;
			this.txtTSAserver.Location = new System.Drawing.Point(152, 24);
			this.txtTSAserver.MaxLength = 300;
			this.txtTSAserver.Name = "txtTSAserver";
			this.txtTSAserver.ReadOnly = true;
			this.txtTSAserver.Size = new System.Drawing.Size(376, 20);
			this.txtTSAserver.TabIndex = 3;
			this.txtTSAserver.Leave += new System.EventHandler(this.txtTSAserver_Leave);
			// 
			// lblLahgSel
			// 
			this.lblLahgSel.Location = new System.Drawing.Point(8, 48);
			this.lblLahgSel.Name = "lblLahgSel";
			this.lblLahgSel.Size = new System.Drawing.Size(144, 16);
			this.lblLahgSel.TabIndex = 2;
			this.lblLahgSel.Text = "Избор на език:";
			this.lblLahgSel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblTSAserver
			// 
			this.lblTSAserver.Location = new System.Drawing.Point(8, 24);
			this.lblTSAserver.Name = "lblTSAserver";
			this.lblTSAserver.Size = new System.Drawing.Size(144, 16);
			this.lblTSAserver.TabIndex = 0;
			this.lblTSAserver.Text = "TimeStamp сървър:";
			this.lblTSAserver.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnSave
			// 
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSave.Location = new System.Drawing.Point(8, 136);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(75, 23);
			this.btnSave.TabIndex = 1;
			this.btnSave.Text = "Запиши";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(470, 136);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Затвори";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// Form4
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(552, 167);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.grpConfig);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Name = "Form4";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form4_Closing);
			this.Load += new System.EventHandler(this.Form4_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Form4_KeyPress);
			this.grpConfig.ResumeLayout(false);
			this.grpConfig.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#region ---------- Form Assistance ----------
		#region -------- Load ------------
		/// <summary>
		/// настройване на елементи от програмата
		/// </summary>
		private void Form4_Load(object sender, System.EventArgs e)
		{
			// заглавна лента
			this.Text = "Dorrinix - Tool";
			// Runs before the combo items are added and reads the stored index rather than the
			// combo; an index other than 0 or 1 makes it call Close from inside Load.
			FormLangSet();

			// език
			cmboLanguage.Items.Add("Български");
			// Item order defines the index meaning used everywhere else: 0 is Bulgarian and 1 is
			// English, matching the LangIndex switch cases.
			cmboLanguage.Items.Add("English");

			// конфигурационни данни
			txtTSAserver.Text = Vars.Sys.TsaServer;
			// Setting SelectedIndex to a value of 2 or more throws, because only two items exist;
			// -1 leaves the combo empty.
			cmboLanguage.SelectedIndex = Vars.Sys.LangIndex;
			chkFileAssociation.Checked = Vars.Sys.FileAssociate;
		}

		#endregion
		#region --------- Closing -------------
		/// <summary>
		/// при затваряне на программата
		/// </summary>
		private void Form4_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}
		#endregion
		#region ----- натискане на Escape ----
		/// <summary>
		/// Escape приключва формата
		/// </summary>
		private void Form4_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// бутон Escape
			if (e.KeyChar == (char)Keys.Escape) Close();
		}
		#endregion
		#region -------- Button_Click ----------
		/// <summary>
		/// бутон Затвори
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// бутон Запиши
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// записване на файл с настройки
			StringBuilder StrBldr = new StringBuilder();
			// Key names here are written exactly as readers of the config file must expect them;
			// the TSA server is not part of the file text.
			StrBldr.Append("FileAssotiation=");
			// Convert.ToInt32 maps the checkbox state to 1 or 0. For example, checked with English
			// selected gives "FileAssotiation=1\r\nLanguage=1\r\n".
			StrBldr.Append(Convert.ToInt32(chkFileAssociation.Checked).ToString());
			StrBldr.Append("\r\n");
			StrBldr.Append("Language=");
			StrBldr.Append(cmboLanguage.SelectedIndex.ToString());
			StrBldr.Append("\r\n");
			// Encoding.UTF8.GetBytes produces no byte-order mark, so the file starts directly with
			// the first key.
			Byte[] FileByte = Encoding.UTF8.GetBytes(StrBldr.ToString());
			StrBldr = null;

			// настройки в глобални променливи
			Vars.Sys.TsaServer = txtTSAserver.Text;
			// Globals are updated before the registry and file steps. If a later file step returns
			// early, memory keeps the new values while the dialog stays open.
			Vars.Sys.FileAssociate = chkFileAssociation.Checked;
			Vars.Sys.LangIndex = cmboLanguage.SelectedIndex;

			// записване в регистъра
			if (chkFileAssociation.Checked) //включени файлови асоцииации
			{
				// ----- регистриране на типовете файлове в ОС Windows -----
				// P7S файл
				RegistryEdit.Associate_File(".p7s", "P7SFile.Dorrinix-Signer", "PKCS #7 Signature", Vars.Sys.ProgPath + Vars.Sys.ProgName, "Sign.ico");

				// P7M файл
				RegistryEdit.Associate_File(".p7m", "P7MFile.Dorrinix-Signer", "PKCS #7 MIME Message", Vars.Sys.ProgPath + Vars.Sys.ProgName, "Sign.ico");

				// TSR файл
				RegistryEdit.Associate_File(".tsr", "TSRFile.Dorrinix-Signer", "TSP Response", Vars.Sys.ProgPath + Vars.Sys.ProgName, "Tsr.ico");

				// enc файл
				RegistryEdit.Associate_File(".enc", "Encrypted.Dorrinix-Signer", "Encrypted file", Vars.Sys.ProgPath + Vars.Sys.ProgName, "Encrypt.ico");

				//фиксери за контекстно меню
				RegContextMnuClear();

				// Switches on the index just taken from the combo; if nothing is selected (-1),
				// the old verbs are cleared and none are added.
				switch (Vars.Sys.LangIndex)
				{
					// Verbs under "*" appear for every file type and pass /e, /s or /t to the
					// program to choose encrypt, sign or time-stamp.
					case 0:
						RegistryEdit.ContextMnuAdd("*", "Криптирай със Dorrinix", Vars.Sys.ProgPath + Vars.Sys.ProgName, "/e");
						RegistryEdit.ContextMnuAdd("*", "Подпиши със Dorrinix",   Vars.Sys.ProgPath + Vars.Sys.ProgName, "/s");
						RegistryEdit.ContextMnuAdd("*", "Генерирай TimeStamp със Dorrinix", Vars.Sys.ProgPath + Vars.Sys.ProgName, "/t");

						// Verbs on the program's own file classes are registered without an
						// argument string.
						RegistryEdit.ContextMnuAdd("P7SFile.Dorrinix-Signer", "Провери подпис със Dorrinix", Vars.Sys.ProgPath + Vars.Sys.ProgName);
						RegistryEdit.ContextMnuAdd("P7MFile.Dorrinix-Signer", "Провери подпис със Dorrinix", Vars.Sys.ProgPath + Vars.Sys.ProgName);
						RegistryEdit.ContextMnuAdd("TSRFile.Dorrinix-Signer", "Провери TimeStamp със Dorrinix",  Vars.Sys.ProgPath + Vars.Sys.ProgName);
						RegistryEdit.ContextMnuAdd("Encrypted.Dorrinix-Signer", "Декриптирай със Dorrinix", Vars.Sys.ProgPath + Vars.Sys.ProgName);
						break;
					// Same registrations as case 0 with English verb names, which
					// RegContextMnuClear also knows how to remove.
					case 1:
						RegistryEdit.ContextMnuAdd("*", "Encrypt with Dorrinix",  Vars.Sys.ProgPath + Vars.Sys.ProgName, "/e");
						RegistryEdit.ContextMnuAdd("*", "Sign with Dorrinix",     Vars.Sys.ProgPath + Vars.Sys.ProgName, "/s");
						RegistryEdit.ContextMnuAdd("*", "Generate TimeStamp with Dorrinix", Vars.Sys.ProgPath + Vars.Sys.ProgName, "/t");

						RegistryEdit.ContextMnuAdd("P7SFile.Dorrinix-Signer", "Check signature with Dorrinix", Vars.Sys.ProgPath + Vars.Sys.ProgName);
						RegistryEdit.ContextMnuAdd("P7MFile.Dorrinix-Signer", "Check signature with Dorrinix", Vars.Sys.ProgPath + Vars.Sys.ProgName);
						RegistryEdit.ContextMnuAdd("TSRFile.Dorrinix-Signer", "TimeStamp check with Dorrinix", Vars.Sys.ProgPath + Vars.Sys.ProgName);
						RegistryEdit.ContextMnuAdd("Encrypted.Dorrinix-Signer", "Decrypt with Dorrinix", Vars.Sys.ProgPath + Vars.Sys.ProgName);
						break;
				}
			}
			else //изключени файлови асоцииации
			{
				// ----- регистриране на типовете файлове в ОС Windows -----
				//P7S файл
				RegistryEdit.DeleteExtKey("P7SFile.Dorrinix-Signer", true);
				// For .p7s and .p7m, the extension key is kept and its default value is pointed at
				// the class name "P7SFile" or "P7MFile" instead of being deleted.
				RegistryEdit.SetExtDefaultValue(".p7s", "P7SFile");

				//P7M файл
				RegistryEdit.DeleteExtKey("P7MFile.Dorrinix-Signer", true);
				RegistryEdit.SetExtDefaultValue(".p7m", "P7MFile");

				//TSR файл
				RegistryEdit.DeleteExtKey(".tsr", true);
				// For .tsr and .enc, both the extension key and the program's class key are
				// removed entirely.
				RegistryEdit.DeleteExtKey("TSRFile.Dorrinix-Signer", true);

				//enc файл
				RegistryEdit.DeleteExtKey(".enc", true);
				RegistryEdit.DeleteExtKey("Encrypted.Dorrinix-Signer", true);

				//фиксери за контекстно меню
				RegContextMnuClear();
			}

			// промяна на config.ini
			if (!FileHelper.FileDelete(Vars.Sys.ProgPath + Vars.Sys.ConfFileName)) return;
			// Either failure returns before Close, leaving the dialog open after the registry and
			// Vars.Sys have already changed; a failed write after a successful delete leaves no
			// config file.
			if (!FileHelper.FileWrite(Vars.Sys.ProgPath + Vars.Sys.ConfFileName, ref FileByte)) return;
			FileByte = null;

			// приключва диалога
			Close();
		}
		#endregion
		/// <summary>
		/// Wired to the Leave event of a read-only box and does nothing.
		/// </summary>
		private void txtTSAserver_Leave(object sender, System.EventArgs e)
		{

		}
		#endregion

		#region ======== Подпомагаща функция =========
		#region -------- RegContextMnuClear --------
		/// <summary>
		/// изчиства фиксерите в регистъра за контекстно меню
		/// </summary>
		private void RegContextMnuClear()
		{
			// P7S, P7M и TSR
			RegistryEdit.DeleteExtKey("P7SFile.Dorrinix-Signer\\shell\\Провери подпис със Dorrinix", true);
			// Each verb is deleted under both its Bulgarian and English names so that switching
			// language leaves no stale entry. This must run before the add step so names are not
			// duplicated.
			RegistryEdit.DeleteExtKey("P7SFile.Dorrinix-Signer\\shell\\Check signature with Dorrinix", true);
			RegistryEdit.DeleteExtKey("P7MFile.Dorrinix-Signer\\shell\\Провери подпис със Dorrinix", true);
			RegistryEdit.DeleteExtKey("P7MFile.Dorrinix-Signer\\shell\\Check signature with Dorrinix", true);
			RegistryEdit.DeleteExtKey("TSRFile.Dorrinix-Signer\\shell\\Провери TimeStamp със Dorrinix", true);
			RegistryEdit.DeleteExtKey("TSRFile.Dorrinix-Signer\\shell\\TimeStamp check with Dorrinix", true);
			RegistryEdit.DeleteExtKey("Encrypted.Dorrinix-Signer\\shell\\Декриптирай със Dorrinix", true);
			RegistryEdit.DeleteExtKey("Encrypted.Dorrinix-Signer\\shell\\Decrypt with Dorrinix", true);

			// *
			RegistryEdit.DeleteExtKey("*\\shell\\Криптирай със Dorrinix", true);
			// The "*" list also removes decrypt verbs that the save path never adds there.
			RegistryEdit.DeleteExtKey("*\\shell\\Encrypt with Dorrinix", true);
			RegistryEdit.DeleteExtKey("*\\shell\\Декриптирай със Dorrinix", true);
			RegistryEdit.DeleteExtKey("*\\shell\\Decrypt with Dorrinix", true);
			RegistryEdit.DeleteExtKey("*\\shell\\Подпиши със Dorrinix", true);
			RegistryEdit.DeleteExtKey("*\\shell\\Sign with Dorrinix", true);
			RegistryEdit.DeleteExtKey("*\\shell\\Генерирай TimeStamp със Dorrinix", true);
			RegistryEdit.DeleteExtKey("*\\shell\\Generate TimeStamp with Dorrinix", true);
		}
		#endregion
		#region --------- FormLangSet ----------
		/// <summary>
		/// настройка на формата според избрания език
		/// </summary>
		private void FormLangSet()
		{
			//актиивни елементи
			switch (Vars.Sys.LangIndex)
			{
				// Captions are set in code on every load, so the designer texts only show until
				// Load runs.
				case 0: //български
					grpConfig.Text = " Конфигурация на програмата: ";
					lblTSAserver.Text = "TimeStamp сървър:";
					lblLahgSel.Text = "Избор на език:";
					chkFileAssociation.Text = "Асоцииране на файловете и добавяне на контекстно меню";
					lblHttpProxy.Text = "HTTP Прокси сървър:";
					txtProxy.Text = "Взима се автоматично от настройките на Internet Explorer";
					btnSave.Text = "Запиши";
					btnCancel.Text = "Затвори";
					break;
				case 1: //английски
					grpConfig.Text = " Setup program: ";
					lblTSAserver.Text = "TimeStamp server:";
					lblLahgSel.Text = "Change language:";
					chkFileAssociation.Text = "File association and add program to context menu";
					lblHttpProxy.Text = "HTTP Proxy Server:";
					txtProxy.Text = "Get proxy configuration from Internet Explorer";
					btnSave.Text = "Save";
					btnCancel.Text = "Close";
					break;
				// Any other language index closes the form instead of showing untranslated
				// captions.
				default:
					Close();
					break;
			}
		}
		#endregion
		#endregion	
	}
}
