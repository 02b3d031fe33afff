/*
 * Choice between reusing and replacing existing objects, with Auto as zero.
 */
namespace Newtonsoft.Json
{
	public enum ObjectCreationHandling
	{
		Auto,
		Reuse,
		Replace
	}
}
