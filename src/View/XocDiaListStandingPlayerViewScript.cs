/*
 * Shows a scrollable list of standing players for one side of the table. The open button fades the
 * list in and asks the controller for the players. The controller's update reaches
 * ShowListStandingPlayer, which runs a coroutine that fills pooled row objects and makes more from
 * the prefab when needed. Closing fades the rows out and shows the loading indicator again.
 * Updates that arrive while the list is closed are dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Controller;
using GameProtocol.XOD;
using Model.Helper;
using Model.Object;
using UnityEngine;

namespace View
{
    public class XocDiaListStandingPlayerViewScript : ViewScript
    {
        public enum Side
        {
            Left = 0,
            Right = 1
        }

        public Side MenuSide;
        public UnityEngine.Object StandingPlayerPrefab;
        public GameObject ListStandingPlayerScrollView;
        public UIWidget ListContainer;
        public GameObject OpenViewerButton, CloseButton, Loading;
        [Header("Vị trí bắt đầu của item đầu tiên")]
        private Vector3 StartPosition;
        /// <summary>
        /// Rows reused between openings; element 0 must exist beforehand because its local position
        /// anchors every row.
        /// </summary>
        public List<GameObject> PlayerObjectPool = new List<GameObject>();
        /// <summary>
        /// Set by ShowViewerClick and cleared by CloseClick; ShowListStandingPlayer ignores updates
        /// while it is false.
        /// </summary>
        private bool is_open;

        private BettingViewScript betting_ins;
        
        void Awake()
        {
            Controller = new XocDiaListStandingPlayerController();
            Controller.StartController(this);
            RegisterUpdater(ShowListStandingPlayer);
        }

        void Start()
        {
            betting_ins = BettingViewScript.Instance;

            //Biến cố
            UIEventListener.Get(OpenViewerButton).onClick += ShowViewerClick;
            UIEventListener.Get(CloseButton).onClick += CloseClick;
        }

        void ShowListStandingPlayer(Dictionary<string, object> param)
        {
            if(!is_open) return;
            OnIEnumeratorEnd onend = new OnIEnumeratorEnd();
            var w = new IEnumeratorS(ShowListStandingPlayerThread(param, onend), onend);
            RunViewScript(w, false);
        }

        IEnumerator ShowListStandingPlayerThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            // Row 0 is later placed exactly at this anchor, so the anchor stays the same across
            // refreshes; an empty pool throws here.
            StartPosition = PlayerObjectPool[ 0 ].transform.localPosition;
            Loading.SetActive(false);
            List<UITexture> list_texture = new List<UITexture>();
            // param must hold a SBI30_XOD_Response.Player array under "players".
            SBI30_XOD_Response.Player[] players = (SBI30_XOD_Response.Player[]) param[ "players" ];
            var temp_list = new List<GameObject>();

            for( int i = 0; i < players.Length; i++ )
            {
                GameObject temp_go = null;
                bool is_create_new = false;
                // Existing rows are reused and made visible again. Past the pool size, new rows
                // are instantiated and join the pool only after the loop. Pool rows beyond
                // players.Length are left untouched.
                if( i < PlayerObjectPool.Count )
                {
                    temp_go = PlayerObjectPool[ i ];
                    temp_go.GetComponent<UIWidget>().alpha = 1;
                }
                else
                {
                    temp_go = Instantiate( StandingPlayerPrefab ) as GameObject;
                    is_create_new = true;
                    temp_list.Add( temp_go );
                }

                Transform go = temp_go.transform;

                UITexture texture = go.GetChild( 0 ).GetComponentInChildren< UITexture >();
                var labels = go.GetComponentsInChildren< UILabel >();

                if( texture != null ) {
                    list_texture.Add( texture );
                }

                // The first two labels under the row get the name and the formatted cash; rows
                // with fewer labels keep their old text.
                if( labels != null &&
                    labels.Length >= 2 ) {
                    labels[ 0 ].text = players[ i ].DispName;
                    labels[ 1 ].text = MoneyHelper.FormatRelativelyWithoutUnitForCenter( players[ i ].Cash );
                }

                if( is_create_new ) {
                    go.parent = ListStandingPlayerScrollView.transform;
                }

                go.localScale    = Vector3.one;
                // Rows stack 110 units apart going down: with an anchor y of 200, row 2 lands at
                // 200 - 2*110 = -20.
                go.localPosition = new Vector3( StartPosition.x, StartPosition.y - i * 110, StartPosition.z );
            }

            PlayerObjectPool.AddRange( temp_list );

            // Waits one frame after laying out the rows before starting the avatar downloads.
            yield return null;

            for( int i = 0; i < list_texture.Count; i++ )
            {
                // Texture i loads from linkPrefix plus players[i].UserName, and it is made visible
                // at once rather than after the download finishes.
                StartCoroutine(
                    UpdateAvatarHelper.UpdateAvatar( list_texture[ i ],
                                                     UpdateAvatarHelper.linkPrefix + players[ i ].UserName ) );
                list_texture[ i ].alpha = 1;
            }

            // Signals completion to the IEnumeratorS wrapper given to RunViewScript.
            onend.OnEnd( this );
        }

        void ShowViewerClick(GameObject sender)
        {
            BettingController.DEFAULT_STANDING_PLAYERS standing_id;
            // The left menu asks for view_slot_1 and the right menu for view_slot_2.
            if( MenuSide == Side.Left ) {
                standing_id = BettingController.DEFAULT_STANDING_PLAYERS.view_slot_1;
            }
            else {
                standing_id = BettingController.DEFAULT_STANDING_PLAYERS.view_slot_2;
            }

            TweenAlpha.Begin( ListContainer.gameObject, 0.3f, 1 );

            var p = new Dictionary<string, object>();
            p.Add( "id", standing_id );

            this.Controller.OnHandleEvent( "SBI30_XODGetListStandingPlayer", p );
            is_open = true;
        }

        void CloseClick(GameObject sender)
        {
            // Rows are hidden by alpha instead of destroyed so the next opening can reuse them;
            // Loading stays on until the next list coroutine turns it off.
            TweenAlpha.Begin( ListContainer.gameObject, 0.3f, 0 );
            for( int i = 0; i < PlayerObjectPool.Count; i++ ) {
                PlayerObjectPool[ i ].GetComponent<UIWidget>().alpha = 0;
            }
            is_open = false;
            Loading.SetActive( true );
        }
    }
}
