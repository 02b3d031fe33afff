/*
 * Whether object creation may use a non-public default constructor, with Default as zero.
 */
namespace Newtonsoft.Json
{
	public enum ConstructorHandling
	{
		Default,
		AllowNonPublicDefaultConstructor
	}
}
