/*
 * Extension helpers treat a long as a set of cards, one bit per card, with each suit in its own
 * 16-bit lane: spades in bits 0–15, clubs 16–31, diamonds 32–47 and hearts 48–63. Card sequences
 * convert to and from masks through Card.GetMask and Card.UnMask, and the set tests and set
 * operations then run as single bitwise expressions. Static masks are built once in the static
 * constructor. Each one picks out either one suit's lane or one rank across all four lanes. Text
 * helpers format card lists and read them back from JSON.
 */
using System.Collections.Generic;
using System.Linq;
using Model.Object;
using Newtonsoft.Json;

namespace Utils
{
    public static class CardEx
    {
        public const long MASK_BY_SUIT = 0x000000000000FFFFL;
        /// <summary>
        /// One bit sits at the bottom of each 16-bit lane, so shifting it left by a rank sets that
        /// rank in all four suits at once.
        /// </summary>
        public const long MASK_BY_RANK = 0x0001000100010001L;

        public static readonly long[] SUIT_MASKS;
        public static readonly long HEART_MASK;
        public static readonly long DIAMONDS_MASK;
        public static readonly long SPADES_MASK;
        public static readonly long CLUBS_MASK;
        /// <summary>
        /// Indexed directly by rank, hence 16 slots; any slot the constructor loop leaves unset
        /// stays zero and selects no cards.
        /// </summary>
        public static readonly long[] RANKS_MASKS;

        static CardEx()
        {
            // The lane for suit s starts at bit 16 * s, which matches the suit indices that
            // GetHearts, GetDiamonds, GetSpades and GetClubs pass in.
            SUIT_MASKS = new long[] {
                MASK_BY_SUIT,
                MASK_BY_SUIT << 16,
                MASK_BY_SUIT << 32,
                MASK_BY_SUIT << 48
            };

            HEART_MASK = SUIT_MASKS[3];
            DIAMONDS_MASK = SUIT_MASKS[2];
            SPADES_MASK = SUIT_MASKS[0];
            CLUBS_MASK = SUIT_MASKS[1];

            RANKS_MASKS = new long[16];
            foreach (int rank in IterTools.xRange(1, 14, 1))
            {
                // For rank 3 this sets bits 3, 19, 35 and 51, which is the rank-3 card of every
                // suit.
                RANKS_MASKS[rank] = (MASK_BY_RANK << rank);
            }
        }

        public static long Mask(this IEnumerable<Card> cards)
        {
            return Card.GetMask(cards);
        }

        public static IEnumerable<Card> ToCards(this long mask)
        {
            return Card.UnMask(mask);
        }

        public static long GetSuits(this long mask, int suit)
        {
            // suit must be 0 to 3, or the array index throws.
            return mask & SUIT_MASKS[suit];
        }

        public static long GetRanks(this long mask, int rank)
        {
            return mask & RANKS_MASKS[rank];
        }

        /// <summary>
        /// Cơ (Hearts)
        /// </summary>
        public static long GetHearts(this long mask)
        {
            return GetSuits(mask, 3);
        }

        /// <summary>
        /// Rô (Diamonds)
        /// </summary>
        public static long GetDiamonds(this long mask)
        {
            return GetSuits(mask, 2);
        }

        /// <summary>
        /// Bích (Spades)
        /// </summary>
        public static long GetSpades(this long mask)
        {
            return GetSuits(mask, 0);
        }

        /// <summary>
        /// Tép (Clubs)
        /// </summary>
        public static long GetClubs(this long mask)
        {
            return GetSuits(mask, 1);
        }

        public static Card FirstCard(this long cardsMask)
        {
            return ObjectEx.LowestBit(cardsMask).ToCard();
        }

        public static long FirstCardMask(this long cardsMask)
        {
            return ObjectEx.LowestBit(cardsMask);
        }

        public static string Name(this IEnumerable<Card> cards)
        {
            return $"[{string.Join(",", cards.Select(card => card.Name).ToArray())}]";
        }

        public static string ToJson(this IEnumerable<Card> cards)
        {
            // Builds the JSON array by joining each card's own ToJson output, the shape that
            // ToCards(string) reads back through Newtonsoft.Json.
            return $"[{string.Join(",", cards.Select(card => card.ToJson()).ToArray())}]";
        }

        public static List<Card> ToCards(this string source)
        {
            return JsonConvert.DeserializeObject<List<Card>>(source);
        }

        public static bool ContainsCards(this long cardsMask, long otherMask)
        {
            // True when every card of otherMask is also in cardsMask; an empty otherMask always
            // passes.
            return (cardsMask & otherMask) == otherMask;
        }

        public static bool IsSubCards(this long cardsMask, long otherMask)
        {
            return (cardsMask & otherMask) == cardsMask;
        }

        public static bool IsIntersectionCards(this long cardsMask, long otherMask)
        {
            return (cardsMask & otherMask) != 0;
        }

        public static bool HasOnlySomeCards(this long cardsMask, long otherMask)
        {
            // True when the masks share at least one card but cardsMask lacks part of otherMask.
            long intersection = cardsMask & otherMask;
            return (intersection != 0 && intersection != otherMask);
        }

        public static bool HasOnlyOneCard(this long cardsMask)
        {
            // x & (x - 1) clears the lowest set bit, so the result is zero only when exactly one
            // bit was set, as in 0b1000 & 0b0111 = 0.
            return cardsMask != 0 && (cardsMask & (cardsMask - 1L)) == 0;
        }

        public static bool IsEmptyCard(this long cardsMask)
        {
            return cardsMask == 0;
        }

        public static long UnionCards(this long cardsMask, long otherMask)
        {
            // This is a bitwise AND, so the result keeps only the cards present in both masks.
            return (cardsMask & otherMask);
        }

        public static long JoinCards(this long cardsMask, long otherMask)
        {
            return (cardsMask | otherMask);
        }

        public static long ExceptCards(this long cardsMask, long otherMask)
        {
            // Every bit of the intersection lies inside cardsMask, so subtracting it borrows
            // nothing and just clears those bits, as in 0b1110 - 0b0110 = 0b1000.
            return (cardsMask - (cardsMask & otherMask));
        }

        public static bool IsIntersection(this IEnumerable<Card> cards, IEnumerable<Card> other)
        {
            return (cards.Mask() & other.Mask()) != 0;
        }

        public static bool TheSame(this IEnumerable<Card> cards, IEnumerable<Card> other)
        {
            return cards.Mask() == other.Mask();
        }

        public static bool Contains(this IEnumerable<Card> cards, IEnumerable<Card> other)
        {
            var cardsMask = cards.Mask();
            var otherMask = other.Mask();
            return (cardsMask & otherMask) == otherMask;
        }

        public static bool IsSub(this IEnumerable<Card> cards, IEnumerable<Card> other)
        {
            var cardsMask = cards.Mask();
            var otherMask = other.Mask();
            return (cardsMask & otherMask) == cardsMask;
        }

        public static Card ToCard(this long mask)
        {
            return Card.GetCard(mask);
        }

        public static IEnumerable<int> Source(this IEnumerable<Card> cards)
        {
            // Non-empty input is projected lazily, so changes to the source still show up when the
            // result is enumerated.
            if (cards.IsNullOrEmpty())
                return Enumerable.Empty<int>();
            else
                return cards.Select(c => c.SourceCard);
        }
    }
}
