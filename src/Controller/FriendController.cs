/*
 * Holds the friend list from FRI0 and serves the all and online tabs, name search and profile
 * lookup from it. SendFRI0 fetches the full list into Friend. FriendOnline is built from Friend on
 * the first switch to the online tab. CurFriend tracks the array last shown, so an index sent by
 * the view in Click_ViewProfile maps to the row the user saw. ClearCache drops all three arrays
 * and forces a new fetch.
 */
using System.Collections.Generic;
using Model.Listener;
using GameProtocol.FRI;
using Model.Broadcast;
using Model.Helper;
using Model.Interface;
using System.Text.RegularExpressions;
using System.Text;
using System;

namespace Controller
{
    public class FriendController : UIController
    {
        
        /// <summary>
        /// Full list from the last FRI0 response with ErrorCode 0; null until loaded or after
        /// ClearCache.
        /// </summary>
        private FRI0_Response.Friend[] Friend;
        /// <summary>
        /// Entries of Friend whose State is 1 or 2, built once and reused until ClearCache.
        /// </summary>
        private FRI0_Response.Friend[] FriendOnline;

        /// <summary>
        /// The array whose order matches the list on screen; profile indices refer to it.
        /// </summary>
        private FRI0_Response.Friend[] CurFriend;

        /// <summary>
        /// Current tab, true for all friends; sent to the view under the key "All".
        /// </summary>
        private bool isall = true;

        public FriendController()
        {

        }

        public override void StartController(IView view)
        {
            base.StartController(view);
            RegisterEventHandler(new EventHandler(SendFRI0));
            RegisterEventHandler(new EventHandler(Click_ChoiceFriend));
            RegisterEventHandler(new EventHandler(Click_SearchFriend));
            RegisterEventHandler(new EventHandler(Click_SearchAll));
            RegisterEventHandler(new EventHandler(Click_ViewProfile));
            RegisterEventHandler(new EventHandler(ClearCache));
            RegisterEventHandler(new EventHandler(AddCurFriend));
        }

        public override void HandleNetworkMessage(MessageType Type, object Msg)
        {
            base.HandleNetworkMessage(Type, Msg);
        }

        private void SendFRI0(Dictionary<string, object> param)
        {
            DataListener mListener = new DataListener(new HandleResponse(FRI0HandleResponse));
            FRI0_Request info = new FRI0_Request
            {
                FilterString = string.Empty,
                PlayerState = -1,
                SenderId = mListener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(info, mListener);
        }

        private void FRI0HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            FRI0_Response response = new FRI0_Response(data);

            // On a non-zero ErrorCode nothing is cached and the view is not updated.
            if (response.ErrorCode == 0)
            {
                Friend = response.Friends;
                CurFriend = Friend;
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("friend", Friend);
                param.Add("All", isall);
                View.OnUpdateUI("ReceiveFRI0", param);

                // The same dictionary is reused, so UpdateLengthAll receives friend and All along
                // with lengthAll.
                param.Add("lengthAll", Friend.Length);
                View.OnUpdateUI("UpdateLengthAll", param);
            }
        }

        private void Click_ChoiceFriend(Dictionary<string, object> param)
        {
            bool isAllFriend = (bool)param["isAllFriend"];
            // The tab is stored before branching, so a fetch started below shows its result on
            // this tab.
            isall = isAllFriend;
            Dictionary<string, object> sendParam = new Dictionary<string, object>();
            if (isAllFriend)
            {
                if (Friend != null)
                {
                    CurFriend = Friend;
                    sendParam.Add("friend", Friend);
                    sendParam.Add("All", isall);
                    View.OnUpdateUI("ReceiveFRI0", sendParam);
                    sendParam.Add("lengthAll", Friend.Length);
                    View.OnUpdateUI("UpdateLengthAll", sendParam);
                    return;
                }
                // No list loaded yet: fetch it, and the response fills the all tab.
                SendFRI0(null);
            }
            else
            {
                if (FriendOnline != null)
                {
                    CurFriend = FriendOnline;
                    sendParam.Add("friend", FriendOnline);
                    sendParam.Add("All", isall);
                    View.OnUpdateUI("ReceiveFRI0", sendParam);
                    sendParam.Add("lengthOnline", FriendOnline.Length);
                    View.OnUpdateUI("UpdateLengthOnline", sendParam);
                    return;
                }

                // Builds the online subset from Friend; for example, states 0, 1, 2, 3 keep the
                // second and third entries. If Friend is also null, nothing is sent and CurFriend
                // stays as it was.
                if (Friend != null)
                {
                    List<FRI0_Response.Friend> data = new List<FRI0_Response.Friend>();
                    for (int i = 0; i < Friend.Length; i++)
                    {
                        if (Friend[i].State == 1 || Friend[i].State == 2)
                        {
                            data.Add(Friend[i]);
                        }
                    }
                    FriendOnline = data.ToArray();
                    CurFriend = FriendOnline;
                    sendParam.Add("friend", FriendOnline);
                    sendParam.Add("All", isall);
                    View.OnUpdateUI("ReceiveFRI0", sendParam);
                    sendParam.Add("lengthOnline", FriendOnline.Length);
                    View.OnUpdateUI("UpdateLengthOnline", sendParam);
                }
            }
        }

