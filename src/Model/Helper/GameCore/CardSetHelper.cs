using Model.Object;
using System;
using System.Collections.Generic;

namespace Model.Helper.GameCore
{
    public class CardSetHelper
    {
        public enum SetCardType
        {
            ONE,
            PAIR,
            THREE,
            FOUR,
            STRAIGHT_PAIR_3,        // Đôi thông 3
            STRAIGHT_PAIR_4,        // Đôi thông 4
            STRAIGHT,               // Sảnh
            UNKNOWN
        }

        public enum ToiTrangType
        {
            TU_QUY_3,		// Tứ quý 3 sẽ ăn tất cả
            TU_QUY_2,		// Tứ quý 2
            DOI_THONG_3_BICH,	// Đôi thông 3 bích
            DOI_THONG_5,		// Đôi thông 5
            DOI_6,			// 6 đôi
            SANH_RONG,		// Sảnh rồng
            UNKNOWN
        }

        public readonly long mark = 1L;
        public static readonly long ONE = 1L;

        private static readonly int SPADES = 0,
            CLUBS = 1,
            DIAMONDS = 2,
            HEARTS = 3,
            CARD_RANK_2 = 15,
            CARD_RANK_3 = 3,
            CARD_RANK_4 = 4,
            CARD_RANK_5 = 5,
            CARD_RANK_6 = 6,
            CARD_RANK_7 = 7,
            CARD_RANK_8 = 8,
            CARD_RANK_9 = 9,
            CARD_RANK_TEN = 10,
            CARD_RANK_JACK = 11,
            CARD_RANK_QUEEN = 12,
            CARD_RANK_KING = 13,
            CARD_RANK_ACE = 14,
            CARD_RANK_FIRST = 1,
            CARD_RANK_LAST = 13;

        #region Bộ bài
        /// <summary>
        /// Lấy danh sách các bộ 1-4 một quân
        /// </summary>
        /// <param name="cards"></param>
        /// <param name="radix"></param>
        /// <returns></returns>
        public static List<Card[]> GetSuiteSets(RankSet[] mark, int radix)
        {
            List<Card[]> targetcards = new List<Card[]>(mark.Length / radix);
            for (int i = 0; i < mark.Length; i++)
                if (mark[i].Count >= radix) // Tách bộ
                {
                    Card[] cards = new Card[radix];
                    mark[i].CopyMaxTo(cards, 0, radix);
                    targetcards.Add(cards);
                }
            return targetcards;
        }

        /// <summary>
        /// Lấy danh sách các bộ 1-4 một quân, bao gồm các bộ có tất cả các quân cộng lại bằng 4 (bộ bài tạo bởi các quân bài con)
        /// </summary>
        /// <param name="cards"></param>
        /// <param name="radix"></param>
        /// <returns></returns>
        public static List<Card[]> GetAllSuiteSets(RankSet[] mark, int radix)
        {
            List<Card[]> targetcards = new List<Card[]>(mark.Length / radix);
            for (int i = 0; i < mark.Length; i++)
                if (mark[i].Count >= radix) // Tách bộ
                {
                    Card[] cardsInRank = new Card[mark[i].Count];
                    mark[i].CopyTo(cardsInRank);
                    List<Card[]> cards = mark[i].getAllSubsets(cardsInRank, radix);
                    targetcards.AddRange(cards);
                }
            return targetcards;
        }
        #endregion

