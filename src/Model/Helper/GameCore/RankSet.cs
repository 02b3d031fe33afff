/*
 * The cards of one rank in a hand, kept in ascending order, as CardSetHelper.MarkCards groups
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using Model.Object;
using Utils;

namespace Model.Helper.GameCore
{
    public class RankSet
    {
        private readonly List<Card> cards = new List<Card>();

        public RankSet(int rank)
        {
            Rank = rank;
        }

        public int Rank { get; private set; }

        public int Count
        {
            get { return cards.Count; }
        }

        public void Add(Card card)
        {
            cards.Add(card);
            cards.Sort(new CardComparerHelper());
        }

        /// <summary>
        /// The card at index; a negative index counts from the end, so -1 is the highest.
        /// </summary>
        public Card Card(int index)
        {
            return cards[index < 0 ? cards.Count + index : index];
        }

        /// <summary>
        /// Takes the lowest card out of the set.
        /// </summary>
        public Card PopCard()
        {
            Card card = cards[0];
            cards.RemoveAt(0);
            return card;
        }

        public void CopyTo(Card[] target)
        {
            CopyTo(target, 0, cards.Count);
        }

        /// <summary>
        /// Copies the count lowest cards to target from index on.
        /// </summary>
        public void CopyTo(Card[] target, int index, int count)
        {
            cards.CopyTo(0, target, index, count);
        }

        /// <summary>
        /// Copies the count highest cards to target from index on.
        /// </summary>
        public void CopyMaxTo(Card[] target, int index, int count)
        {
            cards.CopyTo(cards.Count - count, target, index, count);
        }

        public void Free()
        {
            cards.Clear();
        }

        /// <summary>
        /// Every choice of size cards out of source, in source order.
        /// </summary>
        public List<Card[]> getAllSubsets(Card[] source, int size)
        {
            return new Combinations<Card>(source, size).Select(subset => subset.ToArray()).ToList();
        }
    }
}
