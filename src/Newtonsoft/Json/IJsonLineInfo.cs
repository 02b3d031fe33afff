/*
 * Position reporting for JSON input, where HasLineInfo tells whether LineNumber and LinePosition
 * are meaningful.
 */
namespace Newtonsoft.Json
{
	public interface IJsonLineInfo
	{
		bool HasLineInfo();

		int LineNumber
		{
			get;
		}

		int LinePosition
		{
			get;
		}
	}
}
