/*
 * Reward popup. OpenPopup makes the dimming sprite visible, pops Background in over 0.3 seconds
 * and fills the content, amount and localized close labels. ClosePopup shrinks the background and
 * passes the caller's DOTween callback to the effect. The exit button shrinks it and then hides
 * the dimming sprite.
 */
using DG.Tweening;
using UnityEngine;

public class SevenDayPopup : MonoBehaviour
{
    public UILabel ContentLabel;

    public UILabel CoinAmountLabel;

    public UILabel CloseLabel;

    public GameObject Background;

    public UISprite BgHide;

    public UIButton ExitButton;

    private void Awake()
    {
        EventDelegate.Add(ExitButton.onClick, ExitButtonClick);
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    public void OpenPopup(string content, string money)
    {
        BgHide.alpha = 1;
        Model.Helper.DialogHelper.PopupEffect(Background, Vector3.one, false, null, 0.3f);
        ContentLabel.text = content;
        CoinAmountLabel.text = money;
        CloseLabel.text = Model.Helper.LangHelper.GetText("close");
    }

    /// <summary>
    /// Unlike ExitButtonClick, this leaves BgHide's alpha unchanged and hands the effect the
    /// caller's callback instead.
    /// </summary>
    public void ClosePopup(TweenCallback callback)
    {
        Model.Helper.DialogHelper.PopupEffect(Background, Vector3.zero, true, callback, 0.3f);
    }

    private void ExitButtonClick()
    {
        Model.Helper.DialogHelper.PopupEffect(Background, Vector3.zero, true, () => { 
            BgHide.alpha = 0; 
        }, 0.3f);
    }
}