        #region Bộ-thông
        /// <summary>
        /// Lấy tất cả các bộ thông đôi theo số đôi bài yêu cầu
        /// </summary>
        /// <param name="mark">Quân bài bắt đầu</param>
        /// <param name="length">Chiều dài của bộ thông theo yêu cầu</param>
        /// <returns></returns>
        public static List<Card[]> GetStraightPairSets(RankSet[] mark, int length)
        {
            List<Card[]> Cards = new List<Card[]>(mark.Length / 2);
            Card[] temp = new Card[length * 2];

            // An non:
            for (int i = 0; i <= mark.Length - length; i++)
            {
                // Kiểm tra có phải là bộ thông:
                int t = i + length - 1;
                if (mark[t].Rank - mark[i].Rank == length - 1 && mark[t].Rank != CARD_RANK_2)
                {
                    bool ok = true; // Có phải thông hay ko
                    int z = i; // Biến dò xem đã fail từ lúc nào để vòng for i lùi về

                    for (int j = 0; j < length; j++)
                    {
                        int k = i + j;
                        if (mark[k].Count < 2)
                        {
                            ok = false;
                            z = k;
                            break;
                        }
                        // Tách bộ đôi:
                        mark[k].CopyMaxTo(temp, j * 2, 2);
                    }
                    if (ok)
                    {
                        Cards.Add(temp);
                        // Reset biến lưu bộ:
                        temp = new Card[length * 2];
                    }
                    else if (!ok)
                    {
                        // Rollback vòng for i từ k đến vị trí đó trừ đi 1 (để khi tăng lên lại bằng k)
                        i = z;
                    }
                }
            }
            return Cards;
        }

        /// <summary>
        /// Lấy tất cả các bộ thông đôi theo số đôi bài yêu cầu
        /// </summary>
        /// <param name="mark">Quân bài bắt đầu</param>
        /// <param name="length">Chiều dài của bộ thông theo yêu cầu</param>
        /// <returns></returns>
        public static List<Card[]> GetStraightPairMinSets(RankSet[] mark, int length)
        {
            List<Card[]> Cards = new List<Card[]>(mark.Length / 2);
            Card[] temp = new Card[length * 2];

            // An non:
            for (int i = 0; i <= mark.Length - length; i++)
            {
                // Kiểm tra có phải là bộ thông:
                int t = i + length - 1;
                if (mark[t].Rank - mark[i].Rank == length - 1 && mark[t].Rank != CARD_RANK_2)
                {
                    bool ok = true; // Có phải thông hay ko
                    int z = i; // Biến dò xem đã fail từ lúc nào để vòng for i lùi về

                    for (int j = 0; j < length; j++)
                    {
                        int k = i + j;
                        if (mark[k].Count < 2)
                        {
                            ok = false;
                            z = k;
                            break;
                        }
                        // Tách bộ 2:
                        mark[k].CopyTo(temp, j * 2, 2);
                    }
                    if (ok)
                    {
                        Cards.Add(temp);
                        // Reset biến lưu bộ:
                        temp = new Card[length * 2];
                    }
                    else if (!ok)
                    {
                        // Rollback vòng for i từ k đến vị trí đó trừ đi 1 (để khi tăng lên lại bằng k)
                        i = z;
                    }
                }
            }
            return Cards;
        }
        #endregion

        #region Chùm
        public static List<Card[]> GetStraigthSets(RankSet[] mark, int length)
        {
            List<Card[]> Cards = new List<Card[]>(mark.Length);
            for (int i = 0; i <= mark.Length - length; i++)
            {
                // Kiểm tra có phải là bộ thông:
                int t = i + length - 1;
                if (mark[t].Rank - mark[i].Rank == length - 1 && mark[t].Rank != CARD_RANK_2)
                {
                    Card[] card = new Card[length];
                    for (int j = 0; j < length - 1; j++)
                    {
                        card[j] = mark[i + j].Card(0);
                    }
                    card[length - 1] = mark[i + length - 1].Card(-1);
                    Cards.Add(card);
                }
            }
            return Cards;
        }
        #endregion

        #region Common

        /// <summary>
        /// Hàm sắp xếp giảm dần
        /// </summary>
        /// <param name="cards">Bộ bài cần sắp xếp</param>
        public static Card[] SortCardSetInAscending(Card[] cardset)
        {
            Array.Sort(cardset, new CardComparerHelper());
            return cardset;
        }

