/*
 * Exposes an ASN.1 octet string's contents as a readable stream.
 */
using System.IO;

namespace Org.BouncyCastle.Asn1
{
	public interface Asn1OctetStringParser : IAsn1Convertible
	{
		Stream GetOctetStream();
	}
}
