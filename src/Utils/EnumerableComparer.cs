/*
 * Adapts IterTools.Compare to IComparer so whole sequences can be sorted; Instance and Comparer
 * name the same shared object.
 */
using System.Collections.Generic;

namespace Utils
{
    public class EnumerableComparer<T> : IComparer<IEnumerable<T>>
        where T : System.IComparable<T>
    {
        public static readonly EnumerableComparer<T> Instance = new EnumerableComparer<T>();
        public static readonly EnumerableComparer<T> Comparer = Instance;

        public int Compare(IEnumerable<T> x, IEnumerable<T> y)
        {
            return IterTools.Compare(x, y);
        }
    }
}