        /// <summary>
        /// Sắp xếp bộ bài theo thứ tự sảnh
        /// </summary>
        /// <param name="cardset"></param>
        /// <returns></returns>
        public static Card[] SortCardSetInStraight(Card[] cardset)
        {
            RankSet[] mark = CardSetHelper.MarkCards(cardset); // Đánh dấu
            Card[] sortcardset = new Card[cardset.Length]; // Bộ dùng để đưa giá trị đã sắp xếp vào
            int cardindex = 0; // Vị trí đã đưa giá trị đã sắp xếp vào cão bộ bài
            try
            {
                int i = 0, j = 1, length = 1;
                // Đẩy bài chưa sắp vào đúng vị trí:
                while (j < mark.Length)
                {
                    // Nếu không liên tiếp nhau, hoặc không còn phần tử || Kết thúc 1 bộ thông:
                    if (!(mark[j].Count > 0) || mark[j].Rank - mark[j - 1].Rank > 1)
                    {
                        // Đẩy vào bộ sau khi sắp xếp
                        if (length >= 3)
                        {
                            //Thêm giá trị vào bộ:
                            int temp = 0;
                            for (int d = 0; d < length; d++)
                            {
                                sortcardset[cardindex + d] = mark[i + d].PopCard();
                                temp = temp == 0 && mark[i + d].Count > 0 ? i + d : temp;
                            }
                            cardindex = cardindex + length;
                            i = temp == 0 ? ((mark[j].Count == 0 ? 1 : 0) + j) : temp; // Nếu phía sau đẩy giá trị vào có trống thì đặt lại i ở dps phần tử trống đó
                        }
                        else
                        {
                            i = (mark[j].Count == 0 ? 1 : 0) + j;
                        }
                        // Reset các biến với vòng lặp:
                        j = i + 1;
                        length = 1;
                    }
                    else
                    {
                        length++;
                        // Kiểm tra có phải tới cuối bộ hay không
                        j++;
                    }
                }
                // Đẩy phần tử cuối cùng vào:

                // Trừ đi 1;
                if (mark[j - 1].Rank == CARD_RANK_2) length--;
                // Kiểm tra bộ thông check:
                if (length >= 3)
                {
                    for (int d = 0; d < length; d++)
                    {
                        sortcardset[cardindex + d] = mark[i + d].PopCard();
                    }
                    cardindex = cardindex + length;
                }
            }
            catch (Exception e)
            {
                Utilities.Logger.LogException(e);
            }
            // Đẩy phần dư vào:
            for (int i = 0; i < mark.Length; i++)
            {
                if (mark[i].Count > 0)
                {
                    mark[i].CopyTo(sortcardset, cardindex, mark[i].Count);
                    cardindex = cardindex + mark[i].Count;
                }
                mark[i].Free(); // Trả lại bộ:
            }
            return sortcardset;
        }

        /// <summary>
        /// Đánh dấu trước khi tính toán bài nằm trên tay người chơi
        /// </summary>
        /// <param name="cards"></param>
        /// <returns></returns>
        public static RankSet[] MarkCards(Card[] cards)
        {
            Card[] cards_ = (Card[])cards.Clone();
            Array.Sort(cards_, new CardComparerHelper());
            List<RankSet> mark = new List<RankSet>(cards_.Length);

            RankSet temprank = new RankSet(cards_[0].Rank);
            temprank.Add(cards_[0]);
            for (int i = 1; i < cards_.Length; i++)
            {
                int currentVal = cards_[i].Rank;
                if (currentVal != temprank.Rank)
                {
                    mark.Add(temprank);
                    // reset lại bộ chứa
                    temprank = new RankSet(currentVal);
                }
                // Push Card to Rank Set
                temprank.Add(cards_[i]);
            }
            mark.Add(temprank);

            return mark.ToArray();
        }

