/*
 * Internal delegate that invokes a call on a typed target with variable arguments.
 */
namespace Newtonsoft.Json.Utilities
{
	internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
