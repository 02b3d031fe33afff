/*
 * Generic factory delegate that takes a variable argument array and returns an object.
 */
namespace Newtonsoft.Json.Serialization
{
	public delegate object ObjectConstructor<T>(params object[] args);
}
