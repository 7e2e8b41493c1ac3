// Stand-in TimeStamp server (RFC 3161) for trying and testing the program on this machine; it is
// not a real TSA. It serves HTTP on 127.0.0.1:PORT, takes a POSTed request and answers with a
// granted reply that BouncyCastle's TimeStampTokenGenerator signs with an RSA key and a TSA
// certificate (critical extended key usage timeStamping), both made at start; the replies carry no
// accuracy. It writes that certificate to tsa.cer in the current folder, for the user's Trust store.
// Usage: mono TsaStub.exe PORT
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Threading;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;

namespace TsaStub
{
	public class TsaServer
	{
		private readonly HttpListener listener = new HttpListener();
		private readonly TimeStampResponseGenerator responseGenerator;
		public readonly X509Certificate Certificate;
		private long serial = 0;

		public TsaServer(int port)
		{
			SecureRandom random = new SecureRandom();
			RsaKeyPairGenerator keyGen = new RsaKeyPairGenerator();
			keyGen.Init(new KeyGenerationParameters(random, 2048));
			AsymmetricCipherKeyPair keys = keyGen.GenerateKeyPair();

			X509V3CertificateGenerator certGen = new X509V3CertificateGenerator();
			X509Name name = new X509Name("CN=Test TSA, O=Test");
			certGen.SetSerialNumber(BigInteger.ValueOf(DateTime.UtcNow.Ticks));
			certGen.SetIssuerDN(name);
			certGen.SetSubjectDN(name);
			certGen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
			certGen.SetNotAfter(DateTime.UtcNow.AddYears(1));
			certGen.SetPublicKey(keys.Public);
			certGen.AddExtension(X509Extensions.ExtendedKeyUsage, true, new ExtendedKeyUsage(KeyPurposeID.IdKPTimeStamping));
			X509Certificate cert = Certificate = certGen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keys.Private, random));

			TimeStampTokenGenerator tokenGen = new TimeStampTokenGenerator(keys.Private, cert, TspAlgorithms.Sha256, "1.2.3.4.1");
			tokenGen.SetCertificates(X509StoreFactory.Create("Certificate/Collection", new X509CollectionStoreParameters(new ArrayList { cert })));
			responseGenerator = new TimeStampResponseGenerator(tokenGen, TspAlgorithms.Allowed);

			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		private void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; }
				try
				{
					MemoryStream body = new MemoryStream();
					context.Request.InputStream.CopyTo(body);
					TimeStampRequest request = new TimeStampRequest(body.ToArray());
					TimeStampResponse response;
					lock (responseGenerator)
						response = responseGenerator.Generate(request, BigInteger.ValueOf(++serial), DateTime.UtcNow);
					byte[] reply = response.GetEncoded();
					context.Response.ContentType = "application/timestamp-reply";
					context.Response.OutputStream.Write(reply, 0, reply.Length);
				}
				catch (Exception ex)
				{
					context.Response.StatusCode = 400;
					Console.Error.WriteLine(ex.Message);
				}
				context.Response.Close();
			}
		}

		static void Main(string[] args)
		{
			TsaServer server = new TsaServer(int.Parse(args[0]));
			File.WriteAllBytes("tsa.cer", server.Certificate.GetEncoded());
			server.Start();
			Console.WriteLine("TimeStamp stand-in on http://127.0.0.1:" + args[0] + "/");
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
