/*
 * Internal parameterless factory delegate that returns an instance of T.
 */
namespace Newtonsoft.Json.Utilities
{
	internal delegate T Creator<T>();
}
