/*
 * CMS content that can write itself to a stream or return its content object.
 */
using System.IO;

namespace Org.BouncyCastle.Cms
{
	public interface CmsProcessable
	{
		void Write(Stream outStream);
		object GetContent();
	}
}
