/*
 * Tests SignatureUtils signing, co-signing, verification and Base64 detection with the first
 * certificate in the My store. It also tests the CertStoreHelper listing with the
 * CertStoreIsChanged check, the path helpers, and co-signing from the Form3 verify window. Sign
 * replaces its ref buffer with the signature, so Signed always works on a copy of Content.
 * Verifying an attached signature puts the signed content back into the signature array, while a
 * detached one takes the content as a separate argument.
 */
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using DralaDor;
using Xunit;
using static DralaDor.CryptoUtils;

namespace Security.Tests
{
	public class SignatureTests
	{
		/// <summary>
		/// This array is never passed by ref itself; tests clone it because the signing calls
		/// overwrite their buffer.
		/// </summary>
		static readonly byte[] Content = Encoding.UTF8.GetBytes("content to sign");

		public SignatureTests()
		{
			TestEnv.Init();
			Vars.Sys.LangIndex = 2;
			// Cleared so that a window opened by one test does not pick up a file left by another.
			Vars.Sys.FileFromCmdLine = null;
		}

		static X509Certificate2 StoreCert()
		{
			X509Certificate2 cert = null;
			// Index 0 of My; StoreListing shows My holds exactly one certificate.
			Assert.True(CertUtils.GetSelvaliaCertFromStore(0, ref cert, CertUtils.CertificateStoreSelector.My));
			return cert;
		}

		static byte[] Signed(bool detached)
		{
			byte[] buffer = (byte[])Content.Clone();
			Assert.True(SignatureUtils.Sign(StoreCert(), ref buffer, detached));
			return buffer;
		}

		[Fact]
		public void SignAttached_VerifiesWithContentAndSigner()
		{
			byte[] signature = Signed(false);
			Assert.False(SignatureUtils.SignatureIsDetached(ref signature));
			X509Certificate2[] signers = null;
			int count = 0;
			Assert.True(SignatureUtils.SignatureVerify(ref signature, ref signers, ref count));
			// After verifying an attached signature, the same array holds the original content.
			Assert.Equal(Content, signature);
			Assert.Equal(1, count);
			Assert.Contains("CN=Test User", signers[0].Subject);
		}

		[Fact]
		public void SignDetached_VerifiesAgainstTheContent()
		{
			byte[] signature = Signed(true);
			Assert.True(SignatureUtils.SignatureIsDetached(ref signature));
			byte[] content = (byte[])Content.Clone();
			X509Certificate2[] signers = null;
			int count = 0;
			Assert.True(SignatureUtils.SignatureVerify(ref signature, ref content, ref signers, ref count));
			Assert.Equal(1, count);
			Assert.Contains("CN=Test User", signers[0].Subject);
		}

		[Fact]
		public void CoSign_GivesTwoSigners()
		{
			byte[] attached = Signed(false);
			// ReSign adds a second signer to the attached signature, so verification then counts
			// 2.
			Assert.True(SignatureUtils.ReSign(StoreCert(), ref attached, false));
			X509Certificate2[] signers = null;
			int count = 0;
			Assert.True(SignatureUtils.SignatureVerify(ref attached, ref signers, ref count));
			Assert.Equal(2, count);

			byte[] detached = Signed(true);
			byte[] content = (byte[])Content.Clone();
			// The detached co-signature needs the original content alongside it.
			Assert.True(SignatureUtils.ReSignDetached(StoreCert(), ref detached, ref content, true));
			Assert.True(SignatureUtils.SignatureVerify(ref detached, ref content, ref signers, ref count));
			Assert.Equal(2, count);
		}

		[Fact]
		public void ChangedContent_FailsToVerify()
		{
			byte[] signature = Signed(true);
			byte[] changed = Encoding.UTF8.GetBytes("content to sigN");
			X509Certificate2[] signers = null;
			int count = 0;
			Assert.False(SignatureUtils.SignatureVerify(ref signature, ref changed, ref signers, ref count));
			// When verification fails, the signers array is left null.
			Assert.Null(signers);
		}

		[Fact]
		public void Base64Signature_IsDecoded_BinaryPassesUnchanged()
		{
			byte[] binary = Signed(false);
			byte[] base64 = Encoding.ASCII.GetBytes(Convert.ToBase64String(binary));
			// Base64 text is decoded in place and gives true. Binary input gives false and is left
			// byte for byte unchanged.
			Assert.True(SignatureUtils.CheckBase64Signature(ref base64));
			Assert.Equal(binary, base64);
			byte[] same = (byte[])binary.Clone();
			Assert.False(SignatureUtils.CheckBase64Signature(ref same));
			Assert.Equal(binary, same);
		}

