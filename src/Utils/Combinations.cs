/*
 * Enumerates every r-element combination of a collection, yielding each one as a new List<T> built
 * from index positions taken in lexicographic order. nextIndices holds the combination to hand out
 * next. MoveNext copies it into currentIndices, which Current reads, then advances nextIndices and
 * records in isNext whether another combination exists. GetEnumerator returns a fresh instance, so
 * each foreach starts again from the first combination.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Utils
{
    class Combinations<T> : IDisposable, IEnumerator, IEnumerable, IEnumerable<List<T>>, IEnumerator<List<T>>
    {
        private IEnumerable<T> collection;
        private int r;
        private int n;
        private int[] currentIndices;
        private int[] nextIndices;
        private bool isNext;

        #region Non-Generic Version

        public Combinations(IEnumerable<T> collection, int r)
        {
            Init(collection, collection.Count(), r);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        object IEnumerator.Current
        {
            get { return GetCombination(currentIndices); }
        }

        #endregion

        #region Common

        private void Init(IEnumerable<T> collection, int n, int r)
        {
            this.n = n;
            this.r = r;
            // With more picks than items, or with an empty collection, nothing is produced and
            // collection stays unset, which GetEnumerator replaces with an empty sequence.
            if (this.r > this.n || this.n == 0)
            {
                this.isNext = false;
                return;
            }

            this.isNext = true;
            this.collection = collection;
            nextIndices = new int[r];
            for (int i = 0; i < r; i++)
                nextIndices[i] = i;
            currentIndices = new int[r];
        }

        private List<T> GetCombination(int[] indices)
        {
            List<T> combination = new List<T>();
            foreach (int i in indices)
            {
                // For a sequence that is not indexed, ElementAt walks from the start again for
                // each pick.
                combination.Add(collection.ElementAt(i));
            }
            return combination;
        }

        protected bool GenerateNext()
        {
            int i = r - 1;
            // Position i is at its maximum when it holds i + n - r. For n = 4, r = 2 and [0, 3],
            // position 1 is at its maximum, so position 0 rises and the next combination is [1,
            // 2].
            while (i >= 0 && nextIndices[i] == i + n - r)
                i--;

            if (i < 0)
                return false;

            nextIndices[i]++;

            for (int j = i + 1; j < r; j++)
                this.nextIndices[j] = this.nextIndices[j - 1] + 1;

            return true;
        }
        #endregion

        #region Generic Version
        public IEnumerator<List<T>> GetEnumerator()
        {
            return new Combinations<T>(collection ?? Enumerable.Empty<T>(), r);
        }

        public List<T> Current
        {
            get { return GetCombination(currentIndices); }
        }

        public void Dispose()
        {
            currentIndices = null;
            nextIndices = null;
            collection = null;
        }
        #endregion

        public bool MoveNext()
        {
            bool res = isNext;
            if (isNext)
            {
                Array.Copy(nextIndices, currentIndices, r);
                isNext = GenerateNext();
            }

            return res;
        }

        public void Reset()
        {
            Init(collection, n, r);
        }
    }
}
