/*
 * Lets any ASN.1 value or parser yield its Asn1Object form.
 */
namespace Org.BouncyCastle.Asn1
{
	public interface IAsn1Convertible
	{
		Asn1Object ToAsn1Object();
	}
}
