/*
 * Returns the value of an ASN.1 string type as a .NET string.
 */
namespace Org.BouncyCastle.Asn1
{
	public interface IAsn1String
	{
		string GetString();
	}
}
