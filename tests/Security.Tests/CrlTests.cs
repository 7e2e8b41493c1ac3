/*
 * Tests CertUtils.CheckCertInCRL and GetCrlInfo on the files that certs.sh puts in TestEnv.Certs,
 * and the Form8 check window, with English messages. Ui.Run records every message box a call
 * shows, so each test checks both the result and the exact messages. The ref outputs period,
 * revocationDate and issuer are fields shared by the calls within one test.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DralaDor;
using Xunit;
using static DralaDor.CryptoUtils;

namespace Security.Tests
{
	public class CrlTests
	{
		/// <summary>
		/// These are fields because CheckCertInCRL takes them by ref. xUnit makes a new instance
		/// for each test, so they start empty.
		/// </summary>
		string period = "", revocationDate = "", issuer = "";

		public CrlTests()
		{
			TestEnv.Init();
			Vars.Sys.LangIndex = 1;
		}

		bool Check(string cert, string crl, bool online, out List<string> messages)
		{
			byte[] certBytes = File.ReadAllBytes(TestEnv.Certs + cert);
			// A null crl means no CRL file. It is used with online set to true, where the CRL must
			// come from the certificate's link.
			byte[] crlBytes = crl == null ? null : File.ReadAllBytes(TestEnv.Certs + crl);
			bool result = false;
			// Ui.Run presses the first button of any message box, so the call cannot block on one,
			// and returns the message texts.
			messages = Ui.Run(() => result = CertUtils.CheckCertInCRL(ref certBytes, ref crlBytes, online, ref period, ref revocationDate, ref issuer));
			return result;
		}

		[Fact]
		public void ValidCertificate_PassesTheCrlFile()
		{
			Assert.True(Check("user.cer", "ca.crl", false, out var messages));
			Assert.Empty(messages);
			Assert.Equal("", revocationDate);
			Assert.Contains("Next update:", period);
			Assert.Contains("CN=Test CA", issuer);
		}

		[Fact]
		public void RevokedCertificate_FailsWithItsDate()
		{
			Assert.False(Check("revoked.cer", "ca.crl", false, out var messages));
			Assert.Empty(messages);
			Assert.EndsWith(" (GMT)", revocationDate);
		}

		[Fact]
		public void CrlOfAnotherCa_IsRefused()
		{
			Assert.False(Check("user.cer", "ca2.crl", false, out var messages));
			// A CRL issued by another CA gives exactly one message and leaves revocationDate
			// empty.
			Assert.Equal(new[] { Vars.Messages.ErrCrlIsAnother_ENG }, messages);
			Assert.Equal("", revocationDate);
		}

		[Fact]
		public void CertificateWithoutHttpLink_IsRefusedOnline()
		{
			Assert.False(Check("nolink.cer", null, true, out var messages));
			Assert.Equal(new[] { Vars.Messages.ErrCrlLinkNotFound_ENG }, messages);
		}

		[Fact]
		public void Online_DownloadsTheCrlFromTheCertificatesLink()
		{
			byte[] crl = File.ReadAllBytes(TestEnv.Certs + "ca.crl");
			byte[] certBytes = File.ReadAllBytes(TestEnv.Certs + "revoked.cer");
			byte[] crlBytes = null;
			// Serve answers every request on CrlPort with the CRL bytes. CrlPort is the port given
			// to certs.sh when it made the certificates.
			using (TestEnv.Serve(TestEnv.CrlPort, "application/pkix-crl", crl))
				Assert.False(CertUtils.CheckCertInCRL(ref certBytes, ref crlBytes, true, ref period, ref revocationDate, ref issuer));
			// The downloaded CRL comes back through the ref crlBytes argument.
			Assert.Equal(crl, crlBytes);
			Assert.EndsWith(" (GMT)", revocationDate);
		}

		[Fact]
		public void CheckWindow_ReportsAFileThatIsNotACertificate()
		{
			Form8 form = new Form8();
			Ui.Run(form.Show);
			string notCert = TestEnv.NewFile("not.cer", "not a certificate");
			// Checking the radio button opens a file dialog; Choose answers it with a text file
			// that is not a certificate.
			var messages = Ui.Run(() => TestEnv.Control<RadioButton>(form, "rdoBtnCertFile").Checked = true, Ui.Choose(notCert));
			Assert.StartsWith(Vars.Messages.ErrProcessTerm_ENG, Assert.Single(messages));
			// Pressing Check afterwards shows the same single message again.
			Assert.Equal(messages, Ui.Run(TestEnv.Control<Button>(form, "btnCheck").PerformClick));
			form.Close();
		}

		[Fact]
		public void GetCrlInfo_ReadsTheCrlAndRefusesOtherBytes()
		{
			byte[] crl = File.ReadAllBytes(TestEnv.Certs + "ca.crl");
			Assert.True(CertUtils.GetCrlInfo(ref crl, ref period, ref issuer));
			Assert.Contains("Publicated date:", period);
			Assert.Contains("CN=Test CA", issuer);

			byte[] notCrl = File.ReadAllBytes(TestEnv.Certs + "user.cer");
			bool result = true;
			var messages = Ui.Run(() => result = CertUtils.GetCrlInfo(ref notCrl, ref period, ref issuer));
			Assert.False(result);
			// On failure, GetCrlInfo sets the byte array it was given to null.
			Assert.Null(notCrl);
			Assert.Single(messages);
		}
	}
}
