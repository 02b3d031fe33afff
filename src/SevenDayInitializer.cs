/*
 * Opens the seven-day event view from a button. Awake wires the click handler and publishes this
 * component as the static Instance. Each click starts a coroutine. On the first click it
 * instantiates the view prefab under this object, waits 0.3 seconds, and then asks the view to
 * open. Later clicks reuse the cached view and open it at once.
 */
using UnityEngine;
using System.Collections;
using GameProtocol;
using Controller;

public class SevenDayInitializer : MonoBehaviour
{
    #region Variables

    [Header("Button bat Su Kien 7 Ngay")]
    public UIButton SevenDayButton;

    [Header("Prefab Su Kien 7 Ngay")]
    public Object SevenDayPrefab;

    public static SevenDayInitializer Instance;

    private View.SevenDayViewScript seven;
    #endregion

    #region Functions

    #region Unity

    void Awake()
    {
        if (SevenDayButton != null)
        {
            EventDelegate.Add(SevenDayButton.onClick, SevenDayButtonClick);
        }
        Instance = this;
    }

    #region Stub
    void Start()
    {

    }

    void Update()
    {

    }
    #endregion

    #endregion

    public void SevenDayButtonClick()
    {
        StartCoroutine(OpenLuckyDay());
    }
  
    private IEnumerator OpenLuckyDay()
    {
        if (seven == null)
        {
            // The prefab is parented with unit scale and zero offset so the view lands centred
            // inside this object. The short wait before the first open lets the new instance
            // finish its Start.
            GameObject go = Instantiate(SevenDayPrefab) as GameObject;
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            seven = go.GetComponent<View.SevenDayViewScript>();
            yield return new WaitForSeconds(0.3f);
        }
        seven.OpenButtonClick();
        yield return 0;
    }

    #endregion
}
