/*
 * Opens the create-table panel from either of two lobby buttons. The panel prefab is instantiated
 * under this object on the first click, and the same instance is reopened on later clicks.
 */
using UnityEngine;
using Controller;
using Model;
using Model.Listener;
using Model.Helper;
using View;

public class CreateIntialize : MonoBehaviour
{
    public UIButton btn_CreateTable_lobbyFew;
    public UIButton btn_CreateTable_LobbyMuch;
    public GameObject obj_CreateTable;
    public GameObject createTable;
    /// <summary>
    /// Both buttons are wired to the same handler, so each opens the same panel.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(btn_CreateTable_lobbyFew.gameObject).onClick += CreateTable;
        UIEventListener.Get(btn_CreateTable_LobbyMuch.gameObject).onClick += CreateTable;
    }
    void Update()
    {
    }

    /// <summary>
    /// Plays the click sound. The first call instantiates obj_CreateTable, parents it to this
    /// object, resets its local position and scale, and anchors its "Texture" sprite to this object
    /// before opening it; later calls only call Open on the stored instance.
    /// </summary>
    public void CreateTable(GameObject sender)
    {
        SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        if (createTable != null)
        {
            createTable.GetComponent<CreateNewTableViewScript>().Open();
        }
        else
        {
            createTable = (GameObject)Instantiate(this.obj_CreateTable, Vector3.zero, Quaternion.identity);
            createTable.transform.parent = this.transform;
            createTable.transform.localPosition = Vector3.zero;
            createTable.transform.localScale = Vector3.one;
            createTable.transform.FindChild("Texture").GetComponent<UISprite>().SetAnchor(transform.gameObject, 0, 0, 0, 0);
            createTable.GetComponent<CreateNewTableViewScript>().Open();
        }
    }
}
