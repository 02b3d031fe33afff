/*
 * Response to an unmatched JSON member, either Ignore as the zero default or Error.
 */
namespace Newtonsoft.Json
{
	public enum MissingMemberHandling
	{
		Ignore,
		Error
	}
}
