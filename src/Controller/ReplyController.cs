/*
 * Lets the player pick friends as recipients and sends them an inbox message, with each action
 * arriving as a registered event handler that takes a parameter dictionary and answers the view
 * through OnUpdateUI with a named event. The full friend list is fetched once with an FRI0 request
 * and cached in Friend, while curFriend holds the list the view currently shows (the whole list or
 * a search result), and every index coming from the view points into curFriend. The selection
 * lives in the parallel lists strUname and strDisplay plus index_select. ClickDone, ClickSelectAll
 * and Clicl_UnSelectAll copy the selection into arrUserName, which SendPRX109_much sends to, and
 * ClearData resets everything so the next SendFRI0 goes back to the network.
 */
using System;
using System.Collections.Generic;
using Model.Helper;
using System.Linq;
using Model.Listener;
using GameProtocol.PRX;
using GameProtocol.FRI;
using Model.Broadcast;
using System.Text.RegularExpressions;
using System.Text;
namespace Controller
{
    /// <summary>
    /// Reply controller.
    /// </summary>
    public class ReplyController : UIController
    {
        string Uname;
        string strMsg;
        string Displayname;
        /// <summary>
        /// Recipient snapshot used by SendPRX109_much and echoed in both send responses; written by
        /// SendPRX109, ClickDone, ClickSelectAll and Clicl_UnSelectAll, and null after ClearData.
        /// </summary>
        string[] arrUserName;
        string[] arrDisplayName;
        /// <summary>
        /// Friend is the cached full FRI0 result, null until the first successful response or after
        /// ClearData; curFriend is the list on screen and is replaced by search results, so the
        /// same index can mean a different friend after a search.
        /// </summary>
        GameProtocol.FRI.FRI0_Response.Friend[] Friend;
        GameProtocol.FRI.FRI0_Response.Friend[] curFriend;   
        /// <summary>
        /// strUname and strDisplay are kept in step, so position i in both describes the same
        /// friend; index_select holds positions in curFriend as they were when each friend was
        /// selected.
        /// </summary>
        List<string> strUname = new List<string>();
        List<string> strDisplay = new List<string>();
        List<int> index_select = new List<int>();
        /// <summary>
        /// Each handler receives the parameter dictionary raised by the view, so the dictionary
        /// keys read inside each method are what the view must supply.
        /// </summary>
        public override void StartController(Model.Interface.IView view)
        {
            base.StartController(view);
            RegisterEventHandler(new EventHandler(SendPRX109));
            RegisterEventHandler(new EventHandler(SendFRI0));
            RegisterEventHandler(new EventHandler(ClickDone));
            RegisterEventHandler(new EventHandler(ClickSelectAll));
            RegisterEventHandler(new EventHandler(SendPRX109_much));
            RegisterEventHandler(new EventHandler(ClickSelectUser));
            RegisterEventHandler(new EventHandler(Click_SearchFriend));
            RegisterEventHandler(new EventHandler(ClearData));
            RegisterEventHandler(new EventHandler(Click_SearchAll));
            RegisterEventHandler(new EventHandler(Clicl_UnSelectAll));
           
        }
        public override void HandleNetworkMessage(MessageType Type, object Msg)
        {
            base.HandleNetworkMessage(Type, Msg);
        }
        #region PRX109
        /// <summary>
        /// Needs "username" as a List&lt;string&gt;, plus "message" and "Displayname" as strings; a
        /// missing key or wrong type throws before anything is sent. The values are stored in
        /// fields so the response handler can echo them back.
        /// </summary>
        void SendPRX109(Dictionary<string, object> param)
        {
            List<string> Uname = (List<string>)param["username"];
            arrUserName = Uname.ToArray();
            strMsg = (string)param["message"];
            Displayname = (string)param["Displayname"];
            // The listener's hash code goes into SenderId, and the same listener is passed to
            // SendOperation, so the reply can be routed to PRX_109HandlerResponse.
            DataListener data = new DataListener(PRX_109HandlerResponse);
            PRX109_Request request = new PRX109_Request
            {
                Path = LinkFixHelper.linkPRX106,
                Username = Uname.ToArray(),
                Content = (string)param["message"],
                Title = string.Empty,
                Function = "send_inbox",
                SenderId = data.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(request, data);
        }

        /// <summary>
        /// The notify payload reports the error code from the server, but the usernames, display
        /// name and message come from the fields, so they reflect the most recent send rather than
        /// this particular reply.
        /// </summary>
        void PRX_109HandlerResponse(string coderun, Dictionary<byte, object> data)
        {
            PRX109_Response response = new PRX109_Response(data);
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("errorcode", response.ErrorCode);
            dic.Add("username", arrUserName);
            dic.Add("Displayname", Displayname);
            dic.Add("msg", strMsg);
            View.OnUpdateUI("ShowNotify", dic);            
        }
        #endregion
        #region send PRX109 mail tong name

        /// <summary>
        /// Only "message" is read here; the recipients are whatever arrUserName last held, so
        /// ClickDone or a select-all/unselect-all must run first for the intended list to be sent.
        /// </summary>
        void SendPRX109_much(Dictionary<string, object> param)
        {
            strMsg = (string)param["message"];
            DataListener data = new DataListener(PRX_109_muchHandlerResponse);
            PRX109_Request request = new PRX109_Request
            {
                Path = LinkFixHelper.linkPRX106,
                Username = arrUserName,
                Content = (string)param["message"],
                Title = string.Empty,
                Function = "send_inbox",
                SenderId = data.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(request, data);
        }
        void PRX_109_muchHandlerResponse(string coderun, Dictionary<byte, object> data)
        {
            PRX109_Response response = new PRX109_Response(data);
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("errorcode", response.ErrorCode);
            dic.Add("username", arrUserName);
            dic.Add("Displayname", Displayname);
            dic.Add("msg", strMsg);
            View.OnUpdateUI("ShowNotify", dic);
        }
        #endregion
        #region FRI0
        /// <summary>
        /// When the list is cached, no request is made and the selected positions are rebuilt by
        /// name. They follow strUname order: selected ["b","a"] against Friend [a,b,c] yields
        /// [1,0].
        /// </summary>
        void SendFRI0(Dictionary<string, object> param)
        {
            if (Friend != null)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("friend", Friend);
                List<int> item_select = new List<int>();
                for (int j = 0; j < strUname.Count; j++)
                {
                    for (int i = 0; i < Friend.Length; i++)
                    {
                        if (strUname[j] == Friend[i].Uname)
                        {
                            item_select.Add(i);
                        }
                    }
                }
                dic.Add("index_Select", item_select);
                // Resetting curFriend to the full list keeps later index clicks pointing into the
                // same array the view is about to display.
                curFriend = Friend;
                View.OnUpdateUI("ReceiveFRI0", dic);
                               
            }
            else
            {
                DataListener data = new DataListener(FRI0HandleResponse);
                FRI0_Request request = new FRI0_Request
                {
                    FilterString = string.Empty,
                    PlayerState = -1,
                    SenderId = data.GetHashCode()
                };

                Network.NetworkConnector.SendOperation(request, data);
            }
        }
        /// <summary>
        /// The view is updated only when ErrorCode is 0; on any other code, Friend stays as it was
        /// and the view gets nothing. The index_select list object itself is handed to the view
        /// here.
        /// </summary>
        void FRI0HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            FRI0_Response response = new FRI0_Response(data);
            if (response.ErrorCode == 0)
            {
                Friend = response.Friends;
                Dictionary<string, object> dic = new Dictionary<string, object>();
                curFriend = Friend;
                dic.Add("friend", Friend);
                dic.Add("index_Select", index_select);
                View.OnUpdateUI("ReceiveFRI0", dic);
                    
            }
        }
        #endregion
        #region click table
        /// <summary>
        /// "select" says whether the row at "index" (a position in curFriend) was checked or
        /// unchecked, and the handler always ends by telling the view whether everything is now
        /// selected.
        /// </summary>
        void ClickSelectUser(Dictionary<string, object> param)
        {
            bool always = (bool)param["select"];
            Dictionary<string, object> dic = new Dictionary<string, object>();
            
            if (always)
            {
                int index = (int)param["index"];                
                // count tallies the selected names that differ from the clicked friend, and it
                // equals strUname.Count only when the friend is not selected yet, so re-checking a
                // row never adds a duplicate.
                int count = 0;
                if (strUname.Count > 0)
                {
                    for (int j = 0; j < strUname.Count; j++)
                    {
                        if (curFriend[index].Uname != strUname[j])
                        {
                            
                            count++;                            
                        }
                    }
                    if (count == strUname.Count)
                    {
                        strUname.Add(curFriend[index].Uname);
                        strDisplay.Add(curFriend[index].DisplayName);
                        index_select.Add(index);
                    }     
                   
                }
                else
                {
                    strUname.Add(curFriend[index].Uname);
                    strDisplay.Add(curFriend[index].DisplayName);
                    index_select.Add(index);
                }
                // The select-all state compares the number of selected names with the length of
                // the visible list: 3 selected out of 3 shown gives true, 2 of 3 gives false.
                if (strUname.Count == curFriend.Length)
                {
                    bool shows = true;
                    dic.Add("isall", shows);
                    View.OnUpdateUI("UpdateButtonSelectAll", dic);

                }
                else
                {
                    bool shows = false;
                    dic.Add("isall", shows);
                    View.OnUpdateUI("UpdateButtonSelectAll", dic);
                }
            }
            else
            {
                // Unchecking removes the entry at the same position from both name lists so they
                // stay parallel, and List.Remove drops only the first matching index value.
                int index = (int)param["index"];
                if (strUname.Count > 0)
                {
                    
                        for (int i = 0; i < strUname.Count; i++)
                        {
                            if (curFriend[index].Uname == strUname[i])
                            {
                                strUname.RemoveAt(i);
                                strDisplay.RemoveAt(i);
                                index_select.Remove(index);
                                
                            }
                        }
                   
                }
                bool shows = false;
                dic.Add("isall", shows);
                View.OnUpdateUI("UpdateButtonSelectAll", dic);
            }

        }
        /// <summary>
        /// Copies the selection into the arrays used by SendPRX109_much and sends the display names
        /// to the view to show as recipients.
        /// </summary>
        void ClickDone(Dictionary<string, object> param)
        {
            arrUserName = strUname.ToArray();
            arrDisplayName = strDisplay.ToArray();
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("DisplayUser", arrDisplayName);
            View.OnUpdateUI("UpdateUserSendMail", dic);
        }
        /// <summary>
        /// When the visible list is the whole list (equal lengths), the selection is cleared and
        /// rebuilt from scratch. Under a search filter, existing picks are kept and the visible
        /// friends are added, with names already present skipped.
        /// </summary>
        void ClickSelectAll(Dictionary<string, object> param)
        {
            if (curFriend != null && Friend != null && curFriend.Length == Friend.Length)
            {
                strDisplay.Clear();
                strUname.Clear();
                index_select.Clear();
            }
            if (curFriend != null)
            {
                if (curFriend.Length > 0)
                {
                    for (int i = 0; i < curFriend.Length; i++)
                    {
                        if (strUname.Contains(curFriend[i].Uname))
                        {
                            continue;
                        }
                        strUname.Add(curFriend[i].Uname);
                        strDisplay.Add(curFriend[i].DisplayName);
                        index_select.Add(i);
                    }
                    arrUserName = strUname.ToArray();
                    arrDisplayName = strDisplay.ToArray();
                }
            }
            else
            {
                // This branch is reached only when no list has been shown yet but Friend is set;
                // it appends every friend without checking for names already selected.
                if (Friend != null)
                {
                    if (Friend.Length > 0)
                    {
                        for (int i = 0; i < Friend.Length; i++)
                        {
                            strUname.Add(Friend[i].Uname);
                            strDisplay.Add(Friend[i].DisplayName);
                            index_select.Add(i);
                        }
                        arrUserName = strUname.ToArray();
                        arrDisplayName = strDisplay.ToArray(); 
                    }
                }
            }

        }
        /// <summary>
        /// FormD splits accented letters into a base letter plus combining marks, and the regex
        /// strips those marks. 'đ' and 'Đ' have no decomposition, so they are mapped by hand: "Đức"
        /// becomes "Duc".
        /// </summary>
        string ConvertString(string str)
        {
            Regex regex = new Regex(@"\p{IsCombiningDiacriticalMarks}+");
            string strFormD = str.Normalize(NormalizationForm.FormD);
            return regex.Replace(strFormD, String.Empty).Replace('đ', 'd').Replace('Đ', 'D');
        }
        /// <summary>
        /// Matching ignores accents and case and looks for a substring of DisplayName, so "duc"
        /// finds "Đức Anh". An empty search string matches every friend, because Contains("") is
        /// true. Nothing happens while Friend is null.
        /// </summary>
        void Click_SearchFriend(Dictionary<string, object> param)
        {
            if (Friend != null)
            {
                string strsearch = ConvertString(ConvertString((string)param["str"]));
                List<GameProtocol.FRI.FRI0_Response.Friend> friend = new List<GameProtocol.FRI.FRI0_Response.Friend>();
                for (int i = 0; i < Friend.Length; i++)
                {
                    string d = ConvertString(ConvertString(Friend[i].DisplayName));
                    if (d.ToLower().Contains(strsearch.ToLower()))
                    {
                        friend.Add(Friend[i]);
                    }
                }
                Dictionary<string, object> dic = new Dictionary<string, object>();
                List<int> list_index = new List<int>();
                // The selected positions reported here are indices into the filtered list, not
                // into Friend.
                if (strUname.Count > 0)
                {
                    for (int i = 0; i < strUname.Count; i++)
                    {
                        for (int j = 0; j < friend.Count; j++)
                        {

                            if (friend[j].Uname == strUname[i])
                            {
                                list_index.Add(j);
                            }
                        }
                    }
                }
                // From now on, row indices from the view refer to the filtered array.
                curFriend = friend.ToArray();
                dic.Add("friend", curFriend);
                dic.Add("tempSelect", list_index);
                View.OnUpdateUI("ShowFriendSearch", dic);
                    
                
            }
        }
        /// <summary>
        /// Restores the full list as curFriend and recomputes the selected positions against
        /// Friend, in strUname order.
        /// </summary>
        void Click_SearchAll(Dictionary<string, object> param)
        {
            if (Friend != null)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                curFriend = Friend;
                dic.Add("friend", Friend);
                List<int> item = new List<int>();
                for (int j = 0; j < strUname.Count; j++)
                {
                    for (int i = 0; i < Friend.Length; i++)
                    {
                        if (strUname[j] == Friend[i].Uname)
                        {
                            item.Add(i);
                        }
                    }
                }
                dic.Add("tempSelect", item);
                View.OnUpdateUI("ShowFriendSearch", dic);  
            }
        }
        /// <summary>
        /// Removes only the selected names that appear in the visible list, so selections hidden by
        /// a search filter stay selected, then refreshes the recipient arrays.
        /// </summary>
        void Clicl_UnSelectAll(Dictionary<string, object> param)
        {
            if (curFriend != null)
            {
                if (curFriend.Length > 0)
                {

                    for (int i = 0; i < curFriend.Length; i++)
                    {
                        for (int j = 0; j < strUname.Count; j++)
                        {
                            if (curFriend[i].Uname == strUname[j])
                            {
                                strUname.RemoveAt(j);
                                strDisplay.RemoveAt(j);
                            }
                        }
                    } 
                    arrUserName = strUname.ToArray();
                    arrDisplayName = strDisplay.ToArray();
                }
            }
            else
            {
                if (Friend != null && Friend.Length > 0)
                {
                    for (int i = 0; i < Friend.Length; i++)
                    {
                        for (int j = 0; j < strUname.Count; j++)
                        {
                            if (Friend[i].Uname == strUname[j])
                            {
                                strUname.RemoveAt(j);
                                strDisplay.RemoveAt(j);
                            }
                        }
                    }
                    arrUserName = strUname.ToArray();
                    arrDisplayName = strDisplay.ToArray();
                }
            }

        }
        /// <summary>
        /// After this, Friend is null, so the next SendFRI0 issues a new network request instead of
        /// reusing the cache.
        /// </summary>
        void ClearData(Dictionary<string, object> param)
        {
            Friend = null;
            curFriend = null;
            strUname.Clear();
            strDisplay.Clear();
            arrDisplayName = null;
            UnityEngine.Debug.LogError("CLEAR DATA");
            arrUserName = null;
            index_select.Clear();
        }
        #endregion
    }
}
