/*
 * Iteration helpers in the manner of Python's itertools: a stepped integer range whose end is
 * left out, a lexicographic comparison of two sequences, and an emptiness test that accepts null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Utils
{
    public static class IterTools
    {
        /// <summary>
        /// start, start + step, ... up to but not including end; xRange(1, 4, 1) gives 1, 2, 3.
        /// </summary>
        public static IEnumerable<int> xRange(int start, int end, int step)
        {
            for (int i = start; step > 0 ? i < end : i > end; i += step)
            {
                yield return i;
            }
        }

        /// <summary>
        /// Compares item by item; when one sequence is a prefix of the other, the shorter is less.
        /// </summary>
        public static int Compare<T>(IEnumerable<T> x, IEnumerable<T> y)
            where T : IComparable<T>
        {
            using (IEnumerator<T> ex = x.GetEnumerator())
            using (IEnumerator<T> ey = y.GetEnumerator())
            {
                while (true)
                {
                    bool hasX = ex.MoveNext();
                    bool hasY = ey.MoveNext();
                    if (!hasX || !hasY)
                    {
                        return hasX ? 1 : (hasY ? -1 : 0);
                    }
                    int result = ex.Current.CompareTo(ey.Current);
                    if (result != 0)
                    {
                        return result;
                    }
                }
            }
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }
    }
}