        /// <summary>
        /// FormD splits accented letters into a base letter plus combining marks, and the regex
        /// removes the marks. đ and Đ do not decompose, so they are replaced by hand: "Đức" becomes
        /// "Duc".
        /// </summary>
        private string ConvertString(string str)
        {
            Regex regex = new Regex(@"\p{IsCombiningDiacriticalMarks}+");
            string temp = str.Normalize(NormalizationForm.FormD);
            return regex.Replace(temp, String.Empty).Replace('đ', 'd').Replace('Đ', 'D');
        }

        private void Click_SearchFriend(Dictionary<string, object> param)
        {
            bool isAllFriend = (bool)param["isAllFriend"];
            isall = isAllFriend;
            // The query and each name are both stripped of accents and lower-cased, so the match
            // is a substring test that ignores case and accents; an empty query matches every
            // friend.
            string str = ConvertString(ConvertString((string)param["str"]));
            if (isAllFriend)
            {
                // A search only filters a list that is already loaded; if it is null, the view
                // gets nothing.
                if (Friend != null)
                {
                    List<FRI0_Response.Friend> data = new List<FRI0_Response.Friend>();
                    for (int i = 0; i < Friend.Length; i++)
                    {
                        string a = ConvertString(ConvertString(Friend[i].DisplayName));
                        if (a.ToLower().Contains(str.ToLower()))
                        {
                            data.Add(Friend[i]);
                        }
                    }
                    Dictionary<string, object> sendParam = new Dictionary<string, object>();
                    CurFriend = data.ToArray();
                    sendParam.Add("friend", CurFriend);
                    sendParam.Add("All", isall);
                    View.OnUpdateUI("ReceiveFRI0", sendParam);
                }
            }
            else
            {
                if (FriendOnline != null)
                {
                    List<FRI0_Response.Friend> data = new List<FRI0_Response.Friend>();
                    for (int i = 0; i < FriendOnline.Length; i++)
                    {
                        string a = ConvertString(ConvertString(FriendOnline[i].DisplayName));
                        if (a.ToLower().Contains(str.ToLower()))
                        {
                            data.Add(FriendOnline[i]);
                        }
                    }
                    Dictionary<string, object> sendParam = new Dictionary<string, object>();
                    CurFriend = data.ToArray();
                    sendParam.Add("friend", CurFriend);
                    sendParam.Add("All", isall);
                    View.OnUpdateUI("ReceiveFRI0", sendParam);
                }
            }
        }

        /// <summary>
        /// Restores the full list of the chosen tab after a search; unlike Click_ChoiceFriend it
        /// sends no count update.
        /// </summary>
        private void Click_SearchAll(Dictionary<string, object> param)
        {
            bool isAllFriend = (bool)param["isAllFriend"];
            isall = isAllFriend;
            if (isAllFriend)
            {
                if (Friend != null)
                {
                    Dictionary<string, object> sendParam = new Dictionary<string, object>();
                    CurFriend = Friend;
                    sendParam.Add("friend", Friend);
                    sendParam.Add("All", isall);
                    View.OnUpdateUI("ReceiveFRI0", sendParam);
                }
            }
            else
            {
                if (FriendOnline != null)
                {
                    Dictionary<string, object> sendParam = new Dictionary<string, object>();
                    CurFriend = FriendOnline;
                    sendParam.Add("friend", FriendOnline);
                    sendParam.Add("All", isall);
                    View.OnUpdateUI("ReceiveFRI0", sendParam);
                }
            }
        }

        private void Click_ViewProfile(Dictionary<string, object> param)
        {
            bool isAllFriend = (bool)param["isAllFriend"];
            int indexFriend = (int)param["indexFriend"];
            if (CurFriend != null)
            {
                // Negative indices are ignored; any index must be within CurFriend, whose filtered
                // order it refers to.
                if (indexFriend >= 0)
                {
                    Dictionary<string, object> sendParam = new Dictionary<string, object>();
                    sendParam.Add("userName", CurFriend[indexFriend].Uname);
                    sendParam.Add("displayName", CurFriend[indexFriend].DisplayName);
                    View.OnUpdateUI("ViewProfileUser", sendParam);
                }
            }
        }

        /// <summary>
        /// Only repoints CurFriend to the tab's list without telling the view, keeping profile
        /// indices in step with it.
        /// </summary>
        private void AddCurFriend(Dictionary<string, object> param)
        {
            bool isAllFriend = (bool)param["isAllFriend"];
            if (isAllFriend)
            {
                if (Friend != null)
                {
                    CurFriend = Friend;
                }
            }
            else
            {
                if (FriendOnline != null)
                {
                    CurFriend = FriendOnline;
                }
            }
        }

        /// <summary>
        /// isall is kept, so the tab choice survives a cache clear.
        /// </summary>
        private void ClearCache(Dictionary<string, object> param)
        {
            CurFriend = null;
            Friend = null;
            FriendOnline = null;
        }
    }
}
