/*
 * Tests Program.ReadConfig on the settings file in TestEnv.Dir, GetStartForm's choice of window,
 * and the Form4 settings window. Form4 writes that file and registers shell menu commands in the
 * Mono registry that TestEnv points to. Reading TestEnv.Dir runs TestEnv's static setup, so no
 * Init call is needed. The constructor resets the static settings that earlier tests change.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DralaDor;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests
{
	public class StartTests
	{
		static readonly string ConfFile = TestEnv.Dir + Vars.Sys.ConfFileName;

		public StartTests()
		{
			Vars.Sys.LangIndex = 0;
			Vars.Sys.FileAssociate = false;
			Vars.Sys.FileFromCmdLine = null;
		}

		[Fact]
		public void ReadConfig_ReadsLanguageAssociationAndTsaServer()
		{
			// Values end in "\r\n" here; the second file ends its last value with a bare "\r", and
			// it must still be read.
			File.WriteAllText(ConfFile, "FileAssotiation=0\r\nLanguage=1\r\nTsaServer=http://127.0.0.1:1/tsa\r\n");
			Program.ReadConfig();
			Assert.Equal(1, Vars.Sys.LangIndex);
			Assert.False(Vars.Sys.FileAssociate);
			Assert.Equal("http://127.0.0.1:1/tsa", Vars.Sys.TsaServer);

			File.WriteAllText(ConfFile, "FileAssotiation=0\r\nLanguage=1\r\nTsaServer=http://127.0.0.1:2/tsa\r");
			Program.ReadConfig();
			Assert.Equal("http://127.0.0.1:2/tsa", Vars.Sys.TsaServer);
		}

		[Fact]
		public void ReadConfig_MissingFileGetsTheDefault()
		{
			File.Delete(ConfFile);
			Vars.Sys.LangIndex = 1;
			Program.ReadConfig();
			Assert.Equal(Vars.Sys.ConfigFileContent, File.ReadAllText(ConfFile));
			// The default content gives LangIndex 0 and FileAssociate true.
			Assert.Equal(0, Vars.Sys.LangIndex);
			Assert.True(Vars.Sys.FileAssociate);
		}

		[Fact]
		public void ReadConfig_CorruptFileIsResetOnYes()
		{
			File.WriteAllText(ConfFile, "Language=7\r\n");
			// LangIndex is 0 from the constructor, so the Bulgarian question appears. Ui.Run
			// answers it with the first button, Yes, so the defaults are written and read back.
			var messages = Ui.Run(Program.ReadConfig);
			Assert.Equal(new[] { Vars.Messages.ErrConfFileIsCorrupt_BG }, messages);
			Assert.Equal(Vars.Sys.ConfigFileContent, File.ReadAllText(ConfFile));
			Assert.True(Vars.Sys.FileAssociate);
		}

		[Theory]
		[InlineData(new[] { "a.txt", "/s" }, typeof(Form2))]
		[InlineData(new[] { "a.txt", "/e" }, typeof(Form11))]
		[InlineData(new[] { "a.txt", "/t" }, typeof(Form6))]
		[InlineData(new[] { "a.p7s" }, typeof(Form3))]
		[InlineData(new[] { "a.tsr" }, typeof(Form5))]
		[InlineData(new[] { "a.enc" }, typeof(Form12))]
		[InlineData(new string[0], typeof(Form1))]
		public void GetStartForm_ChoosesTheWindow(string[] args, Type expected)
		{
			using (Form form = Program.GetStartForm(args))
				Assert.IsType(expected, form);
			// Known extensions and switches keep args[0] as the file. With no arguments, the null
			// set by the constructor stays.
			Assert.Equal(args.Length == 0 ? null : args[0], Vars.Sys.FileFromCmdLine);
		}

		[Fact]
		public void SettingsSave_IsReadBackAndRegistersTheContextMenu()
		{
			Form4 form = new Form4();
			form.Show();
			TestEnv.Control<CheckBox>(form, "chkFileAssociation").Checked = true;
			TestEnv.Control<ComboBox>(form, "cmboLanguage").SelectedIndex = 1;
			TestEnv.Control<Button>(form, "btnSave").PerformClick();
			// Save closes and disposes the window after writing the settings.
			Assert.True(form.IsDisposed);

			Vars.Sys.LangIndex = 0;
			Vars.Sys.FileAssociate = false;
			Program.ReadConfig();
			Assert.Equal(1, Vars.Sys.LangIndex);
			Assert.True(Vars.Sys.FileAssociate);
			// The .p7s file class gets a verify command with the file alone, and all files get a
			// sign command with "/s". These are the forms GetStartForm reads.
			using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(Vars.FileExtensions.p7s_identifier + @"\shell\" + Vars.ContextMnuVals.MnuCheckSignature_ENG + @"\command"))
				Assert.Equal("\"" + TestEnv.Dir + "Security.exe\" \"%1\"", key.GetValue(""));
			using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"*\shell\" + Vars.ContextMnuVals.MnuSign_ENG + @"\command"))
				Assert.Equal("\"" + TestEnv.Dir + "Security.exe\" \"%1\" /s", key.GetValue(""));
		}
	}
}
