/*
 * Wraps a UIToggle on a list row: each toggle change is copied into isSelected and forwarded
 * through OnToggle, while ToggleManual sets the state with the callback detached.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using View;

public class FriendItemScript : MonoBehaviour {
    [HideInInspector]
    public bool isSelected = false;
    [HideInInspector]
    public string userID;

    public UILabel Name;
    public UILabel Bonus;
    public UISprite SilverCoin;

    private UIToggle toggle;
    private UIWidget widget;

    public System.Action<bool> OnToggle;

    void Awake() {
        widget = GetComponent<UIWidget>();
        toggle = GetComponent<UIToggle>();
    }

    void Start() {
        EventDelegate.Set(toggle.onChange, onToggle);
    }

    void onToggle() {
        isSelected = toggle.value;
        if (OnToggle != null) {
            OnToggle(isSelected);
        }
    }

    public void Toggle() {
        toggle.value = !isSelected;
    }

    public void Toggle(bool isOn) {
        toggle.value = isOn;
    }

    /// <summary>
    /// Detaching OnToggle stops the forward if setting the value raises onChange right away; the
    /// handler still updates isSelected.
    /// </summary>
    public void ToggleManual(bool isOn) {
        System.Action<bool> ClbBackup = OnToggle;
        OnToggle = null;

        isSelected = isOn;
        toggle.value = isOn;

        OnToggle = ClbBackup;
    }

    public float GetHeight() {
        return widget.height;
    }

    public void EnableToggle() {
        toggle.enabled = true;
    }

    public void DisableToggle() {
        StartCoroutine(DisableToggleIE());
    }

    /// <summary>
    /// Waits one frame before disabling the toggle component, whereas EnableToggle acts
    /// immediately.
    /// </summary>
    IEnumerator DisableToggleIE() {
        yield return null;
        toggle.enabled = false;
    }

}
