/*
 * Builds the end-of-game summary list. ShowSumary creates one row per PlayerResult under the
 * scroll view and fills in the name, signed cash, an optional note and optional extra card lines.
 * It stacks each row below the last by that row's height and scales the rows in with staggered
 * delays. Created rows are kept in items so CloseSumary can destroy them while it shrinks the
 * panel. OpenSumary only shows the container and pops Background in.
 */
using UnityEngine;
using GameProtocol;
using GameProtocol.TLN;
using System.Collections.Generic;
using System;
using Model.Helper;

public class SumaryViewScript : MonoBehaviour
{
    [Header("sumary item")]
    public UnityEngine.Object item;

    [Header("Sumary ScrollView")]
    public Transform SumaryScrollView;

    [Header("Dung de scale to nho")]
    public GameObject Background;
    public UIWidget EndgameSumaryContainer;
    public UIButton CloseButton;

    private List<GameObject> items = new List<GameObject>();

    /// <summary>
    /// Indexed by a decoded card rank. Indices 0 to 2 are blank, and 3 to 15 map to "3" through
    /// "10", "J", "Q", "K", "A", "2", so a rank of 11 shows "J".
    /// </summary>
    private readonly string[] rank_text = { string.Empty, string.Empty, string.Empty, "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K", "A", "2" };
    /// <summary>
    /// Sprite names indexed by the suit digit 0 to 3.
    /// </summary>
    private readonly string[] suit_sprite = { "B", "N", "R", "C" };

