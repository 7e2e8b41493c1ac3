/*
 * Drives the XML signing and checking forms through their controls. One test signs an XML file
 * with a timestamp from a local TsaServer, then checks the messages, the untouched source, the
 * .tsr file and the verdict. The other builds a signature carrying only an RSA key value and
 * expects it to be rejected. Both use Verify, which serves the CA's CRL during the check and reads
 * the result label.
 */
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Windows.Forms;
using System.Xml;
using DralaDor;
using TsaStub;
using Xunit;

namespace Security.Tests
{
	public class XmlTests
	{
		/// <summary>
		/// xunit builds a new instance per test, so these shared settings are reset before every
		/// test.
		/// </summary>
		public XmlTests()
		{
			TestEnv.Init();
			Vars.Sys.LangIndex = 1;
			Vars.Sys.FileFromCmdLine = null;
			Vars.Sys.SignedFileToTS = null;
		}

		static string Verify(string path)
		{
			Form10 form = new Form10();
			Ui.Run(form.Show);
			using (TestEnv.Serve(TestEnv.CrlPort, "application/pkix-crl", File.ReadAllBytes(TestEnv.Certs + "ca.crl")))
				Assert.Empty(Ui.Run(TestEnv.Control<Button>(form, "btnCheckXmlFile").PerformClick, Ui.Choose(path)));
			string result = TestEnv.Control<Label>(form, "lblResSignature").Text;
			form.Close();
			return result;
		}

		[Fact]
		public void SignUpperCaseXml_WritesSignedCopy_TimestampsItAndVerifies()
		{
			int port = TestEnv.FreePort();
			TsaServer tsa = new TsaServer(port);
			tsa.Start();
			TestEnv.Trust(tsa.Certificate.GetEncoded());
			Vars.Sys.TsaServer = "http://127.0.0.1:" + port + "/";
			string file = TestEnv.NewFile("doc.XML", "<doc>data</doc>");
			// Cuts the four-character extension, so doc.XML gives doc.signed.XML.
			string signed = file.Substring(0, file.Length - 4) + ".signed.XML";

			Form9 form = new Form9();
			Ui.Run(form.Show);
			TestEnv.Control<ComboBox>(form, "cmboCertSelect").SelectedIndex = 1;
			TestEnv.Control<CheckBox>(form, "chkTS").Checked = true;
			var messages = Ui.Run(TestEnv.Control<Button>(form, "btnSign").PerformClick, Ui.Choose(file));
			// Stopping before the asserts keeps a failed assert from leaving the server running.
			tsa.Stop();
			Assert.Equal(new[] { "File is signed: " + signed, Vars.Messages.PrcComplete_ENG }, messages);
			Assert.Equal("<doc>data</doc>", File.ReadAllText(file));
			Assert.True(File.Exists(signed + ".tsr"));
			Assert.Equal("Valid signature", Verify(signed));
		}

		[Fact]
		public void SignatureWithABareKeyAndNoCertificate_IsInvalid()
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<doc>data</doc>");
			RSA key = RSA.Create();
			// KeyInfo holds only the bare RSAKeyValue, with no certificate.
			SignedXml signedXml = new SignedXml(doc) { SigningKey = key, KeyInfo = new KeyInfo() };
			signedXml.KeyInfo.AddClause(new RSAKeyValue(key));
			Reference reference = new Reference("");
			reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
			signedXml.AddReference(reference);
			signedXml.ComputeSignature();
			doc.DocumentElement.AppendChild(signedXml.GetXml());
			// Creates an empty file only to get a path, which Save then overwrites.
			string file = TestEnv.NewFile("bare.xml", "");
			doc.Save(file);
			Assert.Equal("Invalid signature", Verify(file));
		}
	}
}
