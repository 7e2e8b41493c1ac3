/*
 * Tests Form6, which writes a timestamp request and the TSA's reply next to a file, and Form5,
 * which shows a reply and checks it against a chosen file. Each test starts its own TsaServer on a
 * free port and stops it in Dispose. Vars.Sys.TsaServer points at that server, or at a
 * TestEnv.Serve listener when a test needs a bad answer. Every TsaServer makes a new key and
 * certificate, so a certificate trusted by one test does not make the next test's server trusted;
 * tests call TestEnv.Trust themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using DralaDor;
using Org.BouncyCastle.Asn1.Cmp;
using Org.BouncyCastle.Asn1.Tsp;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Tsp;
using TsaStub;
using Xunit;

namespace Security.Tests
{
	public class TimeStampTests : IDisposable
	{
		readonly TsaServer tsa;
		/// <summary>
		/// NewFile adds a random prefix, so each test instance gets its own file and its own .tsq
		/// and .tsr paths.
		/// </summary>
		readonly string file = TestEnv.NewFile("stamp.txt", "time-stamp this");

		public TimeStampTests()
		{
			int port = TestEnv.FreePort();
			tsa = new TsaServer(port);
			tsa.Start();
			Vars.Sys.TsaServer = "http://127.0.0.1:" + port + "/";
			Vars.Sys.LangIndex = 1;
			Vars.Sys.SignedFileToTS = null;
			Vars.Sys.FileFromCmdLine = file;
		}

		public void Dispose()
		{
			tsa.Stop();
			Vars.Sys.FileFromCmdLine = null;
		}

		static List<string> Generate(Action<Form6> then = null)
		{
			Form6 form = new Form6();
			// Showing Form6 runs the whole request, and Ui.Run records the messages. Any extra
			// checks run on the open form before it is closed.
			var messages = Ui.Run(form.Show);
			then?.Invoke(form);
			form.Close();
			return messages;
		}

		[Fact]
		public void Generate_WritesRequestAndGrantedReplyForTheFile()
		{
			TestEnv.Trust(tsa.Certificate.GetEncoded());
			Assert.Equal(new[] { Vars.Messages.PrcComplete_ENG }, Generate(HelpOpens));
			TimeStampRequest request = new TimeStampRequest(File.ReadAllBytes(file + ".tsq"));
			TimeStampResponse response = new TimeStampResponse(File.ReadAllBytes(file + ".tsr"));
			// Validate checks that the reply answers this request, including its imprint and
			// nonce.
			response.Validate(request);
			Assert.Equal(0, response.Status);
			// Form6 asks for a SHA-1 imprint of the file's bytes with the nonce 100.
			Assert.Equal(TspAlgorithms.Sha1, response.TimeStampToken.TimeStampInfo.MessageImprintAlgOid);
			Assert.Equal(SHA1.Create().ComputeHash(File.ReadAllBytes(file)), response.TimeStampToken.TimeStampInfo.GetMessageImprintDigest());
			Assert.Equal("100", response.TimeStampToken.TimeStampInfo.Nonce.ToString());
		}

		[Fact]
		public void WrongReplyContentType_IsRefused()
		{
			int port = TestEnv.FreePort();
			Vars.Sys.TsaServer = "http://127.0.0.1:" + port + "/";
			// A reply served as text/plain is refused, and no .tsr is written.
			using (TestEnv.Serve(port, "text/plain", new byte[] { 1 }))
				Assert.Equal(new[] { Vars.Messages.ErrTsaResponseIsInvalid_ENG }, Generate());
			Assert.False(File.Exists(file + ".tsr"));
		}

		[Fact]
		public void UntrustedMismatchedOrRejectedReply_IsRefused()
		{
			// The server's certificate is not yet trusted here, so its genuine reply is refused.
			Assert.Equal(new[] { Vars.Messages.ErrTsaResponseIsInvalid_ENG }, Generate());
			Assert.False(File.Exists(file + ".tsr"));
			TestEnv.Trust(tsa.Certificate.GetEncoded());
			// A reply that is correctly signed but made for a different file's hash.
			byte[] otherReply = Stamp(TestEnv.NewFile("other.txt", "another file"));
			// PKIStatus 2 is a rejection in the timestamp protocol, and the reply carries no
			// token.
			byte[] rejected = new TimeStampResp(new PkiStatusInfo(2), null).GetEncoded();
			int port = TestEnv.FreePort();
			Vars.Sys.TsaServer = "http://127.0.0.1:" + port + "/";
			using (TestEnv.Serve(port, "application/timestamp-reply", otherReply))
				Assert.StartsWith(Vars.Messages.ErrProcessTerm_ENG, Assert.Single(Generate()));
			using (TestEnv.Serve(port, "application/timestamp-reply", rejected))
				Assert.Equal(new[] { Vars.Messages.ErrTsaResponseIsInvalid_ENG }, Generate());
			Assert.False(File.Exists(file + ".tsr"));
		}

		/// <summary>Asks the TSA for a SHA-256 timestamp of the file and returns the reply.</summary>
		byte[] Stamp(string path)
		{
			TimeStampRequestGenerator generator = new TimeStampRequestGenerator();
			generator.SetCertReq(true);
			// Asks with nonce 1 and requests the TSA certificate in the reply, so Form5 can show
			// the issuer.
			TimeStampRequest request = generator.Generate(TspAlgorithms.Sha256, SHA256.Create().ComputeHash(File.ReadAllBytes(path)), BigInteger.One);
			using (WebClient client = new WebClient())
				return client.UploadData(Vars.Sys.TsaServer, request.GetEncoded());
		}

		[Fact]
		public void Check_ShowsTimeAndIssuer_AndVerifiesTheOriginalFileOnly()
		{
			File.WriteAllBytes(file + ".tsr", Stamp(file));
			Vars.Sys.FileFromCmdLine = file + ".tsr";
			Form5 form = new Form5();
			// Form5 loads the .tsr named by FileFromCmdLine when shown, with no messages.
			Assert.Empty(Ui.Run(form.Show));
			Assert.EndsWith(" (GMT)", TestEnv.Control<TextBox>(form, "txtTimeStamp").Text);
			Assert.Contains("CN=Test TSA", TestEnv.Control<TextBox>(form, "txtIssuer").Text);

			Button validate = TestEnv.Control<Button>(form, "btnValidate");
			// Each validation opens a file dialog that Choose answers. The result is invalid
			// before trust, valid after it, and invalid again for a different file.
			Assert.Equal(new[] { Vars.Messages.TsResponseIsNotValide_ENG }, Ui.Run(validate.PerformClick, Ui.Choose(file)));
			TestEnv.Trust(tsa.Certificate.GetEncoded());
			Assert.Equal(new[] { Vars.Messages.TsResponseIsValide_ENG }, Ui.Run(validate.PerformClick, Ui.Choose(file)));
			string other = TestEnv.NewFile("other.txt", "something else");
			Assert.Equal(new[] { Vars.Messages.TsResponseIsNotValide_ENG }, Ui.Run(validate.PerformClick, Ui.Choose(other)));

			string[] fields = null;
			// The details link opens a Form5_1 window, whose fields are read and which is closed
			// inside the step.
			Assert.Empty(Ui.Run(() => Click(form, "lnkDetails"), f =>
			{
				Form5_1 details = (Form5_1)f;
				fields = new[] { details.txtPolicyID.Text, details.txtHashOID.Text, details.txtMsgBase64.Text, details.txtSerNum.Text, details.txtIssuer.Text };
				f.Close();
			}));
			// The policy and hash are the ones given to the TsaServer token generator and to
			// Stamp.
			Assert.Equal("1.2.3.4.1", fields[0]);
			Assert.Equal(TspAlgorithms.Sha256, fields[1]);
			Assert.Equal(Convert.ToBase64String(SHA256.Create().ComputeHash(File.ReadAllBytes(file))), fields[2]);
			Assert.StartsWith("0x", fields[3]);
			Assert.Contains("CN=Test TSA", fields[4]);

			HelpOpens(form);
			form.Close();
		}

		static void HelpOpens(Form form)
		{
			string help = null;
			Ui.Run(() => Click(form, "lnkTsHelp"), f => { help = ((FormHelp)f).lblHelp.Text; f.Close(); });
			Assert.Equal(Vars.Messages.lnkHelpTimeStamp_ENG, help);
		}

		static void Click(Form form, string link)
		{
			LinkLabel label = TestEnv.Control<LinkLabel>(form, link);
			// LinkLabel offers no public way to click a link, so its protected OnLinkClicked is
			// called by reflection for the first link.
			typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(label, new object[] { new LinkLabelLinkClickedEventArgs(label.Links[0]) });
		}
	}
}