    // Use this for initialization
    void Start()
    {
        if (CloseButton != null)
        {
            EventDelegate.Add(CloseButton.onClick, CloseSumary);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OpenSumary()
    {
        EndgameSumaryContainer.alpha = 1;
        Model.Helper.DialogHelper.PopupEffect(Background, Vector3.one, false, null, 0.3f);
    }

    /// <summary>
    /// The container's alpha is cleared only inside the effect's callback, but the rows are
    /// destroyed straight away in this call.
    /// </summary>
    public void CloseSumary()
    {
        Model.Helper.DialogHelper.PopupEffect(Background, Vector3.zero, true, () =>
        {
            EndgameSumaryContainer.alpha = 0;
        }, 0.3f);

        // Removing from the front until the list is empty leaves no old rows for the next
        // ShowSumary.
        while (items.Count > 0)
        {
            Destroy(items[0]);
            items.RemoveAt(0);
        }
    }

    public void ShowSumary(PlayerResult[] result)
    {
        // Running total of the heights of rows already placed; it sets each new row's vertical
        // offset.
        int pos = 0;
        if (result != null)
        {
            for (int i = 0; i < result.Length; i++)
            {
                // A plain row, or one with only a note, keeps this 50-unit height.
                int itemHeight = 50;

                // Zero cash counts as a win and gets a "+" sign.
                bool _isWon = result[i].Cash >= 0;

                // Child layout the code relies on: 0 is the name label, 1 the cash label, 2 is
                // moved down when a note or extras appear, 3 the note label, and 4 onward one
                // object per extra card line.
                GameObject temp_item = Instantiate(item) as GameObject;

                // The row's collider is enabled only when there are three or more results.
                temp_item.GetComponent<BoxCollider>().enabled = result.Length >= 3;

                temp_item.transform.parent = SumaryScrollView;
				temp_item.transform.localScale = Vector3.one * 0.7f;
                if (result[i].Note != null && result[i].Note != string.Empty)
                {
                    Debug.LogError("NOTE : " + result[i].Note);
                    Debug.LogError("EXTRA : " + result[i].Extra.Length);
                    temp_item.transform.GetChild(3).GetComponent<UILabel>().text = result[i].Note;
                    temp_item.transform.GetChild(3).gameObject.SetActive(true);
                    itemHeight = 50;

                    temp_item.transform.GetChild(2).localPosition = new Vector3(0, -20, 0);
                }

                if (result[i].Extra != null)
                {
                    // Each extra line adds 30 units of height and pushes child 2 further down. One
                    // line gives 80 and -45, two give 110 and -80, three give 140 and -115. Longer
                    // arrays keep the height set earlier.
                    if (result[i].Extra.Length == 1)
                    {
                        itemHeight = 80;
                        temp_item.transform.GetChild(2).localPosition = new Vector3(0, -45, 0);
                    }
                    else if (result[i].Extra.Length == 2)
                    {
                        itemHeight = 110;
                        temp_item.transform.GetChild(2).localPosition = new Vector3(0, -80, 0);
                    }
                    else if (result[i].Extra.Length == 3)
                    {
                        itemHeight = 140;
                        temp_item.transform.GetChild(2).localPosition = new Vector3(0, -115, 0);
                    }

                    for (int k = 0; k < result[i].Extra.Length; k++)
                    {
                        GameObject extra = temp_item.transform.GetChild(4 + k).gameObject;
                        extra.SetActive(true);
                        int[] extra_card = result[i].Extra[k];
                        Debug.LogError("EXTRA : " + extra_card.Length);
                        // Every card slot in the line is hidden first, so slots beyond this line's
                        // card count stay hidden.
                        for (int m = 0; m < extra.transform.childCount; m++)
                        {
                            extra.transform.GetChild(m).gameObject.SetActive(false);
                        }

                        for (int j = 0; j < extra_card.Length; j++)
                        {
                            int rank = -1;
                            int suit = -1;
                            Debug.LogError("EXTRA PRINT: " + extra_card[j] + " - " + j);
                            // A card value packs rank times ten plus suit. For example, 143 gives
                            // suit 3 ("C") and rank 14 ("A").
                            suit = extra_card[j] % 10;
                            rank = (extra_card[j] - suit) / 10;

                            extra.transform.GetChild(j).gameObject.SetActive(false);
                            Debug.LogError("RANK SUIT : " + rank + " - " + suit);
                            // Only cards with a positive rank and a non-negative suit are shown. A
                            // value of 0, or a negative value (C# remainder keeps the sign),
                            // leaves its slot hidden.
                            if (rank > 0 && suit > -1)
                            {
                                extra.transform.GetChild(j).GetComponent<UILabel>().text = rank_text[rank];
                                extra.transform.GetChild(j).transform.GetChild(0).GetComponent<UISprite>().spriteName = suit_sprite[suit];
                                extra.transform.GetChild(j).gameObject.SetActive(true);
                            }
                        }
                    }
                }

                // Worked example: the first row sits at y 50. If its height is 80, the second row
                // sits at y -30, and if that one is 110, the third sits at y -140.
                temp_item.transform.localPosition = new Vector3(0, (50 - pos), 0);

                temp_item.transform.GetChild(0).GetComponent<UILabel>().text = result[i].Username;
                // The magnitude is formatted on its own, and the sign is added from _isWon.
                string money = Math.Abs(result[i].Cash).ToString();
                temp_item.transform.GetChild(1).GetComponent<UILabel>().text = (_isWon ? "+" : "-") + MoneyHelper.FormatRelativelyWithoutUnit(long.Parse(money));

                // Each row grows from the 0.7 scale set above to full size over 0.3 seconds. Each
                // start is delayed 0.1 seconds per index, so the third row begins at 0.2 seconds.
                TweenScale scale = TweenScale.Begin(temp_item, 0.3f, Vector3.one);
                scale.delay = i * 0.1f;
                items.Add(temp_item);

                pos += itemHeight;
            }
        }

        // Once the rows are added, the scroll view is reset so it shows the list from its starting
        // position.
        if (SumaryScrollView != null)
        {
            UIScrollView panel = SumaryScrollView.GetComponent<UIScrollView>();
            if (panel != null)
            {
                panel.ResetPosition();
            }
        }
    }
}
