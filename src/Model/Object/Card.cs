/*
 * A playing card. SourceCard is rank * 10 + suit (suits: 0 spades, 1 clubs, 2 diamonds,
 * 3 hearts; ranks 3 to 15, where 14 is the ace and 15 the two), and in a card mask the card is
 * bit suit * 16 + rank, as CardEx lays the masks out.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Model.Object
{
    public class Card
    {
        private static readonly string[] RankNames = { "", "", "", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A", "2" };
        private static readonly string[] SuitNames = { "S", "C", "D", "H" };

        public Card()
        {
        }

        public Card(int sourceCard)
        {
            SourceCard = sourceCard;
        }

        public int SourceCard { get; set; }

        [JsonIgnore]
        public int Rank
        {
            get { return SourceCard / 10; }
        }

        [JsonIgnore]
        public int Suit
        {
            get { return SourceCard % 10; }
        }

        [JsonIgnore]
        public string Name
        {
            get { return RankNames[Rank] + SuitNames[Suit]; }
        }

        [JsonIgnore]
        public long Mask
        {
            get { return 1L << (Suit * 16 + Rank); }
        }

        /// <summary>
        /// The card of the lowest bit set in mask.
        /// </summary>
        public static Card GetCard(long mask)
        {
            int bit = 0;
            while (((mask >> bit) & 1L) == 0)
            {
                bit++;
            }
            return new Card((bit % 16) * 10 + bit / 16);
        }

        public static long GetMask(IEnumerable<Card> cards)
        {
            long mask = 0;
            foreach (Card card in cards)
            {
                mask |= card.Mask;
            }
            return mask;
        }

        public static IEnumerable<Card> UnMask(long mask)
        {
            while (mask != 0)
            {
                Card card = GetCard(mask);
                mask &= ~card.Mask;
                yield return card;
            }
        }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
