/*
 * Levels of requirement for a JSON member, with Default as zero.
 */
namespace Newtonsoft.Json
{
	public enum Required
	{
		Default,
		AllowNull,
		Always
	}
}
