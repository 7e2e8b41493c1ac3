namespace Org.BouncyCastle.Crypto
{
	/// <summary>
	/// Public-key block cipher; Init has to run before block sizes or ProcessBlock, and the sizes
	/// depend on the key and the direction.
	/// </summary>
	public interface IAsymmetricBlockCipher
    {
		string AlgorithmName { get; }

		/// <summary>initialise the cipher.</summary>
		/// <param name="parameters">the key and other data required by the cipher.</param>
		/// <param name="forEncryption">if true the cipher is initialised for encryption, if false for decryption.</param>
		void Init(bool forEncryption, ICipherParameters parameters);

		int GetInputBlockSize();

		int GetOutputBlockSize();

		/// <summary>
		/// Processes inLen bytes from inOff, which should be at most GetInputBlockSize.
		/// </summary>
		byte[] ProcessBlock(byte[] inBuf, int inOff, int inLen);
    }
}
