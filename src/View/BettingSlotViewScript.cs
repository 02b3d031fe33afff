/*
 * Keeps the chips shown on each betting slot in step with the bets, and moves them between
 * players, the banker and the slots. Chip objects come from a shared pool and go back to it. Three
 * dictionaries are filled in Start, keyed by slot or player GameObject: chips per slot, chips per
 * player, and the players who bet on each slot. One chip object is usually listed both under its
 * slot and under its player, and the gather methods use that overlap to decide which chips to move
 * and recycle. SetMoneyLevel must run before any chip is made, because ToChips and every sprite
 * lookup read ListMoneyLevel. Slots are highlighted by raising their draw depth by 1500 and
 * lowered again by taking 1500 off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Model.Helper;

namespace View
{
    /// <summary>
    /// Reached from other views through the static Instance set in Awake. Slot indices passed to
    /// its methods are indices into Slots.
    /// </summary>
    public class BettingSlotViewScript : ViewScript
    {
        /// <summary>
        /// Only FourThird changes anything in SetSlotForScreenSolutionThread. Any other value
        /// leaves the slot layout as it was authored.
        /// </summary>
        public enum ScreenType { FourThird, Another }

        //=============================================
        public static BettingSlotViewScript Instance;

        /// <summary>
        /// Assigned in the inspector. An index into this array is the slot index used by every
        /// public method. The layout code expects at least six entries, each with a "MoneyPosition"
        /// child that anchors its chips and at least two UILabel children.
        /// </summary>
        public GameObject[] Slots;
        /// <summary>
        /// Chips currently drawn on each slot, in the order they were added. Removing a chip here
        /// does not remove it from ChipForEachPlayerPosition.
        /// </summary>
        private Dictionary<GameObject, List<GameObject>> ChipOnEachSlot = new Dictionary<GameObject, List<GameObject>>();
        /// <summary>
        /// Chips each player position has thrown or been paid. Keys are the seat objects, the two
        /// standing players returned for -1 and -2, and standing_user. Any other GameObject used as
        /// a key throws on lookup.
        /// </summary>
        private Dictionary<GameObject, List<GameObject>> ChipForEachPlayerPosition = new Dictionary<GameObject, List<GameObject>>();
        /// <summary>
        /// Players recorded as having bet on each slot. ThrowChipToSlot uses the count to split the
        /// per-slot chip limit, and GatherChipFromSlotToBankerThread uses the list to find whose
        /// chips to recycle.
        /// </summary>
        private Dictionary<GameObject, List<GameObject>> PlayerOnEachSlot = new Dictionary<GameObject, List<GameObject>>();

        /// <summary>
        /// Chip level buttons. current_betting_level indexes this array and
        /// betting_level_spritename, so the two must have matching lengths.
        /// </summary>
        public GameObject[] BettingLevel;
        [HideInInspector]
        public int current_betting_level = 0;
        /// <summary>
        /// Sprite name per level index. Chips get their look from this table, and ChipComparison
        /// ranks chips by their position in it.
        /// </summary>
        private string[] betting_level_spritename = { "red", "blue", "orange", "violet" };
        /// <summary>
        /// Maps a chip value to its sprite name and is filled by SetMoneyLevel. ToChips walks its
        /// keys from the last to the first, so the greedy split only gives the fewest chips when
        /// the values were added in ascending order.
        /// </summary>
        private Dictionary<long, string> ListMoneyLevel = new Dictionary<long, string>();

        //=============================================
        private ChipObjectPool chip_pool = null;
        /// <summary>
        /// Receives slot clicks through BetOnSlot. When it is null, clicks are ignored.
        /// </summary>
        private BettingViewScript bettingview = null;
        private XocDiaPlayerManagerViewScript player_manager = null;
        private AnimationViewScript animation_ins = null;
        private List<GameObject> player_array = new List<GameObject>();
        /// <summary>
        /// The banker's position object. It is the default source and target for banker chip moves
        /// when is_master is true.
        /// </summary>
        private GameObject master = null;
        /// <summary>
        /// The local user's position while not seated. It has its own chip list, separate from the
        /// two other standing players.
        /// </summary>
        private GameObject standing_user = null;
        private Coroutine clear_coroutine = null;

        //=============================================
        private int limit_chip_on_slot = 300;
        //=============================================

        void Awake()
        {
            // Set in Awake so other scripts can find this view in their own Start.
            Instance = this;
        }

        void Start()
        {
            // Start runs after every Awake, so the other singletons read here are already set.
            bettingview = BettingViewScript.Instance;

            chip_pool = ChipObjectPool.Instance;
            player_manager = XocDiaPlayerManagerViewScript.Instance;
            animation_ins = AnimationViewScript.Instance;

            // Gives each slot a click handler and empty chip and player lists. Without these keys,
            // every dictionary lookup by slot later throws.
            for (int i = 0; i < Slots.Length; i++)
            {
                UIEventListener.Get(Slots[i]).onClick += SlotClick;
                ChipOnEachSlot.Add(Slots[i], new List<GameObject>());
                PlayerOnEachSlot.Add(Slots[i], new List<GameObject>());
            }

            if (player_manager != null)
            {
                // Copies the seat objects in the manager's order. A non-negative position index
                // used elsewhere is an index into this list, and seat 6 is taken as the sitting
                // local user.
                XocDiaPlayerViewScript[] temp_arr = player_manager.GetPlayerArray();
                for (int i = 0; i < temp_arr.Length; i++)
                    player_array.Add(temp_arr[i].gameObject);

                for (int i = 0; i < player_array.Count; i++)
                    ChipForEachPlayerPosition.Add(player_array[i].gameObject, new List<GameObject>());

                // Only the objects returned for -1 and -2 get chip lists, so a negative position
                // elsewhere works only when GetStandingPlayer returns one of these two objects.
                ChipForEachPlayerPosition.Add(player_manager.GetStandingPlayer(-1), new List<GameObject>());
                ChipForEachPlayerPosition.Add(player_manager.GetStandingPlayer(-2), new List<GameObject>());
            }

            // Cached once. All later chip moves that target the banker or the standing local user
            // use these references.
            master = player_manager.GetMasterGameObject();
            standing_user = player_manager.GetStandingUser();

            ChipForEachPlayerPosition.Add(standing_user, new List<GameObject>());
        }

        void Update() { }

        /// <summary>
        /// Runs as a coroutine because one width change waits 0.1 seconds before it is applied.
        /// </summary>
        public void SetSlotForScreenSolution(ScreenType screen_type)
        {
            StartCoroutine(SetSlotForScreenSolutionThread(screen_type));
        }

        private IEnumerator SetSlotForScreenSolutionThread(ScreenType screen_type)
        {
            // Narrows the six slots and moves each MoneyPosition anchor 21 units left or right.
            // The shift is added to the current position, so each call with FourThird moves the
            // anchors another 21 units.
            if (screen_type == ScreenType.FourThird)
            {
                UISprite slot_0 = Slots[0].GetComponent<UISprite>();
                UISprite slot_1 = Slots[1].GetComponent<UISprite>();
                UISprite slot_2 = Slots[2].GetComponent<UISprite>();
                UISprite slot_3 = Slots[3].GetComponent<UISprite>();
                UISprite slot_4 = Slots[4].GetComponent<UISprite>();
                UISprite slot_5 = Slots[5].GetComponent<UISprite>();

                slot_0.width = 170;
                slot_1.width = 170;
                slot_2.width = 150;
                slot_3.width = 140;
                slot_4.width = 140;
                yield return new WaitForSeconds(0.1f);
                slot_5.width = 150;

                // Slots 0, 2 and 3 move right by 21 units, and slots 1, 4 and 5 move left. Chips
                // placed afterwards cluster around the moved anchors.
                Transform chip_pos = slot_0.transform.FindChild("MoneyPosition");
                Vector3 chip_pos_local_pos = chip_pos.localPosition;
                chip_pos.localPosition = new Vector3(chip_pos_local_pos.x + 21, chip_pos_local_pos.y, chip_pos_local_pos.z);

                chip_pos = slot_1.transform.FindChild("MoneyPosition");
                chip_pos_local_pos = chip_pos.localPosition;
                chip_pos.localPosition = new Vector3(chip_pos_local_pos.x - 21, chip_pos_local_pos.y, chip_pos_local_pos.z);

                chip_pos = slot_2.transform.FindChild("MoneyPosition");
                chip_pos_local_pos = chip_pos.localPosition;
                chip_pos.localPosition = new Vector3(chip_pos_local_pos.x + 21, chip_pos_local_pos.y, chip_pos_local_pos.z);

                chip_pos = slot_3.transform.FindChild("MoneyPosition");
                chip_pos_local_pos = chip_pos.localPosition;
                chip_pos.localPosition = new Vector3(chip_pos_local_pos.x + 21, chip_pos_local_pos.y, chip_pos_local_pos.z);

                chip_pos = slot_4.transform.FindChild("MoneyPosition");
                chip_pos_local_pos = chip_pos.localPosition;
                chip_pos.localPosition = new Vector3(chip_pos_local_pos.x - 21, chip_pos_local_pos.y, chip_pos_local_pos.z);

                chip_pos = slot_5.transform.FindChild("MoneyPosition");
                chip_pos_local_pos = chip_pos.localPosition;
                chip_pos.localPosition = new Vector3(chip_pos_local_pos.x - 21, chip_pos_local_pos.y, chip_pos_local_pos.z);
            }
            yield return null;
        }

        /// <summary>
        /// Pairs the i-th amount with the i-th sprite name and stops at the shorter array, so at
        /// most four levels are stored. For example, [1000, 5000, 10000, 50000] maps to red, blue,
        /// orange and violet. An amount already present keeps its first sprite, and repeat calls
        /// only add new amounts.
        /// </summary>
        public void SetMoneyLevel(long[] money_level)
        {
            for (int i = 0; i < money_level.Length && i < betting_level_spritename.Length; i++)
            {
                if (!ListMoneyLevel.ContainsKey(money_level[i]))
                {
                    ListMoneyLevel.Add(money_level[i], betting_level_spritename[i]);
                }
            }
        }

        /// <summary>
        /// Writes the slot's total and the user's own bet as formatted text. It returns silently
        /// when the index is past the end or the slot has fewer than two children.
        /// </summary>
        public void SetSlotInfo(int index, long total, long my_bet)
        {
            if (Slots.Length <= index || Slots[index].transform.childCount < 2)
            {
                return;
            }

            // GetComponentsInChildren returns labels in hierarchy order, so the first label found
            // is taken as the total and the second as the user's bet.
            UILabel[] labels = Slots[index].GetComponentsInChildren<UILabel>();
            if (labels.Length >= 2)
            {
                labels[0].text = MoneyHelper.FormatRelativelyWithoutUnitForCenter(total);
                labels[1].text = MoneyHelper.FormatRelativelyWithoutUnitForCenter(my_bet);
            }
        }

        /// <summary>
        /// Resets every slot for a new round. Labels are set to 0, chips go back to the pool,
        /// bettor lists are emptied, and slots are tinted grey. The per-player lists are then
        /// cleared, and the pool is asked to take back all its objects.
        /// </summary>
        public void ClearAllSlots()
        {
            for (int i = 0; i < Slots.Length; i++)
            {
                SetSlotInfo(i, 0, 0);
                List<GameObject> temp = ChipOnEachSlot[Slots[i]];
                // The pool check sits inside the loop, so slot chips are recycled only when a pool
                // exists. Labels are zeroed either way.
                if (temp == null || chip_pool == null)
                {
                    continue;
                }

                PlayerOnEachSlot[Slots[i]].Clear();
                for (int j = 0; j < temp.Count; j++)
                    chip_pool.Push(temp[j]);
                temp.Clear();

                // A grey tint means the user has no bet on the slot. CreateChipOnSlot and
                // ThrowChipToSlot tint a slot white when the user bets on it.
                TweenColor.Begin(Slots[i], 0.3f, new Color(0.8f, 0.8f, 0.8f));
            }

            foreach (GameObject key in ChipForEachPlayerPosition.Keys)
                ChipForEachPlayerPosition[key].Clear();

            chip_pool.PushBackAllObject();
        }

        /// <summary>
        /// Returns every chip listed on one slot to the pool without animation. Player lists and
        /// PlayerOnEachSlot are left untouched, so a player's list can still name those chips.
        /// </summary>
        public void ClearChipOnSlot(int slot_index)
        {
            if (slot_index >= Slots.Length)
            {
                return;
            }

            List<GameObject> list_chip_to_clear = ChipOnEachSlot[Slots[slot_index]];
            for (int i = 0; i < list_chip_to_clear.Count; i++)
            {
                chip_pool.Push(list_chip_to_clear[i]);
            }
            list_chip_to_clear.Clear();
        }

        /// <summary>
        /// Places chips on a slot at once, without a throw animation. The user's part is credited
        /// to the user's chip list. The rest, total minus user_bet, is added only to the slot. With
        /// levels 1000/5000/10000, user_bet 6000 and total 26000, the user gets one 5000 and one
        /// 1000 chip, and the slot gets two more 10000 chips.
        /// </summary>
        public void CreateChipOnSlot(int slot_index, long user_bet, long total, bool is_user_sitting)
        {
            if (slot_index >= Slots.Length || slot_index < 0)
            {
                return;
            }

            GameObject slot = Slots[slot_index];
            // A sitting user is always taken to be seat 6, so player_array needs at least seven
            // entries for that case.
            GameObject player = is_user_sitting ? player_array[6] : standing_user;

            List<GameObject> list_chip_slot = ChipOnEachSlot[slot];
            List<GameObject> list_chip_player = ChipForEachPlayerPosition[player];
            List<GameObject> list_current_chip = new List<GameObject>();

            // ToChips returns a count for every level, including zero counts, so Pop is called
            // once per level.
            Dictionary<long, int> list_money = ToChips(user_bet);
            foreach (long money in list_money.Keys)
            {
                GameObject[] chips = chip_pool.Pop(list_money[money]);
                list_current_chip.AddRange(chips);
                list_chip_player.AddRange(chips);

                for (int i = 0; i < chips.Length; i++)
                {
                    chips[i].GetComponent<UISprite>().spriteName = ListMoneyLevel[money];
                }
            }

            long money_2 = total - user_bet;
            list_money = ToChips(money_2);
            foreach (long money in list_money.Keys)
            {
                GameObject[] chips = chip_pool.Pop(list_money[money]);
                list_current_chip.AddRange(chips);

                for (int i = 0; i < chips.Length; i++)
                {
                    chips[i].GetComponent<UISprite>().spriteName = ListMoneyLevel[money];
                }
            }

            // The new chips are appended, and the loop below then repositions every chip on the
            // slot, old ones included, around the anchor.
            list_chip_slot.AddRange(list_current_chip);

            Transform chip_pos = Slots[slot_index].transform.FindChild("MoneyPosition");
            Vector3 chip_pos_local_pos = chip_pos.localPosition;
            for (int i = 0; i < list_chip_slot.Count; i++)
            {
                GameObject temp_chip = list_chip_slot[i];
                temp_chip.transform.parent = slot.transform;

                // Integer Random.Range excludes its upper bound, so offsets run from -30 to 29 in
                // x and from -15 to 14 in y.
                int offset_x = Random.Range(-30, 30);
                int offset_y = Random.Range(-15, 15);
                temp_chip.transform.localPosition = new Vector3(chip_pos_local_pos.x + offset_x, chip_pos_local_pos.y + offset_y, 0);
            }

            // Tinted white only when the user has a stake here, undoing the grey set by
            // ClearAllSlots.
            if (user_bet > 0)
            {
                TweenColor.Begin(Slots[slot_index], 0.3f, Color.white);
            }
        }

        /// <summary>
        /// The Synchronized attribute makes calls on one instance run one at a time.
        /// ThrowChipToSlot pops chips for a bet, starts them at the thrower, tweens them to the
        /// slot anchor, and trims the thrower's chips on that slot to a share of the per-slot
        /// limit.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void ThrowChipToSlot(int slot_index, int position, long user_bet, bool is_me, float throw_time)
        {
            // Bails out when there is no pool or the slot or seat index is past its array.
            // Negative positions pass this check on purpose, because they mean standing players.
            if (chip_pool == null || Slots.Length <= slot_index || position >= player_array.Count)
            {
                return;
            }

            GameObject[] present_chip = null;

            GameObject throwed_player = null;
            // Position 0 or more means a seat. A negative position means the local standing user
            // when is_me is true, and otherwise the standing player returned by GetStandingPlayer.
            if (position >= 0)
            {
                throwed_player = player_array[position];
            }
            else
            {
                if (!is_me)
                {
                    throwed_player = player_manager.GetStandingPlayer(position);
                }
                else
                {
                    throwed_player = standing_user;
                }
            }

            // A positive bet is split into value chips. A zero or negative bet shows a single
            // chip, which gets the current level's sprite inside the loop below.
            if (user_bet > 0)
            {
                List<GameObject> temp_list = new List<GameObject>();
                Dictionary<long, int> list_chip = ToChips(user_bet);
                foreach (long money in list_chip.Keys)
                {
                    GameObject[] chips = chip_pool.Pop(list_chip[money]);
                    temp_list.AddRange(chips);

                    for (int i = 0; i < chips.Length; i++)
                    {
                        chips[i].GetComponent<UISprite>().spriteName = ListMoneyLevel[money];
                    }
                }
                present_chip = temp_list.ToArray();
            }
            else present_chip = chip_pool.Pop(1);

            Transform chip_pos = Slots[slot_index].transform.FindChild("MoneyPosition");
            Vector3 chip_pos_local_pos = chip_pos.localPosition;

            List<GameObject> list_chip_player = ChipForEachPlayerPosition[throwed_player];
            List<GameObject> list_chip_slot = ChipOnEachSlot[Slots[slot_index]];

            // The thrower is counted even before being recorded on the slot. With the limit of 300
            // and three bettors including the thrower, each may keep 100 chips on the slot.
            // Integer division drops any remainder.
            int total_player = PlayerOnEachSlot[Slots[slot_index]].Count;
            if (!PlayerOnEachSlot[Slots[slot_index]].Contains(throwed_player))
            {
                total_player++;
            }
            int current_chip_limit = limit_chip_on_slot / total_player;

            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.raise);

            for (int i = 0; i < present_chip.Length; i++)
            {
                int offset_x = Random.Range(-30, 30);
                int offset_y = Random.Range(-15, 15);

                // Other players' chips and a seated user's chips start at the player's world
                // position. A standing user's chips start at the selected level button.
                if (!is_me || position >= 0)
                {
                    present_chip[i].transform.position = throwed_player != null ? throwed_player.transform.position : Vector3.zero;
                }
                else
                {
                    if (position < 0)
                    {
                        present_chip[i].transform.position = BettingLevel[current_betting_level].transform.position;
                    }
                }
                // Setting transform.parent keeps the world position, so the chip stays at its
                // start point and the tween below moves it in the slot's local space.
                present_chip[i].transform.parent = Slots[slot_index].transform;

                if (user_bet <= 0)
                {
                    present_chip[i].GetComponent<UISprite>().spriteName = betting_level_spritename[current_betting_level];
                }

                TweenPosition tween_position = TweenPosition.Begin(present_chip[i], throw_time, new Vector3(chip_pos_local_pos.x + offset_x, chip_pos_local_pos.y + offset_y, 0));
                // The curve's last key is at time 0.7 with value 1, so the chip reaches the anchor
                // before the tween's full duration and holds there.
                tween_position.animationCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 0.7f, 1.0f);

                // The child scale and alpha tweens start only after the throw ends. The gather
                // methods play them in reverse when chips are recycled.
                TweenScale tween_scale = present_chip[i].GetComponentInChildren<TweenScale>();
                tween_scale.delay = throw_time;
                tween_scale.PlayForward();

                TweenAlpha tween_alpha = present_chip[i].GetComponentInChildren<TweenAlpha>();
                tween_alpha.delay = throw_time;
                tween_alpha.PlayForward();

                list_chip_slot.Add(present_chip[i]);
                list_chip_player.Add(present_chip[i]);
            }

            // Only seats and the local user are recorded as bettors. Other standing players never
            // raise total_player and are skipped when the slot is gathered to the banker.
            if (position >= 0 || is_me)
            {
                List<GameObject> list_player_throwed_chips = PlayerOnEachSlot[Slots[slot_index]];
                if (!list_player_throwed_chips.Contains(throwed_player))
                {
                    list_player_throwed_chips.Add(throwed_player);
                }
            }

            if (is_me)
            {
                TweenColor.Begin(Slots[slot_index], 0.3f, Color.white);
            }

            // Finds the thrower's chips that are also on this slot. If there are more than
            // current_chip_limit, the surplus goes back to the pool. For example, with a limit of
            // 100 and 104 shared chips, 4 are removed from both lists and pushed.
            lock (list_chip_player)
            {
                HashSet<GameObject> list_player = new HashSet<GameObject>(list_chip_player);
                HashSet<GameObject> list_slot = new HashSet<GameObject>(list_chip_slot);
                List<GameObject> list_same = new List<GameObject>();

                foreach (GameObject chip in list_player)
                {
                    if (list_slot.Contains(chip))
                    {
                        list_same.Add(chip);
                    }
                }

                if (list_same.Count > current_chip_limit)
                {
                    for (int i = 0; i < list_same.Count - current_chip_limit; i++)
                    {
                        GameObject temp = list_same[i];
                        list_chip_player.Remove(temp);
                        list_chip_slot.Remove(temp);
                        chip_pool.Push(temp);
                    }
                }
            }
        }

        /// <summary>
        /// Runs as a coroutine so the chips can be recycled after they finish flying back,
        /// gather_time seconds later.
        /// </summary>
        public void GatherChipFromSlotToPlayerWhenCancelBet(int slot_index, int position, long money, bool is_me, bool is_last_gather_turn, float gather_time)
        {
            StartCoroutine(GatherChipFromSlotToPlayerWhenCancelBetThread(slot_index, position, money, is_me, is_last_gather_turn, gather_time));
        }

        private IEnumerator GatherChipFromSlotToPlayerWhenCancelBetThread(int slot_index, int position, long money, bool is_me, bool is_last_gather_turn, float gather_time)
        {
            if (chip_pool == null || Slots.Length <= slot_index || player_manager == null)
            {
                yield break;
            }

            List<GameObject> list_chip_to_clear = new List<GameObject>();
            List<GameObject> list_chip_on_slot = ChipOnEachSlot[Slots[slot_index]];
            List<GameObject> list_player_on_slot = PlayerOnEachSlot[Slots[slot_index]];

            GameObject player = null;
            if (position >= 0)
            {
                player = player_array[position];
            }
            else
            {
                if (!is_me)
                {
                    player = player_manager.GetStandingPlayer(position);
                }
                else
                {
                    player = standing_user;
                }
            }

            List<GameObject> list_chip_from_pos = ChipForEachPlayerPosition[player];
            
            // Another standing player's chips are ordered by level index, lowest first. The loop
            // below takes chips from the end, so the highest-level chips are reused first.
            if (position < 0 && !is_me)
            {
                list_chip_from_pos.Sort(ChipComparison);
            }

            // This holds the index of the last chip, not the count. It is -1 when the player has
            // no chips, which sends control to the else-if branch that makes new chips.
            int total_chip_from_pos = list_chip_from_pos.Count - 1;

            if (total_chip_from_pos >= 0)
            {
                // For seats and the local user, every chip of theirs still on this slot flies back
                // to them. Chips they own on other slots are skipped by the Contains check.
                if (position >= 0 || is_me)
                {
                    SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.winchip);

                    for (int i = 0; i <= total_chip_from_pos; i++)
                    {
                        GameObject chip_temp = list_chip_from_pos[i];
                        if (!list_chip_on_slot.Contains(chip_temp))
                        {
                            continue;
                        }

                        chip_temp.transform.parent = player == null ? BettingLevel[i].transform : player.transform;
                        // Zero in the new parent's local space is the player's own position, so
                        // each chip flies into the player.
                        TweenPosition tween_pos = TweenPosition.Begin(chip_temp, gather_time, Vector3.zero);
                        tween_pos.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 0.7f, 1f);
                        list_chip_to_clear.Add(chip_temp);
                    }
                }
                else
                {
                    // Another standing player's chips are restyled to spell out the refunded
                    // amount. Keys go in ListMoneyLevel order, and chips are taken from the end of
                    // the list until either the counts or the chips run out. These chips are not
                    // checked against this slot.
                    if (money > 0)
                    {
                        Dictionary<long, int> list_money = ToChips(money);
                        List<long> keys = new List<long>(list_money.Keys);
                        for (int i = 0; i < keys.Count; i++)
                        {
                            for (int j = 0; j < list_money[keys[i]] && total_chip_from_pos >= 0; j++)
                            {
                                GameObject chip_temp = list_chip_from_pos[total_chip_from_pos];
                                chip_temp.transform.parent = player == null ? BettingLevel[i].transform : player.transform;
                                chip_temp.GetComponent<UISprite>().spriteName = ListMoneyLevel[keys[i]];
                                list_chip_to_clear.Add(chip_temp);
                                total_chip_from_pos--;
                            }
                        }
                    }
                    else
                    {
                        // With no amount given, all of that standing player's listed chips are
                        // sent back.
                        list_chip_to_clear.AddRange(list_chip_from_pos);
                        for (int i = 0; i < list_chip_to_clear.Count; i++)
                        {
                            list_chip_to_clear[i].transform.parent = player == null ? BettingLevel[i].transform : player.transform;
                        }
                    }

                    SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.winchip);
                    for (int i = 0; i < list_chip_to_clear.Count; i++)
                    {
                        TweenPosition tween_pos = TweenPosition.Begin(list_chip_to_clear[i], gather_time, Vector3.zero);
                        tween_pos.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 0.7f, 1f);
                    }
                }

                // The returned chips are dropped from both the slot and the player lists before
                // the wait, so other calls during the tween no longer count them.
                for (int i = 0; i < list_chip_to_clear.Count; i++)
                {
                    list_chip_on_slot.Remove(list_chip_to_clear[i]);
                    list_chip_from_pos.Remove(list_chip_to_clear[i]);
                }
            }
            else if (money > 0)
            {
                // The player has no listed chips, so new chips for the amount are created on the
                // slot and then flown to the player.
                Dictionary<long, int> list_money = ToChips(money);
                Transform chip_pos = Slots[slot_index].transform.FindChild("MoneyPosition");
                Vector3 chip_pos_local_pos = chip_pos.localPosition;

                foreach (long key in list_money.Keys)
                {
                    GameObject[] chips = chip_pool.Pop(list_money[key]);
                    list_chip_to_clear.AddRange(chips);

                    for (int i = 0; i < chips.Length; i++)
                    {
                        int offset_x = Random.Range(-30, 30);
                        int offset_y = Random.Range(-15, 15);
                        chips[i].transform.parent = Slots[slot_index].transform;
                        chips[i].transform.localPosition = new Vector3(chip_pos_local_pos.x + offset_x, chip_pos_local_pos.y + offset_y, 0);
                        chips[i].transform.localScale = Vector3.one;
                        chips[i].GetComponent<UISprite>().spriteName = ListMoneyLevel[key];
                    }

                    SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.raise);
                    for (int i = 0; i < list_chip_to_clear.Count; i++)
                    {
                        list_chip_on_slot.Remove(list_chip_to_clear[i]);
                        list_chip_to_clear[i].transform.parent = player.transform;
                        TweenPosition tween_pos = TweenPosition.Begin(list_chip_to_clear[i], gather_time, Vector3.zero);
                        tween_pos.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 0.7f, 1f);
                    }
                }
            }

            // The player is removed from the slot's bettors whichever branch ran, so later throws
            // no longer count them in the chip limit.
            list_player_on_slot.Remove(player);

            if (is_last_gather_turn)
            {
                // On the last gather, any chips still listed on the slot go straight back to the
                // pool without animation.
                ClearChipOnSlot(slot_index);
            }

            // Waits for the fly-back tweens to end before the chips are recycled.
            yield return new WaitForSeconds(gather_time);

            // If isdestroyed is set during the wait, it stops without touching the pool or the
            // chips.
            if (isdestroyed)
            {
                yield break;
            }

            // Each chip is pushed back, and its child's scale and alpha tweens are played in
            // reverse, undoing the tweens that ThrowChipToSlot started.
            for (int i = 0; i < list_chip_to_clear.Count && chip_pool != null; i++)
            {
                chip_pool.Push(list_chip_to_clear[i]);

                if (list_chip_to_clear[i].transform.childCount > 0)
                {
                    Transform sprite = list_chip_to_clear[i].transform.GetChild(0);
                    if (sprite != null)
                    {
                        sprite.GetComponent<TweenScale>().PlayReverse();
                        sprite.GetComponent<TweenAlpha>().PlayReverse();
                    }
                }
            }
        }

        /// <summary>
        /// Sends every chip on a slot to the receiver, then recycles the bettors' chips after
        /// `seconds`. received_money and total_user_money are passed through but not read by the
        /// coroutine.
        /// </summary>
        public void GatherChipFromSlotToBanker(int slot_index, bool is_master, int pos, long received_money, long total_user_money, float seconds)
        {
            StartCoroutine(GatherChipFromSlotToBankerThread(slot_index, is_master, pos, received_money, total_user_money, seconds));
        }

        private IEnumerator GatherChipFromSlotToBankerThread(int slot_index, bool is_master, int pos, long received_money, long total_user_money, float seconds)
        {
            if (chip_pool == null || Slots.Length <= slot_index || player_manager == null || master == null || pos >= player_array.Count)
            {
                yield break;
            }

            // The receiver is the banker when is_master is true. Otherwise it is a seat, or a
            // standing player for a negative pos.
            GameObject current_master = null;
            if (is_master)
            {
                current_master = master;
            }
            else
            {
                if (pos >= 0)
                {
                    current_master = player_array[pos];
                }
                else
                {
                    current_master = player_manager.GetStandingPlayer(pos);
                }
            }

            List<GameObject> list_chip_on_slot = ChipOnEachSlot[Slots[slot_index]];
            List<GameObject> list_chip_to_clear = new List<GameObject>();
            List<GameObject> list_player_on_slot = PlayerOnEachSlot[Slots[slot_index]];

            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.raise);
            // Every chip on the slot is reparented to the receiver and tweened to its origin. The
            // slot list is then emptied at once, so the slot reads empty before the animation
            // ends.
            for (int i = 0; i < list_chip_on_slot.Count; i++)
            {
                GameObject temp_chip = list_chip_on_slot[i];
                list_chip_to_clear.Add(temp_chip);
                temp_chip.transform.parent = current_master.transform;

                TweenPosition tween_pos = TweenPosition.Begin(temp_chip, seconds, Vector3.zero);
                tween_pos.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 0.7f, 1f);
            }
            list_chip_on_slot.RemoveAll(chip => list_chip_to_clear.Contains(chip));

            yield return new WaitForSeconds(seconds);

            if (isdestroyed)
            {
                yield break;
            }            

            // After the wait, only chips listed under a recorded bettor are removed from that
            // bettor's list and pushed back. Chips of unrecorded standing players stay out of the
            // pool here. PlayerOnEachSlot itself is not cleared.
            for (int i = 0; i < list_player_on_slot.Count; i++)
            {
                List<GameObject> chip_on_player = ChipForEachPlayerPosition[list_player_on_slot[i]];
                
                for (int j = 0; j < list_chip_to_clear.Count; j++)
                {
                    GameObject temp_chip = list_chip_to_clear[j];
                    bool is_success = chip_on_player.Remove(temp_chip);
                    if (is_success)
                    {
                        chip_pool.Push(temp_chip);
                        if (temp_chip.transform.childCount > 0)
                        {
                            Transform sprite = temp_chip.transform.GetChild(0);
                            if (sprite != null)
                            {
                                sprite.GetComponent<TweenScale>().PlayReverse();
                                sprite.GetComponent<TweenAlpha>().PlayReverse();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pays winners on a slot. For each winner, chips worth the paid amount are popped at the
        /// banker's world position, added to the slot and winner lists, and tweened to the slot
        /// anchor. The two arrays are walked in step up to the shorter length.
        /// </summary>
        public void BankerThrowChipsToWinSlots(int slot_index, bool is_master, int pos, int[] receive_position_array, long[] receive_money, float seconds)
        {
            if (Slots.Length <= slot_index || chip_pool == null)
            {
                return;
            }

            GameObject current_master = null;
            if (is_master)
            {
                current_master = master;
            }
            else
            {
                if (pos >= 0)
                {
                    current_master = player_array[pos];
                }
                else
                {
                    current_master = player_manager.GetStandingPlayer(pos);
                }
            }

            List<GameObject> list_chip_on_slot = ChipOnEachSlot[Slots[slot_index]];
            List<GameObject> list_current_chip = new List<GameObject>();

            for (int i = 0; i < receive_position_array.Length && i < receive_money.Length; i++)
            {
                int throwed_player_position = receive_position_array[i];
                GameObject throwed_player = null;
                if (throwed_player_position >= 0)
                {
                    throwed_player = player_array[receive_position_array[i]];
                }
                else
                {
                    throwed_player = player_manager.GetStandingPlayer(throwed_player_position);
                }
                List<GameObject> list_chip_player = ChipForEachPlayerPosition[throwed_player];

                // A winner with no listed chips gets no payout chips. Winners are identified by
                // having chips already recorded.
                if (throwed_player == null || list_chip_player == null || list_chip_player.Count <= 0)
                {
                    continue;
                }

                long money = receive_money[i];
                Dictionary<long, int> list_money = ToChips(money);
                foreach (long key in list_money.Keys)
                {
                    GameObject[] chips = chip_pool.Pop(list_money[key]);
                    list_chip_player.AddRange(chips);
                    list_chip_on_slot.AddRange(chips);
                    list_current_chip.AddRange(chips);

                    for (int j = 0; j < chips.Length; j++)
                    {
                        chips[j].transform.parent = Slots[slot_index].transform;
                        chips[j].transform.localScale = Vector3.one;
                        chips[j].transform.position = current_master.transform.position;
                        chips[j].GetComponent<UISprite>().spriteName = ListMoneyLevel[key];
                    }
                }
            }

            // When the standing local user bet here, that user's chips on the slot are counted and
            // the same number of new chips is added. This doubles the user's visible stack. The
            // sprites are copied from the first entries of the slot list.
            List<GameObject> player_on_slot = PlayerOnEachSlot[Slots[slot_index]];
            if (player_on_slot.Contains(standing_user))
            {
                List<GameObject> list_chip_standing_user = ChipForEachPlayerPosition[standing_user];
                List<GameObject> list_chip_each_slot = ChipOnEachSlot[Slots[slot_index]];
                int user_chip_on_slot_count = 0;
                for (int i = 0; i < list_chip_each_slot.Count; i++)
                {
                    if (list_chip_standing_user.Contains(list_chip_each_slot[i]))
                    {
                        user_chip_on_slot_count++;
                    }
                }
                GameObject[] user_chips = chip_pool.Pop(user_chip_on_slot_count);
                for (int i = 0; i < user_chips.Length && i < list_chip_each_slot.Count; i++)
                {
                    user_chips[i].transform.parent = Slots[slot_index].transform;
                    user_chips[i].transform.localScale = Vector3.one;
                    user_chips[i].transform.position = current_master.transform.position;
                    user_chips[i].GetComponent<UISprite>().spriteName = list_chip_each_slot[i].GetComponent<UISprite>().spriteName;
                    
                    list_chip_each_slot.Add(user_chips[i]);
                    list_chip_standing_user.Add(user_chips[i]);
                    list_current_chip.Add(user_chips[i]);
                }
            }

            Transform chip_pos = Slots[slot_index].transform.FindChild("MoneyPosition");
            Vector3 chip_pos_local_pos = chip_pos.localPosition;

            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.raise);

            // Each chip already has its world position set to the banker, so it tweens from there
            // to a random spot around the anchor.
            for (int i = 0; i < list_current_chip.Count; i++)
            {
                int offset_x = Random.Range(-30, 30);
                int offset_y = Random.Range(-15, 15);
                TweenPosition tween_pos = TweenPosition.Begin(list_current_chip[i], seconds, new Vector3(chip_pos_local_pos.x + offset_x, chip_pos_local_pos.y + offset_y, 0));
                tween_pos.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 0.7f, 1f);
            }
        }

        /// <summary>
        /// time is in milliseconds. For example, 3000 becomes a 3-second highlight.
        /// </summary>
        public void HighlightSlotInTime(int slot_index, int time)
        {
            StartCoroutine(HighlightSlotInTimeIE(slot_index, (float)time / 1000));
        }

        /// <summary>
        /// Raises the slot sprite and its direct children by 1500 in depth so they draw above
        /// everything else. A slot depth already over 1500 counts as highlighted, so repeat calls
        /// don't stack.
        /// </summary>
        private IEnumerator HighlightSlotInTimeIE(int slot_index, float time)
        {
            // If the slot is highlighted -> Do not proceed
            if (Slots[slot_index].GetComponent<UISprite>().depth > 1500)
            {
                yield break;
            }

            Slots[slot_index].GetComponent<UISprite>().depth += 1500;
            GameObject slot = Slots[slot_index];
            for (int i = 0; i < slot.transform.childCount; i++)
            {
                Transform trans = slot.transform.GetChild(i);
                UISprite spr = trans.GetComponent<UISprite>();
                UILabel lbl = trans.GetComponent<UILabel>();
                // A child that has both a sprite and a label has only its sprite raised, because
                // of the else-if.
                if (spr != null && spr.depth < 1500)
                {
                    spr.depth += 1500;
                }
                else if (lbl != null && lbl.depth < 1500)
                {
                    lbl.depth += 1500;
                }
            }

            yield return new WaitForSeconds(time);

            // With a time of 0 the slot stays highlighted until UnHighlightAllSlot is called.
            if (time > 0)
            {
                // If the slot is unhighlighted
                if (Slots[slot_index].GetComponent<UISprite>().depth < 1500)
                {
                    yield break;
                }

                Slots[slot_index].GetComponent<UISprite>().depth -= 1500;
                for (int i = 0; i < slot.transform.childCount; i++)
                {
                    Transform trans = slot.transform.GetChild(i);
                    UISprite spr = trans.GetComponent<UISprite>();
                    UILabel lbl = trans.GetComponent<UILabel>();
                    if (spr != null && spr.depth > 1500)
                    {
                        spr.depth -= 1500;
                    }
                    else if (lbl != null && lbl.depth > 1500)
                    {
                        lbl.depth -= 1500;
                    }
                }
            }
        }

        /// <summary>
        /// Undoes the highlight on every slot whose depth is over 1500, lowering the same children
        /// that HighlightSlotInTimeIE raised.
        /// </summary>
        public void UnHighlightAllSlot()
        {
            for (int i = 0; i < Slots.Length; i++)
            {
                GameObject slot = Slots[i];
                if (slot.GetComponent<UISprite>().depth > 1500)
                {
                    slot.GetComponent<UISprite>().depth -= 1500;
                    for (int j = 0; j < slot.transform.childCount; j++)
                    {
                        Transform trans = slot.transform.GetChild(j);
                        UISprite spr = trans.GetComponent<UISprite>();
                        UILabel lbl = trans.GetComponent<UILabel>();
                        if (spr != null && spr.depth > 1500)
                        {
                            spr.depth -= 1500;
                        }
                        else if (lbl != null && lbl.depth > 1500)
                        {
                            lbl.depth -= 1500;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Plays the win animation at the slot's MoneyPosition world position. It does nothing when
        /// there is no animation view or the index is negative.
        /// </summary>
        public void ShowAnimationWinSlot(int slot_index, float time)
        {
            if (animation_ins == null || slot_index < 0)
            {
                return;
            }

            Transform chip_pos = Slots[slot_index].transform.FindChild("MoneyPosition");
            animation_ins.ShowAnimation(AnimationViewScript.AnimationType.XocDiaWinSlot, chip_pos.position, time);
        }

        /// <summary>
        /// Finds the clicked slot's index by reference and forwards it to BetOnSlot.
        /// </summary>
        private void SlotClick(GameObject sender)
        {
            for (int i = 0; i < Slots.Length; i++)
            {
                if (Slots[i] == sender)
                {
                    if (bettingview == null)
                    {
                        return;
                    }
                    bettingview.BetOnSlot(i);
                }
            }
        }

        /// <summary>
        /// Greedily splits an amount into chip counts, starting from the last level in
        /// ListMoneyLevel and moving toward the first. With levels 1000/5000/10000/50000, 67000
        /// becomes one 50000, one 10000, one 5000 and two 1000 chips. In 67500, the 500 below the
        /// smallest level is dropped. Every level appears in the result, even with a count of 0.
        /// </summary>
        private Dictionary<long, int> ToChips(long money)
        {
            List<long> list_money = new List<long>(ListMoneyLevel.Keys);

            Dictionary<long, int> dictionary = new Dictionary<long, int>();
            for (int i = 0; i < list_money.Count; i++)
            {
                dictionary.Add(list_money[i], 0);
            }

            // With no levels set, the result is empty and callers pop no chips.
            if (list_money.Count <= 0)
            {
                return dictionary;
            }

            int index_money = list_money.Count - 1;
            long current_money = list_money[index_money];

            // The loop ends when the amount is used up or the remainder is smaller than the first
            // level.
            while (money > 0)
            {
                if (money >= current_money)
                {
                    money -= current_money;
                    dictionary[current_money]++;
                }
                else
                {
                    index_money--;
                    if (index_money < 0)
                    {
                        break;
                    }
                    else
                    {
                        current_money = list_money[index_money];
                        continue;
                    }
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Sorts chips with no sprite first. Other chips are ordered by the index of their sprite
        /// name in betting_level_spritename. Unknown names score -1 and sort before "red".
        /// </summary>
        private int ChipComparison(GameObject chip_1, GameObject chip_2)
        {
            UISprite spr1 = chip_1.GetComponent<UISprite>();
            UISprite spr2 = chip_2.GetComponent<UISprite>();
            if (spr1 == null && spr2 == null)
            {
                return 0;
            }
            else if (spr1 == null && spr2 != null)
            {
                return -1;
            }
            else if (spr1 != null && spr2 == null)
            {
                return 1;
            }

            int point1 = -1;
            int point2 = -1;
            for (int i = 0; i < betting_level_spritename.Length; i++)
            {
                if (betting_level_spritename[i] == spr1.spriteName)
                {
                    point1 = i;
                }
                if (betting_level_spritename[i] == spr2.spriteName)
                {
                    point2 = i;
                }
            }

            return point1.CompareTo(point2);
        }

        void OnDestroy()
        {
            // Clears the static reference so other scripts stop calling a destroyed view.
            Instance = null;
        }
    }
}
