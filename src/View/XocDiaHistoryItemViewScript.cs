/*
 * Fills one row of bet history: index, date, time, table id, the six per-slot bet amounts, the
 * signed win or loss total, and markers for the winning slots. Awake maps each slot id string to
 * its marker sprite. ShowItem then hides all six markers and shows only the ones listed as
 * winners.
 */
using UnityEngine;
using Model;
using Model.Object;
using Model.Helper;
using Controller;
using System.Collections.Generic;

namespace View
{
    public class XocDiaHistoryItemViewScript : ViewScript
    {

        public UILabel index;
        public UILabel date;
        public UILabel time;
        public UILabel id;
        public UILabel total;

        /// <summary>
        /// Order must match the six bet fields written in ShowItem: S_EVEN, S_ODD, S_40, S_04,
        /// S_31, S_13.
        /// </summary>
        public UILabel[] BetList;
        public UISprite EvenSlot;
        public UISprite OddSlot;
        public UISprite EvenWhiteSlot;
        public UISprite EvenRedSlot;
        public UISprite OddRedSlot;
        public UISprite OddWhiteSlot;

        /// <summary>
        /// Places for the winning markers, used in the order the ids appear in win_slot_ids.
        /// </summary>
        public Transform[] WinSlotPosition;
        /// <summary>
        /// Filled in Awake; ShowItem relies on it for every marker lookup.
        /// </summary>
        Dictionary<string, UISprite> MappingSprite = new Dictionary<string, UISprite>();
        void Awake()
        {
            MappingSprite.Add("S_EVEN", EvenSlot);
            MappingSprite.Add("S_ODD", OddSlot);
            MappingSprite.Add("S_40", EvenRedSlot);
            MappingSprite.Add("S_04", EvenWhiteSlot);
            MappingSprite.Add("S_31", OddRedSlot);
            MappingSprite.Add("S_13", OddWhiteSlot);
        }

        // Use this for initialization
        void Start()
        {

        }

        public void ShowItem(int _index, string _date, string _time, string _id, GameProtocol.XOD.SBI5_XOD_Response.CurrentBet _bet, long _total, string[] win_slot_ids)
        {
            index.text = _index.ToString();
            date.text = _date;
            time.text = _time;
            id.text = _id;

            BetList[0].text = MoneyHelper.FormatRelativelyWithoutUnitForCenter(_bet.S_EVEN);
            BetList[1].text = MoneyHelper.FormatRelativelyWithoutUnitForCenter(_bet.S_ODD);
            BetList[2].text = MoneyHelper.FormatRelativelyWithoutUnitForCenter(_bet.S_40);
            BetList[3].text = MoneyHelper.FormatRelativelyWithoutUnitForCenter(_bet.S_04);
            BetList[4].text = MoneyHelper.FormatRelativelyWithoutUnitForCenter(_bet.S_31);
            BetList[5].text = MoneyHelper.FormatRelativelyWithoutUnitForCenter(_bet.S_13);
            // The sign is prefixed and the absolute amount is formatted: -1500 becomes "-" plus
            // the formatted 1500, and zero gets "+".
            string signal = _total < 0 ? "-" : "+";
            if (_total < 0)
            {
                _total = _total * -1;
            }

            signal += MoneyHelper.FormatRelativelyWithoutUnitForCenter(_total);
            total.text = signal;

            EvenSlot.alpha = 0;
            OddSlot.alpha = 0;
            EvenWhiteSlot.alpha = 0;
            EvenRedSlot.alpha = 0;
            OddRedSlot.alpha = 0;
            OddWhiteSlot.alpha = 0;
            // The loop stops at the shorter of the win ids and the positions. With ids
            // {"S_ODD","S_31"}, the odd marker moves to position 0 and the odd-red marker to
            // position 1. An unknown id shows nothing but still uses up its position.
            for (int i = 0; i < win_slot_ids.Length && i < WinSlotPosition.Length; i++)
            {
                if (MappingSprite.ContainsKey(win_slot_ids[i]))
                {
                    UISprite sprite = MappingSprite[win_slot_ids[i]];
                    sprite.alpha = 1;
                    sprite.transform.localPosition = WinSlotPosition[i].localPosition;
                }
            }
        }
    }
}
