/*
 * Reaction to a self-referencing loop: Error as the zero default, Ignore, or Serialize.
 */
namespace Newtonsoft.Json
{
	public enum ReferenceLoopHandling
	{
		Error,
		Ignore,
		Serialize
	}
}
