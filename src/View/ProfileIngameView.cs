/*
 * Shows an in-game profile panel for a player, with win, loss and money figures, gift icons, an
 * add-friend button, and power-ups when the profile is the local user's. The panel slides in from
 * the left or right with DOTween. The left layout is built by negating the label x positions
 * cached in Start. Controller results arrive through the four updaters registered in Awake. Each
 * updater wraps a coroutine in an IEnumeratorS, which the coroutine finishes by calling end.OnEnd.
 * Opening is ignored until CallEffect has parked the hidden panel off-screen. CheckPos remembers
 * the side that was opened so that CloseProfile slides the panel back out the same way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Model.Helper;
using Model.Object;

namespace View{	
	public class ProfileIngameView : ViewScript {

		/// <summary>
		/// Set in Awake, so the most recently awakened instance replaces any earlier one.
		/// </summary>
		public static ProfileIngameView Instance;
		public delegate string GetStringDelegate();

		public GameObject      ContainerProfile;
		public GameObject      BackGroundLeft;
		public GameObject      BackGroundRight;
		public GameObject      Content;
		public GameObject	   button_AddFriend;
		public GameObject      AnchorAva;
		public GameObject 	   objPoke;
		public GameObject 	   ObjPowerUp;
		public UITexture       Avatar;
		public UILabel         lbl_TLwin;
		public UILabel         lbl_TLlose;
		public UILabel         lbl_MoneyWin;
		public UILabel         lbl_Level;
		public UILabel         lbl_UserName;
		public UILabel         lbl_Thang;
		public UILabel         lbl_Thua;
		public UILabel         lbl_ThangLon;
		public UILabel		   lbl_Silver;
		public UILabel		   lbl_Gold;
		public UISprite        line;
		public UISprite        line1;
		public UISprite        IconLevel;
		public UISprite        lineMoney;
		
		/// <summary>
		/// OldPos is the resting x of the right background. NewPos is an off-screen x of width +
		/// OldPos + 100: with width 400 and OldPos 200 it is 700, and the left side uses -700.
		/// </summary>
		private float OldPos;
		private float NewPos;
		/// <summary>
		/// These cache the x positions that the labels, lines and anchors have in the scene. The
		/// right layout restores them as they are, and the left layout uses their negatives.
		/// </summary>
		private float PosTLwin;
		private float posTLlose;
		private float posMoneyWin;
		private float posLevel;
		private float posUname;
		private float posMuser;
		private float posThag  ;
		private float posThua  ;
		private float posThangLon;
		private float posLine;
		private float posAnchor;
		private float posIcon;
		
		/// <summary>
		/// True after OpenProfileRight and false after OpenProfileLeft, so that CloseProfile slides
		/// to +NewPos or -NewPos accordingly.
		/// </summary>
		private bool CheckPos;
		/// <summary>
		/// Stays false for about 1.1 seconds after Start, until CallEffect finishes. Both Open
		/// methods do nothing while it is false.
		/// </summary>
		private bool OkClickProfile;
	    public GiftViewScript GiftView;
		public List<UIButton> btnICon = new List<UIButton>();
		/// <summary>
		/// Index of the last gift icon clicked. If no icon name matches the sender, it keeps its
		/// earlier value.
		/// </summary>
		private int j;

		private GetStringDelegate GetUserName;
		private GetStringDelegate GetDisplayName;
		
		/// <summary>
		/// User name of the profile on screen, used as the target for gifts and friend requests.
		/// </summary>
		private string UnameProfile;
		/// <summary>
		/// Requester's name from the latest PushFRI1, answered by Click_OkAddFriend and
		/// Click_CancelAddFriend. A newer request overwrites it before the first one is answered.
		/// </summary>
		private string UserAddFriend;
		private string FullUserName;
		
		private IEnumerator ienu;
		private IEnumeratorS ienus1;

		public PowerUpViewScript PowerUp;
		
		/// <summary>
		/// Creates the controller before registering the updaters, which are the handlers through
		/// which controller results for cash, profile data and friend requests reach this view.
		/// </summary>
		void Awake(){
			Instance = this;
			this.Controller = new Controller.ProfileController();
			Controller.StartController(this);
			
			RegisterUpdater (new UIUpdateEvent (ShowACC0));
			RegisterUpdater (new UIUpdateEvent (ShowProfile));
			
			RegisterUpdater (new UIUpdateEvent (ReceiveFRI1));
			RegisterUpdater (new UIUpdateEvent (PushFRI1));
		}
		
		/// <summary>
		/// Caches every original x position synchronously, before CallEffect's first wait, so the
		/// values are captured before LeftStart moves any label to a mirrored x.
		/// </summary>
		void Start() {
			base.Start ();
			OkClickProfile = false;
			
			PosTLwin   = lbl_TLwin.transform.localPosition.x;
			posTLlose  = lbl_TLlose.transform.localPosition.x;
			posMoneyWin= lbl_MoneyWin.transform.localPosition.x;
			posLevel   = lbl_Level.transform.localPosition.x;
			posUname   = lbl_UserName.transform.localPosition.x;
			posMuser   = lineMoney.transform.localPosition.x;
			posThag    = lbl_Thang.transform.localPosition.x;
			posThua    = lbl_Thua.transform.localPosition.x;
			posThangLon= lbl_ThangLon.transform.localPosition.x;
			posLine    = line.transform.localPosition.x;
			posAnchor  = AnchorAva.transform.localPosition.x;
			posIcon    = IconLevel.transform.localPosition.x;
			
			UIEventListener.Get(button_AddFriend).onClick += Click_AddFriend_FRI1;
			// Every gift icon shares one handler, which tells the gifts apart by the clicked
			// object's name.
			for (int i = 0; i < btnICon.Count; i++)
			{
				UIEventListener.Get(btnICon[i].gameObject).onClick += ClickItemPoke;
			}
			StartCoroutine(CallEffect());
		}
		
		
		/// <summary>
		/// Waits 0.5 s, computes OldPos and NewPos, and lays the panel out invisibly on the left.
		/// After another 0.5 s, by which time LeftStart's 0.3 s Content tween has finished, it
		/// jumps the panel to +NewPos. It enables clicks 0.1 s later.
		/// </summary>
		IEnumerator CallEffect(){
			yield return new WaitForSeconds(0.5f);
			OldPos = BackGroundRight.transform.localPosition.x;
			NewPos = BackGroundRight.GetComponent<UISprite>().width + OldPos  + 100;
			StartCoroutine(LeftStart()); 
			yield return new WaitForSeconds(0.5f);
			EffectProfile(NewPos, 0);
			yield return new WaitForSeconds(0.1f);
			OkClickProfile = true;
		}
		
		// Update is called once per frame
		void Update () {
			base.Update ();
		}
		
		/// <summary>
		/// Fills in the name and avatar and picks the controls. For another user it shows the poke
		/// row only when isStanUp is false and shows the add-friend button; for the local user it
		/// shows power-ups. It then asks the controller for "ShowProfile", whose result comes back
		/// through the ShowProfile updater, and slides the panel in from the left.
		/// </summary>
		public void OpenProfileLeft(string _Uname, string _DisplayName,UITexture Ava, bool isStanUp = true){
			if (OkClickProfile)
			{
				SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
			
				UnameProfile = _Uname;
				this.lbl_UserName.text = _DisplayName;
				string _AvatarP = string.Empty;
				string _UserName = string.Empty;
				_AvatarP = _Uname;
				_UserName = _DisplayName;
				// The texture is shared with the caller's UITexture rather than loaded again here.
				this.Avatar.mainTexture = Ava.mainTexture;
                
				if (!Model.Helper.ClientHelper.UserInfo.UNAME.Equals(_AvatarP))
				{
					objPoke.SetActive(!isStanUp);
					ObjPowerUp.SetActive(false);
					button_AddFriend.gameObject.SetActive(true);
				}
				else
				{
					objPoke.SetActive(false);
					ObjPowerUp.SetActive(true);
					button_AddFriend.gameObject.SetActive(false);
					// Power-ups are requested only while tableMagic has no children, so later
					// opens reuse rows that are already there.
					if (PowerUp.tableMagic.transform.childCount < 1)
					{
						PowerUp.SendGME1();
					}
				}
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("UserName", _AvatarP);
				Controller.OnHandleEvent("ShowProfile", param);
			
				CheckPos = false;
				StartCoroutine(ShowProfieLeft());
			}
		}
		
		/// <summary>
		/// Same steps as OpenProfileLeft, except that it sets CheckPos to true and slides in from
		/// the right.
		/// </summary>
		public void OpenProfileRight(string _Uname, string _DisplayName,UITexture Ava, bool isStanUp = true){
			if (OkClickProfile)
			{
                SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

                UnameProfile = _Uname;
                this.lbl_UserName.text = _DisplayName;
                string _AvatarP = string.Empty;
                string _UserName = string.Empty;
                _AvatarP = _Uname;
                _UserName = _DisplayName;
                this.Avatar.mainTexture = Ava.mainTexture;
                
                if (!Model.Helper.ClientHelper.UserInfo.UNAME.Equals(_AvatarP))
				{
					objPoke.SetActive(!isStanUp);
					ObjPowerUp.SetActive(false);
					button_AddFriend.gameObject.SetActive(true);
				}
				else
				{
					objPoke.SetActive(false);
					ObjPowerUp.SetActive(true);
					button_AddFriend.gameObject.SetActive(false);
					if (PowerUp.tableMagic.transform.childCount < 1)
					{
						PowerUp.SendGME1();
					}
				}
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("UserName", _AvatarP);
				Controller.OnHandleEvent("ShowProfile", param);
			
				CheckPos = true;
				StartCoroutine(ShowProfieRight());
			}
		}
		
		
		/// <summary>
		/// Slides the backgrounds and Content off-screen over 0.3 s toward the side they came from,
		/// then hides the panel once that slide ends.
		/// </summary>
		public void CloseProfile(){
			SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
			if (CheckPos)
			{
				EffectProfile(NewPos, 0.3f);
			}
			else
			{
				EffectProfile(-NewPos, 0.3f);
			}
			StartCoroutine(CloseAlpa());
		}
		
		/// <summary>
		/// Waits for the 0.3 s slide to end, makes the container transparent, and resets the gift
		/// scroll view. It shrinks every icon to zero scale so that effShowIcon can pop them in
		/// again on the next open.
		/// </summary>
		IEnumerator CloseAlpa()
		{
			yield return new WaitForSeconds (0.3f);

            if (!isdestroyed)
            {
                ContainerProfile.GetComponent<UIWidget>().alpha = 0;
                objPoke.transform.FindChild("Scroll View").GetComponent<UIScrollView>().ResetPosition();
                yield return new WaitForSeconds(0.001f);
                for (int i = 0; i < btnICon.Count; i++)
                {
                    DialogHelper.PopupEffect(btnICon[i].gameObject, Vector3.zero, false);
                }
            }
		}
		
		
		
		
		
		
		/// <summary>
		/// Moves both backgrounds and Content to the same local x. A time of 0 makes the move
		/// immediate. The false argument turns off DOTween's snapping to whole values.
		/// </summary>
		void EffectProfile(float pos, float time)
		{
			BackGroundLeft.transform.DOLocalMoveX(pos,time, false);
			BackGroundRight.transform.DOLocalMoveX(pos,time, false);
			Content.transform.DOLocalMoveX(pos,time, false);
		}
		
		
		
		/// <summary>
		/// Startup version of the left layout, which keeps alpha at 0 throughout. It jumps the
		/// panel to -NewPos and mirrors the labels. It places the backgrounds at -OldPos while
		/// Content tweens there, and shrinks the icons. The 0.01 s waits separate the jumps into
		/// distinct steps.
		/// </summary>
		IEnumerator LeftStart()
		{

            if (!isdestroyed)
            {
                ContainerProfile.GetComponent<UIWidget>().alpha = 0;
                BackGroundLeft.gameObject.SetActive(false);
                BackGroundRight.gameObject.SetActive(false);
                EffectProfile(-NewPos, 0);
                yield return new WaitForSeconds(0.01f);
				AnchorAva.transform.DOLocalMoveX(-posIcon, 0, false);
				// On the left the two label columns swap as well as mirror: the TL/MoneyWin labels
				// take -posThag, and Thang/Thua/ThangLon take -PosTLwin.
				lbl_TLwin.transform.DOLocalMoveX(-posThag, 0, false);
				lbl_TLlose.transform.DOLocalMoveX(-posThag, 0, false);
				lbl_MoneyWin.transform.DOLocalMoveX(-posThag, 0, false);
				lbl_Level.transform.DOLocalMoveX(-posLevel, 0, false);
				lbl_UserName.transform.DOLocalMoveX(-posUname, 0, false);
				lineMoney.transform.DOLocalMoveX(-posMuser, 0, false);
				lbl_Thang.transform.DOLocalMoveX(-PosTLwin, 0, false);
				lbl_Thua.transform.DOLocalMoveX(-PosTLwin, 0,false);
				lbl_ThangLon.transform.DOLocalMoveX(-PosTLwin, 0, false);
				line.transform.DOLocalMoveX(-posLine, 0, false);
				line1.transform.DOLocalMoveX(-posLine, 0, false);
				IconLevel.transform.DOLocalMoveX(-posIcon, 0, false);
				objPoke.transform.DOLocalMoveX(-posIcon, 0, false);
				ObjPowerUp.transform.DOLocalMoveX(-posIcon, 0, false);
                yield return new WaitForSeconds(0.01f);
                BackGroundLeft.gameObject.SetActive(true);
				BackGroundLeft.transform.DOLocalMoveX(-OldPos, 0);
				BackGroundRight.transform.DOLocalMoveX(-OldPos, 0);
				Content.transform.DOLocalMoveX(-OldPos,0.3f, false);
				for (int i = 0; i < btnICon.Count; i++)
				{
					DialogHelper.PopupEffect(btnICon[i].gameObject, Vector3.zero, false);
				}
				BackGroundRight.gameObject.SetActive(false);
				yield return null;
            }
		}
		
		/// <summary>
		/// Opens on the left. It first jumps everything to -NewPos and applies the mirrored layout,
		/// then shows the container and the left background and slides them to -OldPos over 0.3 s.
		/// The right background is turned off so that only the left frame shows.
		/// </summary>
		IEnumerator ShowProfieLeft()
		{

            if (!isdestroyed)
            {
                BackGroundLeft.gameObject.SetActive(false);
                BackGroundRight.gameObject.SetActive(false);
                EffectProfile(-NewPos, 0);
                yield return new WaitForSeconds(0.01f);
				AnchorAva.transform.DOLocalMoveX(-posIcon, 0f);
				lbl_TLwin.transform.DOLocalMoveX(-posThag, 0);
				lbl_TLlose.transform.DOLocalMoveX(-posThag, 0);
				lbl_MoneyWin.transform.DOLocalMoveX(-posThag, 0);
				lbl_Level.transform.DOLocalMoveX(-posLevel, 0);
				lbl_UserName.transform.DOLocalMoveX(-posUname, 0);
				lineMoney.transform.DOLocalMoveX(-posMuser, 0);
				lbl_Thang.transform.DOLocalMoveX(-PosTLwin, 0);
				lbl_Thua.transform.DOLocalMoveX(-PosTLwin, 0);
				lbl_ThangLon.transform.DOLocalMoveX(-PosTLwin, 0);
				line.transform.DOLocalMoveX(-posLine, 0);
				line1.transform.DOLocalMoveX(-posLine, 0);
				IconLevel.transform.DOLocalMoveX(-posIcon, 0);
				objPoke.transform.DOLocalMoveX(-posIcon, 0);
				ObjPowerUp.transform.DOLocalMoveX(-posIcon, 0);
                yield return new WaitForSeconds(0.01f);
                // Alpha is raised only after the mirrored layout is in place, so the previous
                // side's layout never flashes into view.
                ContainerProfile.GetComponent<UIWidget>().alpha = 1;
                BackGroundLeft.gameObject.SetActive(true);
                // The icons pop in only after the background slide completes, and effShowIcon
                // re-enables their colliders.
                BackGroundLeft.transform.DOLocalMoveX(-OldPos, 0.3f).OnComplete(() => {
                    StartCoroutine(effShowIcon());
                });

				BackGroundRight.transform.DOLocalMoveX(-OldPos, 0.3f);
				Content.transform.DOLocalMoveX(-OldPos,0.3f);
				BackGroundRight.gameObject.SetActive(false);
				yield return new WaitForSeconds(0.25f);
            }
		}		
		
		/// <summary>
		/// Mirror of ShowProfieLeft. It restores the cached positions, slides to +OldPos, and keeps
		/// only the right background active. The icon pop-in is chained to the right background's
		/// tween.
		/// </summary>
		IEnumerator ShowProfieRight()
		{

            if (!isdestroyed)
            {
                BackGroundLeft.gameObject.SetActive(false);
                BackGroundRight.gameObject.SetActive(false);
                EffectProfile(NewPos, 0);
                yield return new WaitForSeconds(0.01f);
				AnchorAva.transform.DOLocalMoveX(posIcon, 0);
				lbl_TLwin.transform.DOLocalMoveX(PosTLwin, 0);
				lbl_TLlose.transform.DOLocalMoveX(PosTLwin, 0);
				lbl_MoneyWin.transform.DOLocalMoveX(PosTLwin, 0);
				lbl_Level.transform.DOLocalMoveX(posLevel, 0);
				lbl_UserName.transform.DOLocalMoveX(posUname, 0);
				lineMoney.transform.DOLocalMoveX(posMuser, 0);
				lbl_Thang.transform.DOLocalMoveX(posThag, 0);
				lbl_Thua.transform.DOLocalMoveX(posThag, 0);
				lbl_ThangLon.transform.DOLocalMoveX(posThag, 0);
				line.transform.DOLocalMoveX(posLine, 0);
				line1.transform.DOLocalMoveX(posLine, 0);
				IconLevel.transform.DOLocalMoveX(posIcon, 0);
				objPoke.transform.DOLocalMoveX(posIcon, 0);
				ObjPowerUp.transform.DOLocalMoveX(posIcon, 0);
                yield return new WaitForSeconds(0.01f);
                ContainerProfile.GetComponent<UIWidget>().alpha = 1;

                BackGroundRight.gameObject.SetActive(true);
				BackGroundLeft.transform.DOLocalMoveX(OldPos, 0.3f);
                BackGroundRight.transform.DOLocalMoveX(OldPos, 0.3f).OnComplete(() =>
                {
                StartCoroutine(effShowIcon());
					
				});

				Content.transform.DOLocalMoveX(OldPos,0.3f);
				BackGroundLeft.gameObject.SetActive(false);
				yield return null;
            }
		}
		
		/// <summary>
		/// Unboxing with (long) throws InvalidCastException unless CashSilver and CashGold are
		/// boxed longs, and a missing key throws KeyNotFoundException.
		/// </summary>
		void ShowACC0(Dictionary<string, object> param)
		{
			long cash = (long)param ["CashSilver"];
			long CashGold = (long)param ["CashGold"];
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			ienu = setCash(cash, CashGold, end);
			IEnumeratorS ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus, false);
        }
		
		IEnumerator setCash(long cash, long CashGold, OnIEnumeratorEnd end)
		{
			lbl_Gold.text = MoneyHelper.FormatNumberAbsolute(CashGold);
			lbl_Silver.text = MoneyHelper.FormatNumberAbsolute(cash);
			yield return null;
			end.OnEnd (this);
		}
		
		/// <summary>
		/// Each key must be present and boxed as exactly int or long as cast, or the unboxing
		/// throws.
		/// </summary>
		void ShowProfile(Dictionary<string,object> param)
        {
			int Level     = (int)param ["Level"];
			int Exp       = (int)param ["Exp"];
			int MExp      = (int)param ["MExp"];
			int TotalHand = (int)param ["TotalHand"];
			int WHand     = (int)param ["WHand"];
			long MWCash   = (long)param ["MWCash"];
			long MLCash   = (long)param ["MLCash"];
			int DHand     = (int)param["DHand"];
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			ienu = setDataProfile(Level,Exp,MExp,TotalHand,WHand,MWCash,MLCash, DHand, end);
			IEnumeratorS ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus, false);
		}
		
		/// <summary>
		/// After a 0.01 s wait it writes the level, the win count with its percentage, the loss
		/// count with its percentage, and the money won. Losses are TotalHand - (WHand + DHand):
		/// with 40 hands, 10 wins and 6 draws that gives 24 losses, shown as "10 (25%)" and "24
		/// (60%)".
		/// </summary>
		IEnumerator setDataProfile(int Level, int Exp, int MExp, int TotalHand, int WHand, long MWCash, long MLCash, int DHand, OnIEnumeratorEnd end)
		{

            if (!isdestroyed)
            {
                yield return new WaitForSeconds(0.01f);
                this.IconLevel.GetComponentInChildren<UILabel>().text = Level.ToString();

				double pWin = GetPercent(TotalHand, WHand);
				// The "0.##" format keeps at most two decimals and drops trailing zeros, so 1 win
				// out of 3 prints 33.33 and 1 out of 4 prints 25.
				lbl_TLwin.text = WHand + " (" + string.Format("{0:0.##}", pWin) + "%)";

				double pDHand = GetPercent(TotalHand, DHand);

				int LHand = TotalHand - (WHand + DHand);
				double pLHand = GetPercent(TotalHand, LHand);

				lbl_TLlose.text = LHand + " (" + string.Format ("{0:0.##}",pLHand) + "%)";

				lbl_MoneyWin.text = MoneyHelper.FormatRelativelyWithoutUnit(MWCash);
				yield return null;
				end.OnEnd(this);
            }
		}

		/// <summary>
		/// Returns a as a percentage of b, and returns 0 when b is 0. Dividing in decimal keeps the
		/// fraction: for b=3 and a=1 it computes 1 / 0.03 = 33.33…, which is then converted to
		/// double.
		/// </summary>
		public static double GetPercent(int b, int a)
		{
			if(b == 0)
				return 0;
			
	  		return (double)(a / ((decimal)b / 100));
		}
		
		/// <summary>
		/// Sends the gift named by the clicked object to the displayed user through GiftView. It
		/// disables every icon collider so nothing more can be sent until effShowIcon re-enables
		/// them on the next open, then closes the profile.
		/// </summary>
		public void ClickItemPoke(GameObject sender){
			
			string _Uname = UnameProfile;
			SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
			GiftView.CallSendGift(_Uname, sender.name);
			for (int i = 0; i < btnICon.Count; i++)
			{
				btnICon[i].GetComponent<BoxCollider>().enabled = false;
			}
			for (int i = 0; i < btnICon.Count; i++)
			{
				if (btnICon[i].gameObject.name == sender.name)
				{
					j = i;
					break;
				}
			}
			StartCoroutine(DisableIcon(j, sender.name));
		}
		
		/// <summary>
		/// Pops each icon to full scale 0.05 s apart, so 8 icons take about 0.4 s. It then
		/// re-enables their colliders, stopping early if the view is destroyed, and resets the gift
		/// scroll view after 0.1 s.
		/// </summary>
		IEnumerator effShowIcon()
		{

            if (!isdestroyed)
            {
                for (int i = 0; i < btnICon.Count; i++)
                {
                    DialogHelper.PopupEffect(btnICon[i].gameObject, Vector3.one, false);
                    yield return new WaitForSeconds(0.05f);
                }
                for (int i = 0; i < btnICon.Count; i++)
                {
                    if (isdestroyed)
                        break;
                    btnICon[i].GetComponent<BoxCollider>().enabled = true;
                }
                yield return new WaitForSeconds(0.1f);
                objPoke.transform.FindChild("Scroll View").GetComponent<UIScrollView>().ResetPosition();
            }
		}
		
		/// <summary>
		/// The 0.05 s delay before closing comes before CloseProfile's slide.
		/// </summary>
		IEnumerator DisableIcon(int j, string sender)
		{

            if (!isdestroyed)
            {
                yield return new WaitForSeconds(0.05f);
                CloseProfile();
            }
		}

		
		/// <summary>
		/// Sends a friend request for the displayed user. The controller's reply arrives through
		/// ReceiveFRI1.
		/// </summary>
		void Click_AddFriend_FRI1(GameObject sender)
		{
			Dictionary<string, object> param = new Dictionary<string, object> ();
			param.Add ("username", UnameProfile);
			Controller.OnHandleEvent("SendFRI1",param);
		}
		
		void ReceiveFRI1(Dictionary<string, object> param)
		{
			string msg = (string)param ["errormsg"];
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			ienu = IEShowNotify (msg, end);
			IEnumeratorS ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}
		
		/// <summary>
		/// In the XocDia scene the message goes into an alert popup; in any other scene it is shown
		/// as a notification, with 2 passed as the second argument.
		/// </summary>
		IEnumerator IEShowNotify(string msg, OnIEnumeratorEnd end){
			if (Application.loadedLevelName == "XocDia")
			{
				PopupViewScript.GetInstance().ShowAlertPopup(msg, null);
			}
			else{
				PopupViewScript.GetInstance().ShowNotification(msg, 2);
			}
			yield return null;
			end.OnEnd (this);
		}
		
		/// <summary>
		/// Handles an incoming friend request, and unboxes both keys as strings.
		/// </summary>
		void PushFRI1(Dictionary<string, object> param)
		{
			string name = (string)param ["username"];
			string fullname = (string)param ["fullName"];
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			ienu = IEPushFRI1(name, fullname, end);
			IEnumeratorS ienus = new IEnumeratorS(ienu, end);
			RunViewScript (ienus, false);
		}
		
		IEnumerator IEPushFRI1(string name, string fullname, OnIEnumeratorEnd end){
			UserAddFriend = name;
			FullUserName = fullname;
			// The requester's full name is appended after the localized text, wrapped in NGUI
			// inline colour tags.
			string msg = LangHelper.GetText ("profile_msgaddfriend") + " [e6cb7a]" + fullname + "[-]";
			// Each popup button answers through its own handler, and both handlers read
			// UserAddFriend.
			PopupViewScript.GetInstance().ShowFullPopup(msg, new OnButtonClick(Click_OkAddFriend), new OnButtonClick(Click_CancelAddFriend), "ok_default", "cancel_default", 1);
			yield return null;
			end.OnEnd (this);
		}
		
		/// <summary>
		/// Accepts the stored request. Both answers go out as "SendFRI2", with accept set to true
		/// or false.
		/// </summary>
		public void Click_OkAddFriend()
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("accept", true);
			param.Add ("username", UserAddFriend);
			Controller.OnHandleEvent("SendFRI2",param);
		}

		public void Click_CancelAddFriend()
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("accept", false);
			param.Add ("username", UserAddFriend);
			Controller.OnHandleEvent("SendFRI2",param);
		}
	}
}