        /// <summary>
        /// Lấy kiểu (dạng) bộ bài
        /// </summary>
        /// <param name="set"></param>
        /// <returns></returns>
        public static SetCardType GetType(Card[] set)
        {
            Card[] cards_ = (Card[])set.Clone();
            Array.Sort(cards_, new CardComparerHelper());
            SetCardType type = SetCardType.UNKNOWN;

            if (cards_[cards_.Length - 1].SourceCard - cards_[0].SourceCard <= CARD_RANK_4 - 1) // Là 1 bộ
            {
                switch (set.Length)
                {
                    case 1:
                        return type = SetCardType.ONE;
                    case 2:
                        return type = SetCardType.PAIR;
                    case 3:
                        return type = SetCardType.THREE;
                    case 4:
                        return type = SetCardType.FOUR;
                    default:
                        return type = SetCardType.UNKNOWN;
                }
            }
            else if (cards_.Length % 2 == 0) // Trường hợp là đôi thông
            {
                bool isPair = cards_[0].Rank == cards_[1].Rank && cards_[cards_.Length - 1].Rank != CARD_RANK_2;
                for (int i = 3; i < cards_.Length; i += 2)
                {
                    if (cards_[i].Rank - cards_[i - 2].Rank != 1 || cards_[i - 1].Rank - cards_[i - 3].Rank != 1 || cards_[i].Rank != cards_[i - 1].Rank)
                    {
                        isPair = false;
                        break;
                    }
                }
                if (isPair)
                {
                    switch (cards_.Length)
                    {
                        case 6:
                            return type = SetCardType.STRAIGHT_PAIR_3;
                        case 8:
                            return type = SetCardType.STRAIGHT_PAIR_4;
                        default:
                            return type = SetCardType.UNKNOWN;
                    }
                }
            }

            // Trùng lặp hay không:
            int currentValue = 0; // -
            for (int i = 0; i < cards_.Length; i++)
            {
                if (cards_[i].Rank == currentValue)
                {
                    return type = SetCardType.UNKNOWN;
                }
                currentValue = cards_[i].Rank;

                if (currentValue == CARD_RANK_2) // Bài 2 không được nằm trong bộ này
                {
                    return type = SetCardType.UNKNOWN;
                }
            }

            // Sảnh:
            if (cards_[cards_.Length - 1].Rank - cards_[0].Rank == cards_.Length - 1)
            {
                switch (cards_.Length)
                {
                    case 3: // Sâu trước, nông sau
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                        return SetCardType.STRAIGHT;
                    default:
                        return SetCardType.UNKNOWN;
                }
            }

            return type;
        }

        /// <summary>
        /// Hàm so sánh bộ bài: [Dự vào nguồn]
        /// </summary>
        /// <param name="source">Bộ bài nguồn</param>
        /// <param name="compare">Bộ bài so sánh</param>
        /// <returns></returns>
        public static int Compare(Card[] source, Card[] compare)
        {
            if (source == null || compare == null)
            {
                throw new System.NullReferenceException("source hoac compare = null");
            }

            SetCardType sourceType = GetType(source);
            if (sourceType == SetCardType.UNKNOWN)
                return 0;

            SetCardType compareType = GetType(compare);
            if (compareType == SetCardType.UNKNOWN)
                return 0;

            UnityEngine.Debug.Log("Source: " + sourceType.ToString());
            UnityEngine.Debug.Log("Source[0]: " + source[0].Rank);
            UnityEngine.Debug.Log("Compare: " + compareType.ToString());
            if (sourceType != compareType || source.Length != compare.Length)
            {
                if (sourceType == SetCardType.ONE && source[0].Rank == CARD_RANK_2)
                {
                    if (compareType == SetCardType.STRAIGHT_PAIR_3 || compareType == SetCardType.STRAIGHT_PAIR_4 || compareType == SetCardType.FOUR)
                    {
                        return -1;
                    }
                }
                if (sourceType == SetCardType.STRAIGHT_PAIR_3)
                {
                    if (compareType == SetCardType.FOUR || compareType == SetCardType.STRAIGHT_PAIR_4)
                    {
                        return -1;
                    }
                }
                if (sourceType == SetCardType.PAIR && source[0].Rank == CARD_RANK_2)
                {
                    if (compareType == SetCardType.FOUR || compareType == SetCardType.STRAIGHT_PAIR_4)
                    {
                        return -1;
                    }
                }
                if (sourceType == SetCardType.FOUR && compareType == SetCardType.STRAIGHT_PAIR_4)
                {
                    return -1;
                }
                return 0;
            }

            CardComparerHelper sort = new CardComparerHelper();
            Array.Sort(source, sort);
            Array.Sort(compare, sort);
            return source[source.Length - 1].SourceCard - compare[source.Length - 1].SourceCard;
        }

