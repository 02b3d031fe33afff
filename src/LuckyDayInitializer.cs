/*
 * Wires a button that opens the lucky day view, which is built from a prefab on the first click
 * and reused after that.
 */
using System;
using UnityEngine;
using View;

public class LuckyDayInitializer : MonoBehaviour
{
    public static LuckyDayInitializer Instance;

    public UIButton LuckyDayButton;

    public UnityEngine.Object LuckyDayPrefab;
    void Awake()
    {
        Instance = this;
        // Without an assigned button no click handler is attached, and only an error is logged.
        if (LuckyDayButton != null)
        {
            EventDelegate.Add(LuckyDayButton.onClick, LuckyDayButtonClick);
        }
        else
        {
            Debug.LogError("KHONG CO BUTTON LUCKY");
        }
    }
    void Start()
    {
    }

    void Update()
    {
    }

    LuckyDayViewScript lucky;

    public void LuckyDayButtonClick()
    {
        // The view is created once, parented under this object at unit scale, and given this
        // object as its container; every click then calls OpenLuckyDay.
        if (lucky == null)
        {
            var script = Instantiate(LuckyDayPrefab) as GameObject;
            script.transform.parent = this.transform;
            script.transform.localScale = Vector3.one;
            lucky = script.GetComponent<LuckyDayViewScript>();
            lucky.LuckyDayContainer = this.gameObject;
        }
        lucky.OpenLuckyDay();
    }
}
