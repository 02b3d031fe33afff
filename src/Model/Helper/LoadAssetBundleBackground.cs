/*
 * Downloads the asset bundle of the game scene in the background while the player goes on through
 * the menus. SplashScript starts it with LoadAssetBundle(url); whoever needs the scene waits until
 * isDone and shows progress_value meanwhile. The bundle is fetched with WWW.LoadFromCacheOrDownload
 * and kept loaded, since a scene in a bundle can only be entered while its bundle stays loaded.
 * A single instance lives on a persistent GameObject made at first use. isDone is true whenever no
 * download is running, so that a wait that begins before any download does not hang; a failed
 * download also ends with isDone (the error is logged and the bundle stays null).
 */
using System.Collections;
using UnityEngine;

namespace Model.Helper
{
    public class LoadAssetBundleBackground : MonoBehaviour
    {
        /// <summary>
        /// Tag for trace log.
        /// </summary>
        public static readonly string TAG = "LoadAssetBundleBackground";

        /// <summary>
        /// Version given to WWW.LoadFromCacheOrDownload: the same URL with the same version comes
        /// from the cache.
        /// </summary>
        private const int BUNDLE_VERSION = 1;

        /// <summary>
        /// Singleton instance of LoadAssetBundleBackground.
        /// </summary>
        private static LoadAssetBundleBackground instance = null;

        /// <summary>
        /// True while no download is running.
        /// </summary>
        public bool isDone = true;

        /// <summary>
        /// Progress of the running download, 0 to 1; 1 once it is done.
        /// </summary>
        public float progress_value = 1f;

        /// <summary>
        /// The URL of the bundle loaded or loading, and the bundle once it is in.
        /// </summary>
        private string bundleUrl;
        private AssetBundle bundle;

        public static LoadAssetBundleBackground Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject(TAG).AddComponent<LoadAssetBundleBackground>();
                }
                return instance;
            }
        }

        /// <summary>
        /// Awake this instance.
        /// </summary>
        private void Awake()
        {
            // The download goes on across scene loads.
            DontDestroyOnLoad(gameObject);
            instance = this;
        }

        /// <summary>
        /// Starts downloading the bundle at url in the background. Nothing happens when that bundle
        /// is already loaded or loading: Unity refuses to load the same bundle twice.
        /// </summary>
        /// <param name="url">URL of the bundle.</param>
        public void LoadAssetBundle(string url)
        {
            if (url == bundleUrl && (bundle != null || !isDone))
            {
                return;
            }
            bundleUrl = url;
            bundle = null;
            isDone = false;
            progress_value = 0f;
            StartCoroutine(Download(url));
        }

        private IEnumerator Download(string url)
        {
            Debug.Log(TAG + " download " + url);
            WWW www = WWW.LoadFromCacheOrDownload(url, BUNDLE_VERSION);
            while (!www.isDone)
            {
                progress_value = www.progress;
                yield return null;
            }
            // A later LoadAssetBundle with another URL has taken over.
            if (url != bundleUrl)
            {
                yield break;
            }
            if (string.IsNullOrEmpty(www.error))
            {
                bundle = www.assetBundle;
            }
            else
            {
                Debug.LogError(TAG + " " + url + ": " + www.error);
            }
            progress_value = 1f;
            isDone = true;
        }
    }
}
