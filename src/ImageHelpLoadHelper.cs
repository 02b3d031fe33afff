/*
 * Loads images into NGUI textures from a per-language folder under persistent data, and downloads
 * and caches them when they are missing. LoadFromCacheOrDownload picks the disk or web coroutine
 * depending on whether the file exists. Both coroutines set the texture, invoke the callback and
 * then dispose the request. Web loads that finish without an error are written to disk on a
 * thread-pool thread. The Instance getter creates a hosting GameObject on first access.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Runtime;
using System.Threading;

public class ImageHelpLoadHelper : MonoBehaviour {

    public delegate void OnFinishLoading(WWW www);

    private static ImageHelpLoadHelper instance = null;

    private static string controllersHolder = "ImageLoadHelper";
    public static ImageHelpLoadHelper Instance {

        get {
            if (instance == null) {
                GameObject controllers = new GameObject();
                instance = controllers.AddComponent<ImageHelpLoadHelper>();

                controllers.name = "ImageLoadHelper";
                if (!string.IsNullOrEmpty(controllersHolder)) {
                    GameObject holder = GameObject.Find(controllersHolder);
                    if (holder != null) {
                        controllers.transform.parent = holder.transform;
                    }
                }
            }
            return instance;
        }
    }

    WWW www;
    private string cachedURLPath;

    void Awake() {
    }

    public void LoadFromCacheOrDownload(string url, UITexture texture, bool willResize, OnFinishLoading AsyncCallback) {

        // Only the file name is kept, so .../a/logo.png and .../b/logo.png both map to the same
        // <lang>/logo.png cache entry.
        string justFilename = Path.GetFileName(url);
        Debug.Log("justFilename " + justFilename);//k_logo.png

        string localDir = Application.persistentDataPath + "/" + Model.Helper.LangHelper.LANG;
        if (!Directory.Exists(localDir)) {
            Directory.CreateDirectory(localDir);
        }

        string localName = localDir + "/" + justFilename;
        Debug.Log("localName " + localName);
        if (File.Exists(localName)) {
            Debug.Log("            It Exists");
            StartCoroutine(LoadImageFromDisk("file:///" + localName, localName, AsyncCallback, texture, willResize));
        }
        else {
            Debug.Log("            -- does not exist yet");
            StartCoroutine(LoadImageFromWeb(url, localName, AsyncCallback, texture, willResize));
        }
    }

    /// <summary>
    /// Waits a frame and then queues the write on a thread-pool thread, so the method returns
    /// without waiting for the file to be written.
    /// </summary>
    IEnumerator Cache(string localName, byte[] bytes) {
        yield return null;

        Debug.Log("Cache: " + localName);

        ThreadPool.QueueUserWorkItem(o => {

            Debug.Log("Thread Write File: " + localName);
            File.WriteAllBytes(
                    localName,
                    bytes
                    );

        });
    }

    IEnumerator LoadImageFromWeb(string url, string localName, OnFinishLoading AsyncCallback, UITexture texture, bool willResize) {
        WWW www = new WWW(url);
        yield return www;

        Debug.Log("loaded from planetary cloud data system done: " + url);
        this.LoadImageToTexture(www, texture, willResize);
        if (AsyncCallback != null) {
            AsyncCallback(www);
        }

        if (string.IsNullOrEmpty(www.error)) {
            StartCoroutine(Cache(localName, www.bytes));
        }
        // Dispose follows the callback, so callbacks must take what they need from www before
        // returning.
        www.Dispose();
    }

    IEnumerator LoadImageFromDisk(string url, string localName, OnFinishLoading AsyncCallback, 
        UITexture texture, bool willResize) {
        WWW www = new WWW(url);
        yield return www;

        Debug.Log("Load From Disk Done: " + localName);
        this.LoadImageToTexture(www, texture, willResize);
        if (AsyncCallback != null) {
            AsyncCallback(www);
        }
        www.Dispose();
    }

    /// <summary>
    /// With willResize the widget takes the image's pixel size; otherwise the widget keeps its
    /// current size.
    /// </summary>
    void LoadImageToTexture(WWW www, UITexture texture, bool willResize) {
        texture.mainTexture = www.texture;
        if (willResize) {
            texture.width = www.texture.width;
            texture.height = www.texture.height;
        }
    }

    public void ClearDiskCache() {        
    }

    /// <summary>
    /// Returns true as soon as one URL's file name exists in the current language folder; an empty
    /// array returns false.
    /// </summary>
    public bool CheckAnyExistInFolder(string[] urls) {
        string localDir = Application.persistentDataPath + "/" + Model.Helper.LangHelper.LANG;
        string localName = string.Empty;
        string justFilename = string.Empty;

        for (int i = 0; i < urls.Length; i++) {
            justFilename = Path.GetFileName(urls[i]);
            localName = localDir + "/" + justFilename;
            if(File.Exists(localName) ) {
                Debug.Log("ImageHelpLoadHelper: CheckAnyExistInFolder: " + true);
                return true;
            }
        }
        Debug.Log("ImageHelpLoadHelper: CheckAnyExistInFolder: " + false);

        return false;
    }

    /// <summary>
    /// The file list is read on the calling thread and the deletes run on a thread-pool thread, so
    /// files may still exist right after this returns; subfolders are not touched.
    /// </summary>
    public void ClearCurrentLangImgHelpFolder() {
        Debug.Log("ImageHelpLoadHelper: ClearCurrentLangImgHelpFolder");
        string localDir = Application.persistentDataPath + "/" + Model.Helper.LangHelper.LANG;
        if(Directory.Exists(localDir)) {
            DirectoryInfo dir = new DirectoryInfo(localDir);
            FileInfo[] fInfo = dir.GetFiles();
            if(fInfo != null) {

                ThreadPool.QueueUserWorkItem(o => {
                    foreach(FileInfo f in fInfo) {
                        Debug.Log("ImageHelpLoadHelper: Delete: " + f.FullName);
                        f.Delete();
                    }
                });
            }

        }
    }
}
