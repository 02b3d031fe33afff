/*
 * Opens the in-app purchase panel from the header or footer buttons or from popups, creating it on
 * first use and reusing it afterward. Creation waits 0.05 seconds, opens the panel, and then
 * copies the out-of-money flag and the close and buy-cash callbacks into it. BuyCashCallBack is
 * kept here so that SetBuyCashCallBack also works before the panel exists.
 */
using UnityEngine;
using System.Collections;
using Model;
using View;
using DG.Tweening;

public class IAPInitializer : MonoBehaviour {
    public GameObject BtnIAPFooter;
    public GameObject BtnIAPHeader;
    public GameObject PanelIAPPrf;

    private PanelIAPScript iapScript;
    private PanelRatioScript ratioScript;
    public static IAPInitializer Instance;
    public TweenCallback BuyCashCallBack;

    void Awake() {
        Instance = this;
        // The footer button is optional, but the header button is always wired and must be
        // assigned.
        if (BtnIAPFooter != null) {
            UIEventListener.Get(BtnIAPFooter.gameObject).onClick += OpenIAP;
        }
        UIEventListener.Get(BtnIAPHeader.gameObject).onClick += OpenIAP;
    }

    public void OpenIAP(GameObject sender) {
        if (iapScript == null) {
            StartCoroutine(Instantiate());
        }
        else {
            iapScript.Open();
        }
    }

    /// <summary>
    /// When the panel already exists, the flag and close callback are overwritten on every call, so
    /// passing no CloseCallBack clears the previous one.
    /// </summary>
    public void OpenIAPFromPopup(bool is_out_of_money, TweenCallback CloseCallBack = null) {
        if (iapScript == null) {
            StartCoroutine(Instantiate(is_out_of_money, CloseCallBack));
        }
        else {
            iapScript.Open();
            iapScript.is_out_of_money = is_out_of_money;
            iapScript.CloseCallBack = CloseCallBack;
        }
    }

    IEnumerator Instantiate(bool is_out_of_money = false, TweenCallback CloseCallBack = null) {
        iapScript = NGUITools.AddChild(this.gameObject, PanelIAPPrf).GetComponent<PanelIAPScript>();
        ratioScript = iapScript.GetComponentInChildren<PanelRatioScript>();
        Debug.LogError("Instantiate");
        yield return new WaitForSeconds(0.05f);
        iapScript.Open();
        iapScript.is_out_of_money = is_out_of_money;
        iapScript.CloseCallBack = CloseCallBack;
        iapScript.BuyCashCallBack = BuyCashCallBack;
    }

    public void SetBuyCashCallBack(TweenCallback callback) {
        BuyCashCallBack = callback;
        if (iapScript != null) {
            iapScript.BuyCashCallBack = callback;
        }
    }
}
