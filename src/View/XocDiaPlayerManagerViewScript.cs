/*
 * Manages the table's seat views. It wires seat clicks to sit-down and avatar clicks to profiles,
 * and keeps the master, standing and slot-buyer objects for lookup. It also lets chat scripts look
 * up seats by index or username. At Start it records each seat's world position in path; the
 * rotation animation walks along it and ResetPosition snaps back to it. XocDiaPlayerViewScript
 * below is the view of one seat: avatar, name, money, sit-down icon and UI depth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Controller;
using DG.Tweening;
using Model.Broadcast;
using Model.Helper;
using Model.Object;
using UnityEngine;

namespace View
{
    public class XocDiaPlayerManagerViewScript : ViewScript
    {
        [Header("Nha cai He Thong")]
        public XocDiaPlayerViewScript Master;
        public GameObject MasterHotgirl;

        [Header("Đối tượng sử dụng làm key trong Dictionary")]
        public GameObject StandingUser;
        public XocDiaPlayerViewScript EvenSlotBuyer;
        public XocDiaPlayerViewScript OddSlotBuyer;

        public List<XocDiaPlayerViewScript> ListPlayer = new List<XocDiaPlayerViewScript>();
        public List<GameObject> ListStandingPlayer = new List<GameObject>();
        private BettingViewScript betting_view_ins;
        /// <summary>
        /// Seats from this index on are rotated and reset; ListPlayer[0] never moves.
        /// </summary>
        private int start_player_index = 1;
        /// <summary>
        /// World positions of the seats by ListPlayer index, filled once in Start. It is null
        /// before that: RotatePlayerThread waits for it and ResetPosition returns early.
        /// </summary>
        private Vector3[] path;

        public static XocDiaPlayerManagerViewScript Instance;
        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            betting_view_ins = BettingViewScript.Instance;
            for( int i = 0; i < this.ListPlayer.Count; i++ )
            {
                // A seat's own object opens sit-down and its avatar opens the profile; the master
                // gets only the avatar handler.
                UIEventListener.Get( this.ListPlayer[ i ].gameObject ).onClick += this.SeatClick;
                UIEventListener.Get( this.ListPlayer[ i ].Avatar.gameObject ).onClick += this.AvatarClick;
            }

            UIEventListener.Get( this.Master.Avatar.gameObject ).onClick += this.AvatarClick;
            // Taken from transform.position, that is world space, before any rotation has moved
            // the seats.
            this.path = new Vector3[ this.ListPlayer.Count ];
            for( int i = 0; i < this.ListPlayer.Count; i++ ) {
                this.path[ i ] = this.ListPlayer[ i ].transform.position;
            }

            // Chat resolves a username to a seat index through GetPlayerByUserName; the in-game
            // chat is hooked only if it already exists at this point.
            ChatIntialize.Instance.GetPlayerPositionFunction = this.GetPlayerByUserName;
            if( ChatInGameViewScript.Instance != null ) {
                ChatInGameViewScript.Instance.GetPlayerPositionFunction = this.GetPlayerByUserName;
            }
        }

        void Update()
        {
        }

        public void SetPlayerObjectPosition( BettingSlotViewScript.ScreenType screen_type )
        {
            // On 4:3 screens seats 1 to 5 move 40 units right and seats from 7 move 40 left in
            // local x; seats 0 and 6 stay put. The shift adds to the current position, so each
            // call moves them again.
            if( screen_type == BettingSlotViewScript.ScreenType.FourThird ) {
                for( int i = 1; i < this.ListPlayer.Count; i++ ) {
                    if( i != 6 ) {
                        var trans = this.ListPlayer[ i ].transform;
                        var local_position = trans.localPosition;
                        trans.localPosition = new Vector3( local_position.x + ( i < 6
                                                                                    ? 40
                                                                                    : -40 ), local_position.y,
                                                           local_position.z );
                    }
                }
            }
        }

        public GameObject GetMasterGameObject()
        {
            return this.Master.gameObject;
        }

        public XocDiaPlayerViewScript GetMasterUser()
        {
            return this.Master;
        }

        public GameObject GetStandingUser()
        {
            return this.StandingUser;
        }

        public GameObject GetStandingPlayer(int index)
        {
            // The index is negated, so callers pass zero or negative values: -2 reads
            // ListStandingPlayer[2], and a positive index throws.
            return this.ListStandingPlayer[ -1 * index ];
        }

        public XocDiaPlayerViewScript GetPlayerByClientPosition(int position)
        {
            // Out-of-range positions, negatives included, return null instead of throwing.
            if( this.ListPlayer.Count <= position || position < 0 )
            {
                return null;
            }

            return this.ListPlayer[ position ];
        }

        public XocDiaPlayerViewScript[] GetPlayerArray()
        {
            return this.ListPlayer.ToArray();
        }

        public XocDiaPlayerViewScript GetEvenSlotBuyer()
        {
            return this.EvenSlotBuyer;
        }

        public XocDiaPlayerViewScript GetOddSlotBuyer()
        {
            return this.OddSlotBuyer;
        }

        public int GetPlayerByUserName( string username )
        {
            // A master match returns 0, the same value as ListPlayer[0]. Otherwise the first
            // matching seat wins and -1 means none. RemovePlayer empties username, so an empty
            // string matches a vacant seat.
            if( this.Master.username == username ) {
                return 0;
            }

            for( int i = 0; i < this.ListPlayer.Count; i++ ) {
                if( this.ListPlayer[ i ].username == username ) {
                    return i;
                }
            }

            return -1;
        }

        private void SeatClick( GameObject sender )
        {
            for( int i = 0; i < this.ListPlayer.Count; i++ ) {
                // The betting view receives the seat's ListPlayer index; clicks do nothing while
                // no BettingViewScript instance was found in Start.
                if( sender == this.ListPlayer[ i ].gameObject && this.betting_view_ins != null ) {
                    this.betting_view_ins.EventSitdownClicked( i );

                    return;
                }
            }
        }

        private void AvatarClick( GameObject sender )
        {
            int user_index = -1;
            XocDiaPlayerViewScript user_avatar = null;
            // The loop does not stop at a match, so the last matching seat wins; the master is
            // checked only when no seat matched.
            for( int i = 0; i < this.ListPlayer.Count; i++ ) {
                if( this.ListPlayer[ i ].Avatar.gameObject == sender ) {
                    user_index = i;
                }
            }

            if( user_index >= 0 ) {
                user_avatar = this.ListPlayer[ user_index ];
            } else if( this.Master.Avatar.gameObject == sender ) {
                user_avatar = this.Master;
            }

            if( user_avatar == null ) {
                return;
            }

            ProfileIngameView.Instance.OpenProfileRight( user_avatar.username, user_avatar.DisplayNameLabel.text,
                                                         user_avatar.Avatar, true );
        }


        public void RotatePlayer( int lastes_seat_click )
        {
            this.StartCoroutine( this.RotatePlayerThread( lastes_seat_click ) );
        }

        /// <summary>
        /// Waits until Start has filled path, then moves each seat from start_player_index around
        /// the ring of seat positions. The clicked seat ends up at seat 6's spot. Seat 0 is outside
        /// the ring, so wrapping adds leng - 1.
        /// </summary>
        IEnumerator RotatePlayerThread( int lastes_seat_click )
        {
            // Doi vector load xong:
            while( this.path == null ) {
                yield return null;
            }

            int leng = this.ListPlayer.Count;
            // With 9 seats (ring 1 to 8), clicking seat 3 gives delta 3 and clicking seat 8 gives
            // -2 + 8 = 6. Clicking seat 6 gives 0, and nothing moves.
            int delta = 6 - lastes_seat_click;
            if( delta < 0 ) {
                delta += leng - 1;
            }

            Debug.LogError("VIEW DELTA : " + delta);

            if( delta <= 0 ) {
                yield break;
            }

            for( int i = this.start_player_index; i < leng; i++ )
            {
                this.ListPlayer[ i ].HideInformationInTableWhenRotatePlayer();
                var list_vector_to_rotate = new List<Vector3>();

                int temp = i; string debug_string = string.Empty;
                // Builds delta + 1 waypoints starting at the seat's own position, wrapping from
                // the last index to 1 and skipping 0. With 9 seats, delta 3 and i = 7, the
                // waypoints are 7, 8, 1, 2.
                for( int j = 0; j <= delta; j++ ) {
                    debug_string += " - " + temp;
                    list_vector_to_rotate.Add( this.path[ temp ] );
                    temp = ( temp + 1 ) % leng;
                    if( temp == 0 ) {
                        temp = 1;
                    }
                }

                // Only the transforms move over 2 seconds; ListPlayer keeps its order, so index
                // lookups still return the same seat objects.
                var t = this.ListPlayer[ i ].transform.DOPath( list_vector_to_rotate.ToArray(), 2, PathType.Linear, PathMode.Full3D ).SetEase( Ease.InOutExpo );
            }

            yield return null;
        }

        public void ResetPosition()
        {
            if( this.path == null )
                return;
            // Pauses every DOTween tween, not just the rotation ones. NGUI tweens then move each
            // seat back to its recorded world position in 0.1 s.
            DOTween.PauseAll();
            for( int i = this.start_player_index; i < this.ListPlayer.Count; i++ ) {
                TweenPosition.Begin( this.ListPlayer[ i ].gameObject, 0.1f, this.path[ i ], true );
            }
            
        }

        void OnDestroy()
        {
            Instance = null;
        }
    }

    public class XocDiaPlayerViewScript : ViewScript
    {
        public UITexture Avatar;
        public UISprite InfoBackground;
        public UILabel DisplayNameLabel;
        public UILabel MoneyLabel;
        public UISprite IconSitDown;

        private bool is_facebook_player;
        private string sit_down_sprite_name = "icon_sit_down";
        private string invite_sprite_name = "invite_button_ingame";
        /// <summary>
        /// Avatar texture present at Start; RemovePlayer puts it back when the seat empties.
        /// </summary>
        private UnityEngine.Texture default_texture;
        [HideInInspector]
        public string username = string.Empty;

        void Start()
        {
            if( default_texture == null )
            {
                this.default_texture = this.Avatar.mainTexture;
            }
        }

        void Update()
        {
        }

        public void HideInformationInTableWhenRotatePlayer()
        {
            this.InfoBackground.gameObject.SetActive( false );
        }

        public void UpdateAvatar(string url)
        {
            // The avatar is shown at once while its download runs, and the sit-down icon is
            // hidden.
            Avatar.alpha = 1;
            StartCoroutine(UpdateAvatarHelper.UpdateAvatar(Avatar, url));
            IconSitDown.gameObject.SetActive( false );
        }

        public void UpdateName(string display_name)
        {
            this.InfoBackground.gameObject.SetActive( true );
            DisplayNameLabel.text = display_name;
        }

        public void UpdateUserName(string username)
        {
            this.username = username;
        }

        public void UpdateMoney(string money)
        {
            this.InfoBackground.gameObject.SetActive( true );
            MoneyLabel.text = money;
        }

        public void RemovePlayer()
        {
            // Returns the seat to its empty look: hidden avatar with the default texture, money
            // "0", sit-down icon shown and username cleared.
            Avatar.alpha = 0;
            Avatar.mainTexture = default_texture;
            DisplayNameLabel.text = string.Empty;
            MoneyLabel.text = "0";
            this.InfoBackground.gameObject.SetActive( false );
            IconSitDown.gameObject.SetActive( true );
            this.username = string.Empty;
        }

        /// <summary>
        /// Shifts the UI depth of every descendant of trans recursively, but not of trans itself.
        /// For each child only the first of UITexture, UISprite or UILabel found is changed. If the
        /// new depth would be below 1, continue skips both the change and the recursion, so that
        /// whole subtree keeps its depths: depth 2 with -3 gives -1 and is left alone.
        /// </summary>
        public void ChangeDepth( int depth_to_change, Transform trans = null )
        {
            if( trans == null )
                trans = this.transform;

            for( int i = 0; i < trans.childCount; i++ ) {
                var child_trans = trans.GetChild( i );
                var uitexture = child_trans.GetComponent< UITexture >();
                var uisprite = child_trans.GetComponent< UISprite >();
                var uilabel = child_trans.GetComponent< UILabel >();
                if( uitexture != null ) {
                    if( uitexture.depth + depth_to_change < 1 )
                        continue;
                    uitexture.depth = uitexture.depth + depth_to_change;
                }
                else if( uisprite != null ) {
                    if( uisprite.depth + depth_to_change < 1 )
                        continue;
                    uisprite.depth = uisprite.depth + depth_to_change;
                }
                else if( uilabel != null ) {
                    if( uilabel.depth + depth_to_change < 1 )
                        continue;
                    uilabel.depth = uilabel.depth + depth_to_change;
                }
                this.ChangeDepth( depth_to_change, child_trans );
            }
        }

        public void ShowInviteIcon( bool is_show )
        {
            // true selects the sit-down sprite and false the invite sprite.
            this.IconSitDown.spriteName = is_show
                                              ? this.sit_down_sprite_name
                                              : this.invite_sprite_name;
        }
    }
}