        /// <summary>
        /// Kiểm tra tới trắng (ăn cóng):
        /// </summary>
        /// <param name="handCard"></param>
        /// <returns></returns>
        public static ToiTrangType CheckToiTrang(Card[] handcard)
        {
            RankSet[] mark = MarkCards(handcard);
            bool istoitrang = false;

            // Tứ quý có 2:
            List<Card[]> k = GetSuiteSets(mark, 4);

            if (k.Count > 0)
            {
                Card[] temp = k[0];
                if (temp[0].Rank == CARD_RANK_3)
                {
                    istoitrang = true;
                    return ToiTrangType.TU_QUY_3;
                }
                Card[] test = k[k.Count - 1];
                if (test[0].Rank == CARD_RANK_2)
                {
                    istoitrang = true;
                    return ToiTrangType.TU_QUY_2;
                }
            }

            // Kiểm tra đôi thông 3 bích:
            List<Card[]> m = GetStraightPairMinSets(mark, 3);
            if (m.Count > 0)
            {
                Card[] temp = m[0];
                if (temp[0].SourceCard == CARD_RANK_3 * 10 + SPADES)
                {
                    istoitrang = true;
                    return ToiTrangType.DOI_THONG_3_BICH;
                }
            }

            // Kiểm tra 6 đôi:
            List<Card[]> SIX_PAIR = GetSuiteSets(mark, 2);
            if (SIX_PAIR.Count >= 6)
            {
                istoitrang = true;
                return ToiTrangType.DOI_6;
            }

            // Kiểm tra đôi thông 5
            List<Card[]> DOI_THONG_5 = GetStraightPairMinSets(mark, 5);
            if (DOI_THONG_5.Count > 0)
            {
                istoitrang = true;
                return ToiTrangType.DOI_THONG_5;
            }

            if (mark.Length == 13 || (mark.Length == 12 && mark[mark.Length - 1].Rank != CARD_RANK_2))
            {
                istoitrang = true;
                return ToiTrangType.SANH_RONG;
            }

            return ToiTrangType.UNKNOWN;
        }
        #endregion

