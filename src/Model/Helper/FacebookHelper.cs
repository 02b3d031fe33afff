/*
 * The game's access to Facebook (SDK 6.x, the static FB class): log in with the permissions the
 * game needs, log out, Graph API calls, the check that the user granted the friends permission,
 * the friend lists used for invitations (FacebookInvitableFriend: id and name), app requests to
 * invite friends and the feed dialog to share a post. One instance, made at first use, which
 * initializes the SDK. Every callback gets the SDK's FBResult (Text holds the JSON answer, Error is
 * null on success), except the permission check (granted or not) and the friend lists (success
 * and the list, empty on failure).
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

namespace Model.Helper
{
    public class FacebookHelper
    {
        /// <summary>
        /// Tag for trace log.
        /// </summary>
        public static readonly string TAG = "FacebookHelper";

        /// <summary>
        /// Permissions asked at login: the profile and e-mail for LGI6, the friends for the
        /// invitations.
        /// </summary>
        private const string LOGIN_SCOPE = "public_profile,email,user_friends";

        /// <summary>
        /// The permission the invitations need.
        /// </summary>
        private const string FRIENDS_PERMISSION = "user_friends";

        /// <summary>
        /// Text of an invitation sent without a message of its own.
        /// </summary>
        private const string DEFAULT_INVITE_MESSAGE = "Come and play Xoc Dia with me!";

        /// <summary>
        /// How many friends one Graph call may return.
        /// </summary>
        private const int FRIENDS_LIMIT = 5000;

        /// <summary>
        /// Singleton instance of FacebookHelper.
        /// </summary>
        private static FacebookHelper instance = null;

        public static FacebookHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FacebookHelper();
                }
                return instance;
            }
        }

        /// <summary>
        /// A friend from a Graph friend list. Id is the token to invite with (invitable friends)
        /// or the user id (friends who play).
        /// </summary>
        public class FacebookInvitableFriend
        {
            public string Id;
            public string FacebookName;

            public FacebookInvitableFriend(string id, string facebookName)
            {
                Id = id;
                FacebookName = facebookName;
            }
        }

        private FacebookHelper()
        {
            if (!FB.IsInitialized)
            {
                FB.Init(OnInitComplete);
            }
        }

        private void OnInitComplete()
        {
            Debug.Log(TAG + " initialized, logged in: " + FB.IsLoggedIn);
        }

        #region State

        public bool IsInitialized
        {
            get
            {
                return FB.IsInitialized;
            }
        }

        public bool IsLoggedIn
        {
            get
            {
                return FB.IsLoggedIn;
            }
        }

        #endregion

        #region Login

        /// <summary>
        /// Logs in asking for the game's permissions; the callback gets the login result.
        /// </summary>
        public void LoginFB(FacebookDelegate callback)
        {
            FB.Login(LOGIN_SCOPE, callback);
        }

        public void LogoutFB()
        {
            if (FB.IsLoggedIn)
            {
                FB.Logout();
            }
        }

        /// <summary>
        /// Asks Graph which permissions the user granted; the callback gets whether the friends
        /// permission is among them (false when the call fails).
        /// </summary>
        public void CheckFriendPermission(Action<bool> callback)
        {
            FB.API("me/permissions", Facebook.HttpMethod.GET, result =>
            {
                bool granted = false;
                if (string.IsNullOrEmpty(result.Error))
                {
                    JSONNode data = JSON.Parse(result.Text)["data"];
                    for (int i = 0; data != null && i < data.Count; i++)
                    {
                        if ((string)data[i]["permission"] == FRIENDS_PERMISSION && (string)data[i]["status"] == "granted")
                        {
                            granted = true;
                        }
                    }
                }
                else
                {
                    Debug.Log(TAG + " permissions: " + result.Error);
                }
                if (callback != null)
                {
                    callback(granted);
                }
            });
        }

        #endregion

        #region Graph

        /// <summary>
        /// A Graph API call ("/me?fields=...", "me/permissions" with DELETE, ...).
        /// </summary>
        public void API(string query, Facebook.HttpMethod method, FacebookDelegate callback)
        {
            FB.API(query, method, callback);
        }

        /// <summary>
        /// The friends the user can invite (who do not play yet).
        /// </summary>
        public void LoadInvitableFriends(Action<bool, List<FacebookInvitableFriend>> callback)
        {
            LoadFriendList("me/invitable_friends", callback);
        }

        /// <summary>
        /// The user's friends who play the game.
        /// </summary>
        public void LoadFBFriends(Action<bool, List<FacebookInvitableFriend>> callback)
        {
            LoadFriendList("me/friends", callback);
        }

        private void LoadFriendList(string path, Action<bool, List<FacebookInvitableFriend>> callback)
        {
            FB.API(path + "?fields=id,name&limit=" + FRIENDS_LIMIT, Facebook.HttpMethod.GET, result =>
            {
                List<FacebookInvitableFriend> friends = new List<FacebookInvitableFriend>();
                bool isSuccess = string.IsNullOrEmpty(result.Error);
                if (isSuccess)
                {
                    JSONNode data = JSON.Parse(result.Text)["data"];
                    for (int i = 0; data != null && i < data.Count; i++)
                    {
                        friends.Add(new FacebookInvitableFriend(data[i]["id"], data[i]["name"]));
                    }
                }
                else
                {
                    Debug.Log(TAG + " " + path + ": " + result.Error);
                }
                if (callback != null)
                {
                    callback(isSuccess, friends);
                }
            });
        }

        #endregion

        #region Dialogs

        /// <summary>
        /// Sends an app request (an invitation to the game) to the friends with those ids; a null
        /// message sends the game's own invitation text.
        /// </summary>
        public void InviteFBFriend(string message, string[] to, FacebookDelegate callback)
        {
            FB.AppRequest(string.IsNullOrEmpty(message) ? DEFAULT_INVITE_MESSAGE : message, to, null, null, null, string.Empty, string.Empty, callback);
        }

        /// <summary>
        /// Opens the dialog that posts to the user's feed.
        /// </summary>
        public void OpenFBFeedDialog(FacebookDelegate callback)
        {
            FB.Feed(callback: callback);
        }

        #endregion
    }
}
