/*
 * Token sequence that can be indexed by key, each lookup yielding another sequence of tokens.
 */
using System.Collections;
using System.Collections.Generic;

namespace Newtonsoft.Json.Linq
{
	public interface IJEnumerable<T> : IEnumerable, IEnumerable<T> where T : JToken
	{
		IJEnumerable<JToken> this[object key]
		{
			get;
		}
	}
}
