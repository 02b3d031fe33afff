/*
 * Shows and hides a table-id search popup and passes a typed id to the lobby. ViewSearchID makes
 * the panel visible, shows bg_HideSearch and pops Obj_search in. CloseSearchID shrinks it and
 * hides the background and panel when the effect ends. ClickSearch forwards non-empty input to
 * LobbyViewScript.Click_SearchTable and clears the field either way.
 */
using UnityEngine;
using View;
using Model.Helper;
public class SearchIdTable : MonoBehaviour {

    public GameObject Obj_search;
    public GameObject OBJ_SearchId;
    public UISprite bg_HideSearch;
    public UIInput inputTableId;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    // view search
    public void ViewSearchID()
    {
        SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        OBJ_SearchId.GetComponent<UIPanel>().alpha = 1f;
        bg_HideSearch.gameObject.SetActive(true);
        DialogHelper.PopupEffect(Obj_search, Vector3.one, false, null);
        EffectMain_LobbyViewScript.Instance.ShowBackgroundHide(0.5f);
    }

    // CLOSE
    public void CloseSearchID()
    {
        EffectMain_LobbyViewScript.Instance.ShowBackgroundHide(0.5f);
        // Hiding happens in the completion callback so the panel stays visible while the shrink
        // effect plays.
        DialogHelper.PopupEffect(Obj_search, Vector3.zero, true, () =>
            {
                
                bg_HideSearch.gameObject.SetActive(false);
                OBJ_SearchId.GetComponent<UIPanel>().alpha = 0f;
            });
        // Cleared at once, not after the animation.
        inputTableId.value = string.Empty;
    }

    // clcik search id
    public void ClickSearch()
    {
        SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        // Empty input sends nothing, but the field is still cleared below.
        if (inputTableId.value != string.Empty)
        {
            LobbyViewScript.Instance.Click_SearchTable(inputTableId.value);
        }
        inputTableId.value = string.Empty;
    }

}
