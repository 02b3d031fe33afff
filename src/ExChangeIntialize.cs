/*
 * Drives an exchange menu: clicking btn_ExChange fades in objMenuExChange, enables the bg_hide
 * blocker and pops Obj_Slider open, and clicking bg_hide reverses this. Each of the two menu
 * buttons closes the slider and then shows a view, either the exchange view or the history view.
 * The view is created from its prefab under this transform on first use and the kept instance is
 * reused afterwards. The detectClick flag links the handlers so that a menu button acts only while
 * the slider is open.
 */
using UnityEngine;
using Model.Helper;
using Model.Object;
using DG.Tweening;
using View;
public class ExChangeIntialize : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance, so other scripts can reach this menu statically.
    /// </summary>
    public static ExChangeIntialize Instance;
    #region DECLARE
    public UISprite btn_ExChange;

    public UIButton btnExChange;
    public UIButton btnHistory;

    public GameObject Obj_Slider;
    public GameObject bg_hide;

    public GameObject ObjExChange;
    public GameObject objMenuExChange;
    [HideInInspector]
    public GameObject ExChange;


    public GameObject ObjExChangeHistory;
    public GameObject ExChangeHistory;

    /// <summary>
    /// False after the slider opens and true after it closes; the menu handlers act only while it
    /// is false and set it to true through ClickCloseSlider, so a second click during the closing
    /// animation does nothing.
    /// </summary>
    bool detectClick = false;
    #endregion

    #region INIT
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        // Every referenced widget must be assigned in the Inspector; a null one throws here and
        // stops the remaining subscriptions.
        UIEventListener.Get(bg_hide.gameObject).onClick += new UIEventListener.VoidDelegate(ClickCloseSlider);
        UIEventListener.Get(btn_ExChange.gameObject).onClick += new UIEventListener.VoidDelegate(ClickShowSlider);
        UIEventListener.Get(btnExChange.gameObject).onClick += new UIEventListener.VoidDelegate(ClickOpenExChange);
        UIEventListener.Get(btnHistory.gameObject).onClick += new UIEventListener.VoidDelegate(ClickOpenExChangeHistory);

    }

    void Update()
    {

    }
    #endregion

    #region EVENT
    public void ClickShowSlider(GameObject sender)
    {
       objMenuExChange.GetComponent<UIPanel>().alpha = 1f;
        SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        EffectInitialize.Instance.CallShowBgHideSpam();
        detectClick = false;
        bg_hide.SetActive(true);
        DialogHelper.PopupEffect(Obj_Slider, Vector3.one, false);
    }
    public void ClickCloseSlider(GameObject sender)
    {
        objMenuExChange.GetComponent<UIPanel>().alpha = 0f;
        SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        EffectInitialize.Instance.CallShowBgHideSpam();
        detectClick = true;
        // bg_hide stays active until the shrink to Vector3.zero completes, and the callback then
        // disables it.
        DialogHelper.PopupEffect(Obj_Slider, Vector3.zero, true, delegate
        {
            bg_hide.SetActive(false);
        });
    }

    public void ClickOpenExChange(GameObject sender)
    {
        if (!detectClick)
        {
            ClickCloseSlider(null);
            if (ExChange != null)
            {
                ExChange.GetComponent<ExChangeViewScript>().OpenExChange();
            }
            else
            {
                // First use only: the view is created, parented to this transform with zero local
                // position and unit scale, and its Texture child is anchored to this object.
                ExChange = (GameObject)Object.Instantiate(ObjExChange, Vector3.zero, Quaternion.identity);
                ExChange.transform.parent = this.transform;
                ExChange.transform.localPosition = Vector3.zero;
                ExChange.transform.localScale = Vector3.one;
                ExChange.transform.FindChild("Texture").GetComponent<UISprite>().SetAnchor(this.transform.gameObject, 0, 0, 0, 0);
                // The near-zero tween places Texture at local Y -640, and OpenExChange runs on its
                // completion, so the view starts from that position.
                ExChange.transform.FindChild("Texture").transform.DOLocalMoveY(-640f, 0.001f, false).OnComplete(delegate
                {
                    ExChange.GetComponent<ExChangeViewScript>().OpenExChange();

                });
            }
        }
    }

    public void ClickOpenExChangeHistory(GameObject sender)
    {
        if (!detectClick)
        {
            ClickCloseSlider(null);
            // Same lazy creation as the exchange view, except that StartScene is called at once
            // with no position tween.
            if (ExChangeHistory != null)
            {
                ExChangeHistory.GetComponent<LSDoiThuongView>().StartScene();
            }
            else
            {
                ExChangeHistory = (GameObject)Object.Instantiate(ObjExChangeHistory, Vector3.zero, Quaternion.identity);
                ExChangeHistory.transform.parent = this.transform;
                ExChangeHistory.transform.localPosition = Vector3.zero;
                ExChangeHistory.transform.localScale = Vector3.one;
                ExChangeHistory.GetComponent<LSDoiThuongView>().StartScene();
            }
        }
    }

    #endregion
}
