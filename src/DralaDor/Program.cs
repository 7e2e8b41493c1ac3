/*
 * Starts the program. It fills Vars.Sys with the executable's folder, file name and assembly
 * version and the temp folder, then loads the settings file from that folder, then runs the window
 * that GetStartForm picks from the command line. ReadConfig must follow the ProgPath assignment,
 * because it builds the file path from ProgPath. It must also come before the start window is
 * built, so that the window sees the LangIndex and TsaServer read from the file.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DralaDor
{
	/// <summary>
	/// Начало на програмата: настройки, конфигурационен файл и команден ред
	/// </summary>
	public class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			// The trailing separator lets callers append a bare file name, as ReadConfig does with
			// ConfFileName.
			Vars.Sys.ProgPath = Path.GetDirectoryName(Application.ExecutablePath) + Path.DirectorySeparatorChar;
			Vars.Sys.ProgName = Path.GetFileName(Application.ExecutablePath);
			Vars.Sys.ProgVersion = typeof(Program).Assembly.GetName().Version.ToString();
			Vars.Sys.TempPath = Path.GetTempPath();
			ReadConfig();
			Application.Run(GetStartForm(args));
		}

		/// <summary>
		/// Чете CryptoTool.ini, който Form4 записва; липсващ файл се създава със стойностите по
		/// подразбиране, а при грешно съдържание се пита дали да бъде презаписан.
		/// </summary>
		public static void ReadConfig()
		{
			string confFile = Vars.Sys.ProgPath + Vars.Sys.ConfFileName;
			if (!FileHelper.FileExist(confFile))
			{
				FileHelper.FileWrite(confFile, Vars.Sys.ConfigFileContent);
			}
			byte[] fileBytes = null;
			// If the read fails, the method returns and every Vars.Sys setting keeps its current
			// value.
			if (!FileHelper.FileRead(confFile, ref fileBytes)) return;
			string content = Encoding.UTF8.GetString(fileBytes);
			string fileAssociate = Utils.GetValueFromString("FileAssotiation=", ref content, "\r");
			string language = Utils.GetValueFromString("Language=", ref content, "\r");
			string tsaServer = Utils.GetValueFromString("TsaServer=", ref content, "\r");
			// Only FileAssotiation and Language must be "0" or "1"; TsaServer is not checked. A
			// file holding only "Language=7" takes this branch.
			if ((fileAssociate != "0" && fileAssociate != "1") || (language != "0" && language != "1"))
			{
				DialogResult answer = DialogResult.None;
				// The question uses the language in effect before this read. For any LangIndex
				// other than 0 or 1, no box appears, answer stays None, and nothing is changed.
				switch (Vars.Sys.LangIndex)
				{
					case 0:
						answer = MessageBox.Show(Vars.Messages.ErrConfFileIsCorrupt_BG, Vars.Messages.CaptionMsg, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						break;
					case 1:
						answer = MessageBox.Show(Vars.Messages.ErrConfFileIsCorrupt_ENG, Vars.Messages.CaptionMsg, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						break;
				}
				// On Yes, the defaults are written and read back by a second call. On No, or if
				// the write fails, the settings stay as they were.
				if (answer == DialogResult.Yes && FileHelper.FileWrite(confFile, Vars.Sys.ConfigFileContent)) ReadConfig();
				return;
			}
			Vars.Sys.FileAssociate = fileAssociate == "1";
			Vars.Sys.LangIndex = Convert.ToInt32(language);
			// An empty TsaServer value keeps the server already set.
			if (tsaServer != "") Vars.Sys.TsaServer = tsaServer;
		}

		/// <summary>
		/// Избира прозореца според командния ред: "файл" или "файл" /s|/e|/t, както ги регистрира Form4
		/// </summary>
		public static Form GetStartForm(string[] args)
		{
			if (args.Length == 0) return new Form1();
			Vars.Sys.FileFromCmdLine = args[0];
			// A second argument replaces the lowercased extension outright and is compared as
			// given. For example, "a.txt" "/s" opens Form2, and FileFromCmdLine stays "a.txt".
			string fileExt = Utils.GetFileExtensionFromName(ref args[0]).ToLower();
			if (args.Length > 1) fileExt = args[1];
			switch (fileExt)
			{
				case Vars.FileExtensions.AllFilesSign:
					return new Form2();
				case Vars.FileExtensions.AllFilesEncrypt:
					return new Form11();
				case Vars.FileExtensions.AllFilesTimeStamp:
					return new Form6();
				case Vars.FileExtensions.p7s:
				case Vars.FileExtensions.p7m:
					return new Form3();
				case Vars.FileExtensions.tsr:
					return new Form5();
				case Vars.FileExtensions.enc:
					return new Form12();
			}
			// For an unknown extension or switch, the file is dropped so that Form1 opens with no
			// file.
			Vars.Sys.FileFromCmdLine = null;
			return new Form1();
		}
	}
}
