/*
 * XML declaration node in which Version is read-only while Encoding and Standalone can be set.
 */
namespace Newtonsoft.Json.Converters
{
	internal interface IXmlDeclaration : IXmlNode
	{
		string Version
		{
			get;
		}

		string Encoding
		{
			get;
			set;
		}

		string Standalone
		{
			get;
			set;
		}
	}
}
