/*
 * Round-trips content through CmsEncrypt. Encrypting builds the message for a recipient
 * certificate, DecryptingDecode reports its algorithm, and Decrypting recovers the content, which
 * needs the recipient's private key. LangIndex is 2 by default and is set to 1 where an English
 * message is compared.
 */
using System.Security.Cryptography.X509Certificates;
using System.Text;
using DralaDor;
using Xunit;
using static DralaDor.CryptoUtils;

namespace Security.Tests
{
	public class EncryptTests
	{
		public EncryptTests()
		{
			TestEnv.Init();
			Vars.Sys.LangIndex = 2;
		}

		static byte[] EncryptFor(X509Certificate2 recipient, byte[] content)
		{
			byte[] encrypted = null;
			Assert.True(CmsEncrypt.Encrypting(ref recipient, ref content, ref encrypted));
			return encrypted;
		}

		[Theory]
		[InlineData(CertUtils.CertificateStoreSelector.My)]
		[InlineData(CertUtils.CertificateStoreSelector.OtherPeople)]
		public void EncryptForStoreCertificate_DecryptsWithTheKeyInMy(CertUtils.CertificateStoreSelector store)
		{
			CertUtils.CertStoreHelper helper = new CertUtils.CertStoreHelper();
			Assert.True(helper.ReadCertStore(CertUtils.CertFilter.AllCertificates, store));
			int position = 0;
			while (!helper.GetCertificate(position).Subject.Contains("CN=Test User")) position++;
			byte[] raw = null;
			Assert.True(CertUtils.GetCertificateFromStore(position, ref raw, store));
			byte[] content = Encoding.UTF8.GetBytes("secret bytes");
			// Whether the certificate is read from My or from OtherPeople, decryption is expected
			// to succeed with the key held in My.
			byte[] encrypted = EncryptFor(new X509Certificate2(raw), content);

			string algorithm = null;
			Assert.True(CmsEncrypt.DecryptingDecode(ref encrypted, ref algorithm));
			Assert.False(string.IsNullOrEmpty(algorithm));

			byte[] decrypted = null;
			Assert.True(CmsEncrypt.Decrypting(ref encrypted, ref decrypted));
			Assert.Equal(content, decrypted);
		}

		[Fact]
		public void DecryptWithoutTheKey_FailsWithTheProgramsMessage()
		{
			// Content encrypted for other.cer must fail to decrypt, leave decrypted null and show
			// one ErrProcessTerm message.
			byte[] encrypted = EncryptFor(new X509Certificate2(TestEnv.Certs + "other.cer"), new byte[] { 1, 2, 3 });
			byte[] decrypted = null;
			bool result = true;
			Vars.Sys.LangIndex = 1;
			var messages = Ui.Run(() => result = CmsEncrypt.Decrypting(ref encrypted, ref decrypted));
			Assert.False(result);
			Assert.Null(decrypted);
			Assert.StartsWith(Vars.Messages.ErrProcessTerm_ENG, Assert.Single(messages));
		}
	}
}