		[Fact]
		public void StoreListing_TableColumnsAndChangeCheck()
		{
			CertUtils.CertStoreHelper helper = new CertUtils.CertStoreHelper();
			Assert.True(helper.ReadCertStore(CertUtils.CertFilter.AllCertificates, CertUtils.CertificateStoreSelector.My));
			Assert.Equal(1, helper.CertsCount);
			// An index past the last certificate returns null rather than throwing.
			Assert.Null(helper.GetCertificate(1));
			X509Certificate2 cert = helper.GetCertificate(0);

			DataTable table = null;
			Utils.GetCertTable(ref table);
			DataRow row = table.NewRow();
			// Cells are addressed by the DataTableColumn enum as column indexes, so the enum order
			// must match the table built by GetCertTable.
			row[(int)Utils.DataTableColumn.Id] = 0;
			row[(int)Utils.DataTableColumn.DisplayName] = "";
			row[(int)Utils.DataTableColumn.SerialNumber] = cert.SerialNumber;
			row[(int)Utils.DataTableColumn.Subject] = cert.Subject;
			row[(int)Utils.DataTableColumn.ValidFromTo] = "";
			row[(int)Utils.DataTableColumn.Issuer] = cert.Issuer;
			table.Rows.Add(row);
			Assert.Equal("CertIssuer", table.Columns[(int)Utils.DataTableColumn.Issuer].ColumnName);
			// A row that matches the certificate reports no change; setting its serial number to
			// "00" makes the same check report a change.
			Assert.False(CertUtils.CertStoreIsChanged(ref cert, 0, ref table));

			table.Rows[0][(int)Utils.DataTableColumn.SerialNumber] = "00";
			Assert.True(CertUtils.CertStoreIsChanged(ref cert, 0, ref table));

			CertUtils.CertStoreHelper other = new CertUtils.CertStoreHelper();
			Assert.True(other.ReadCertStore(CertUtils.CertFilter.AllCertificates, CertUtils.CertificateStoreSelector.OtherPeople));
			Assert.Equal(2, other.CertsCount);
		}

		[Fact]
		public void PathHelpers_SplitOnThePlatformSeparator()
		{
			string path = Path.Combine(TestEnv.Dir, "doc.txt");
			Assert.Equal("doc.txt", Utils.GetFileNameFromPath(path));
			// The folder comes back with its trailing separator, because TestEnv.Dir ends with
			// one.
			Assert.Equal(TestEnv.Dir, Utils.GetPathNoFileName(path));
		}

		[Fact]
		public void CoSignFromVerifyWindow_CancelledSaveWritesNothing()
		{
			string file = TestEnv.NewFile("doc.txt", "co-sign me");
			byte[] signature = File.ReadAllBytes(file);
			Assert.True(SignatureUtils.Sign(StoreCert(), ref signature, false));
			File.WriteAllBytes(file + ".p7m", signature);
			Vars.Sys.LangIndex = 1;
			// Form3 reads the signature file named by FileFromCmdLine when it is shown.
			Vars.Sys.FileFromCmdLine = file + ".p7m";
			Form3 form = new Form3();
			Ui.Run(form.Show);
			Assert.Equal("1 / 1", TestEnv.Control<Label>(form, "lblResSignersCount").Text);
			Assert.Contains("CN=Test User", TestEnv.Control<Label>(form, "lblResDN").Text);

			// btnSign opens the co-sign window. The first step selects the entry at index 1 and
			// signs, and the second step cancels the save dialog that follows.
			Ui.Run(TestEnv.Control<Button>(form, "btnSign").PerformClick, coSign =>
			{
				TestEnv.Control<ComboBox>(coSign, "cmboCertSelect").SelectedIndex = 1;
				TestEnv.Control<Button>(coSign, "btnSign").PerformClick();
			}, Ui.Cancel);
			Assert.False(form.IsDisposed);
			// Cancelling writes nothing under the bare file name in the working folder and leaves
			// the existing .p7m untouched, while the verify window stays open.
			Assert.False(File.Exists(Path.GetFileName(file) + ".p7m"));
			Assert.Equal(signature, File.ReadAllBytes(file + ".p7m"));
			form.Close();
		}
	}
}
