/*
 * Lobby scene view. On Start it creates its controller and hands itself over as the view.
 * JoinTable stores the chosen table id, join type -1, an empty password and table mode 0 in
 * DataDispatchHelper, then loads the XocDia scene.
 */
using Controller;
using Model.Helper;
using System.Collections;
using Model.Object;
using UnityEngine;

namespace View
{
    public class LobbyScript : SceneScript
    {
        private IEnumerator ienu;
        private IEnumeratorS ienus;

        private void Awake()
        {
            
        }

        // Use this for initialization
        void Start()
        {
            Controller = new LobbyController();
            Controller.StartController(this);
        }

        public void JoinTable(string TableID)
        {
            Debug.LogError("TableID: " + TableID);
            DataDispatchHelper.SetData("TableId", TableID);
            DataDispatchHelper.SetData("jtype", -1);
            DataDispatchHelper.SetData("Password", string.Empty);
            DataDispatchHelper.SetData(DataDispatchHelper.TABLE_MODE, 0);
            LoadLevel("XocDia");
        }
    }
}
