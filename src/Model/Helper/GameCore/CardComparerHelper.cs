/*
 * Orders cards by SourceCard, that is by rank and then by suit.
 */
using System.Collections.Generic;
using Model.Object;

namespace Model.Helper.GameCore
{
    public class CardComparerHelper : IComparer<Card>
    {
        public int Compare(Card x, Card y)
        {
            return x.SourceCard.CompareTo(y.SourceCard);
        }
    }
}
