/*
 * Init sets the key generation parameters; GenerateKeyPair returns a public/private key pair.
 */
namespace Org.BouncyCastle.Crypto
{
	public interface IAsymmetricCipherKeyPairGenerator
	{
		void Init(KeyGenerationParameters parameters);

		AsymmetricCipherKeyPair GenerateKeyPair();
	}
}
