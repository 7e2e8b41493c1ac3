/*
 * Lists four parameter keys: content type, digest, signature and digest algorithm identifier.
 */
namespace Org.BouncyCastle.Cms
{
	public enum CmsAttributeTableParameter
	{
		ContentType,
		Digest,
		Signature,
		DigestAlgorithmIdentifier
	}
}
