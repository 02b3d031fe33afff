/*
 * Parameterless delegate whose return value is typed only as object.
 */
namespace Newtonsoft.Json.Utilities
{
	public delegate object D1();
}
