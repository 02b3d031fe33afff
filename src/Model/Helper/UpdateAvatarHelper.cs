/*
 * Avatars and other pictures loaded from a URL into a UITexture. Every player's avatar is at
 * linkPrefix + username on the avatar host (the host serves the uploaded photo, or the default
 * avatar of a player who has none); the prefix is the setting AVATAR_URL_PREFIX, by default the
 * web side of the game server (DNSHelper's host, the next port: http://127.0.0.1:5056/avatar/ for
 * the default server). The UpdateAvatar coroutines download the picture with WWW and put
 * it into the texture; on an error, or when the texture is gone meanwhile, the texture is left as
 * it was. They run as coroutines of the caller: StartCoroutine(UpdateAvatar(texture, url)).
 */
using System;
using System.Collections;
using UnityEngine;

namespace Model.Helper
{
    public static class UpdateAvatarHelper
    {
        /// <summary>
        /// Tag for trace log.
        /// </summary>
        public static readonly string TAG = "UpdateAvatarHelper";

        /// <summary>
        /// The environment variable that holds the avatar URL prefix.
        /// </summary>
        public const string SETTING = "AVATAR_URL_PREFIX";

        /// <summary>
        /// URL of the avatars without the username.
        /// </summary>
        public static string linkPrefix
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable(SETTING);
                if (string.IsNullOrWhiteSpace(setting))
                {
                    return "http://" + DNSHelper.HOST + ":" + (DNSHelper.PORT + 1) + "/avatar/";
                }
                return setting.Trim();
            }
        }

        /// <summary>
        /// Downloads the picture at url into texture.
        /// </summary>
        public static IEnumerator UpdateAvatar(UITexture texture, string url)
        {
            WWW www = new WWW(url);
            yield return www;
            Show(texture, www);
        }

        /// <summary>
        /// Downloads the picture at url into texture, then anchors texture inside anchor (its
        /// parent when null) with the given edge offsets in pixels (left 4, right -4, bottom 4,
        /// top -4 keep a 4-pixel margin).
        /// </summary>
        public static IEnumerator UpdateAvatar(UITexture texture, GameObject anchor, string url, int left, int right, int bottom, int top)
        {
            WWW www = new WWW(url);
            yield return www;
            if (Show(texture, www))
            {
                if (anchor == null && texture.transform.parent != null)
                {
                    anchor = texture.transform.parent.gameObject;
                }
                texture.SetAnchor(anchor, left, bottom, right, top);
            }
        }

        /// <summary>
        /// Puts the downloaded picture into texture; false when there is none or no texture.
        /// </summary>
        private static bool Show(UITexture texture, WWW www)
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogWarning(TAG + " " + www.url + ": " + www.error);
                return false;
            }
            if (texture == null)
            {
                return false;
            }
            texture.mainTexture = www.texture;
            return true;
        }
    }
}
