/*
 * Whether null values are written or skipped, with Include as the zero default.
 */
namespace Newtonsoft.Json
{
	public enum NullValueHandling
	{
		Include,
		Ignore
	}
}