        #region Esay get
        /// <summary>
        /// Tìm tất cả các bộ compare có thể chặt bộ standard và ưu tiên mà target nắm
        /// </summary>
        /// <param name="standard">Bộ quân tính chặt</param>
        /// <param name="target">Các quân bài có thể đánh và ăn</param>
        /// <returns></returns>
        public static List<Card[]> Find(Card[] standard, Card[] find)
        {
            List<Card[]> Cards = new List<Card[]>();
            if (standard == null || standard.Length == 0 || find == null || find.Length == 0)
            {
                return Cards;
            }

            Array.Sort(standard, new CardComparerHelper());
            Array.Sort(find, new CardComparerHelper());

            SetCardType standardType = CardSetHelper.GetType(standard);

            if (standard.Length == 1)
            {
                for (int i = 0; i < find.Length; i++)
                {
                    if (find[i].SourceCard > standard[0].SourceCard)
                        Cards.Add(new Card[] { find[i] });
                }

                if (standard[0].Rank == CARD_RANK_2)
                {
                    RankSet[] markcards = MarkCards(find);
                    List<Card[]> temp = new List<Card[]>();
                    List<Card[]> tempx = new List<Card[]>();
                    List<Card[]> tempy = new List<Card[]>();

                    temp = GetSuiteSets(markcards, 4);
                    tempx = GetStraightPairSets(markcards, 3);
                    tempy = GetStraightPairSets(markcards, 4);

                    Cards.AddRange(temp);
                    Cards.AddRange(tempx);
                    Cards.AddRange(tempy);
                }

                return Cards;
            }

            if (standardType == SetCardType.PAIR && standard[0].Rank == CARD_RANK_2)
            {
                Console.WriteLine(standardType.ToString());

                RankSet[] markcards = MarkCards(find);
                List<Card[]> temp = new List<Card[]>();
                List<Card[]> tempx = new List<Card[]>();

                temp = GetSuiteSets(markcards, 4);
                tempx = GetStraightPairSets(markcards, 4);

                Cards.AddRange(temp);
                Cards.AddRange(tempx);
            }
            else if (standardType == SetCardType.STRAIGHT_PAIR_3)
            {
                RankSet[] markcards = MarkCards(find);
                List<Card[]> temp = new List<Card[]>();
                List<Card[]> tempx = new List<Card[]>();

                temp = GetSuiteSets(markcards, 4);
                tempx = GetStraightPairSets(markcards, 4);

                Cards.AddRange(temp);
                Cards.AddRange(tempx);
            }
            else if (standardType == SetCardType.FOUR)
            {
                RankSet[] markcards = MarkCards(find);
                List<Card[]> temp = new List<Card[]>();

                temp = GetStraightPairSets(markcards, 4);

                Cards.AddRange(temp);
            }

            if (find.Length < standard.Length)
                return Cards;

            RankSet[] mark = MarkCards(find);

            // Tim pairt
            List<Card[]> PAIR_T = new List<Card[]>();
            // Tim chum
            List<Card[]> STRAIGT_T = new List<Card[]>();
            // Tim thieu
            List<Card[]> SETS_T = new List<Card[]>();

            // Tìm bộ 2 một quân:
            if (standard.Length >= 6 && standard.Length <= 12)
            {
                PAIR_T = CardSetHelper.GetStraightPairSets(mark, standard.Length / 2);
                if (PAIR_T != null && PAIR_T.Count > 0)
                {
                    PAIR_T = PAIR_T.FindAll(pc => pc != null && CardSetHelper.GetType(pc) == standardType && pc[standard.Length - 1] != null && pc[standard.Length - 1].SourceCard > standard[standard.Length - 1].SourceCard);
                    Cards.AddRange(PAIR_T);
                }
            }

            // Tìm chùm
            if (standard.Length >= CARD_RANK_3 && standard.Length <= 12)
            {
                STRAIGT_T = CardSetHelper.GetStraigthSets(mark, standard.Length);
                if (STRAIGT_T != null && STRAIGT_T.Count > 0)
                {
                    STRAIGT_T = STRAIGT_T.FindAll(pc => pc != null && CardSetHelper.GetType(pc) == standardType && pc[standard.Length - 1] != null && pc[standard.Length - 1].SourceCard > standard[standard.Length - 1].SourceCard);
                    Cards.AddRange(STRAIGT_T);
                }
            }

            // Tìm bộ 1-4 quân
            if (standard.Length <= CARD_RANK_4)
            {
                SETS_T = CardSetHelper.GetSuiteSets(mark, standard.Length);
                if (SETS_T != null && SETS_T.Count > 0)
                {
                    SETS_T = SETS_T.FindAll(pc => pc != null && CardSetHelper.GetType(pc) == standardType && pc[standard.Length - 1] != null && pc[standard.Length - 1].SourceCard > standard[standard.Length - 1].SourceCard);
                    Cards.AddRange(SETS_T);
                }
            }

            return Cards;
        }
        #endregion
    }
}
