/*
 * Dictionary and sequence helpers: lookups that fall back to a default instead of throwing, and a
 * count of how often each key occurs in a sequence.
 */
using System.Collections.Generic;
using System.Linq;

namespace Utils
{
    public static class DictionaryEx
    {
        public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, TValue defaultValue = default(TValue))
        {
            return (key != null) && dict.ContainsKey(key) ? dict[key] : defaultValue;
        }

        public static TValue GetOrSet<TKey, TValue>(this IDictionary<TKey, TValue> dict, TKey key, TValue defaultValue)
        {
            if (key == null)
                return defaultValue;

            // A missing key gets defaultValue stored, so later lookups see that value too.
            dict[key] = dict.ContainsKey(key) ? dict[key] : defaultValue;
            return dict[key];
        }

        public static Dictionary<TResult, int> Counter<T, TResult>(this IEnumerable<T> enumerable, System.Func<T, TResult> func)
        {
            // For [a, b, a] this yields {a: 2, b: 1}.
            return enumerable.GroupBy(func).ToDictionary(group => group.Key, group => group.Count());
        }

        public static Dictionary<T, int> Counter<T>(this IEnumerable<T> enumerable)
        {
            return Counter(enumerable, (item) => item);
        }
    }
}
