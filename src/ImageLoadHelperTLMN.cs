/*
 * Loads pictures from the web into UITextures for the lists (avatars of friends and top players,
 * exchange items, payment providers' logos), keeping each picture in a disk cache so that it is
 * downloaded once: a URL already in the cache is read from its file. As in ImageHelpLoadHelper the
 * picture is put into the texture (resized to the picture when asked), the callback gets the WWW,
 * and a new download is written to the cache on a worker thread. The callback also runs when the
 * download failed (the texture is then left as it was), so that a chain of loads goes on.
 * isLoadImg is true while no picture is loading; the views wait for it before closing a list.
 * One instance, on a persistent GameObject made at first use.
 */
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;

public class ImageLoadHelperTLMN : MonoBehaviour
{
    public delegate void OnFinishLoading(WWW www);

    /// <summary>
    /// Tag for trace log.
    /// </summary>
    public static readonly string TAG = "ImageLoadHelperTLMN";

    /// <summary>
    /// Folder of the cache, in the data folder.
    /// </summary>
    private const string CACHE_FOLDER = "ImageCache";

    private static ImageLoadHelperTLMN instance = null;

    public static ImageLoadHelperTLMN Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject(TAG).AddComponent<ImageLoadHelperTLMN>();
            }
            return instance;
        }
    }

    /// <summary>
    /// True while no picture is loading.
    /// </summary>
    public bool isLoadImg = true;

    /// <summary>
    /// Pictures loading now.
    /// </summary>
    private int loading;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    /// <summary>
    /// Puts the picture at url into texture, from the cache or else from the web.
    /// </summary>
    /// <param name="url">URL of the picture.</param>
    /// <param name="texture">Texture that shows it.</param>
    /// <param name="container">Object activated once the picture is in the texture; may be null.</param>
    /// <param name="willResize">Whether the texture takes the picture's size.</param>
    /// <param name="AsyncCallback">Called with the WWW at the end; may be null.</param>
    public void LoadFromCacheOrDownload(string url, UITexture texture, GameObject container = null, bool willResize = false, OnFinishLoading AsyncCallback = null)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        string localName = LocalName(url);
        loading++;
        isLoadImg = false;
        if (File.Exists(localName))
        {
            StartCoroutine(LoadImage("file://" + localName, null, texture, container, willResize, AsyncCallback));
        }
        else
        {
            StartCoroutine(LoadImage(url, localName, texture, container, willResize, AsyncCallback));
        }
    }

    /// <summary>
    /// The cache file of a URL: a hash of the whole URL, so that equal file names on other hosts
    /// or with other queries do not meet, and the URL's extension.
    /// </summary>
    private static string LocalName(string url)
    {
        string localDir = Path.Combine(Application.persistentDataPath, CACHE_FOLDER);
        if (!Directory.Exists(localDir))
        {
            Directory.CreateDirectory(localDir);
        }
        StringBuilder name = new StringBuilder();
        foreach (byte b in SHA1.HashData(Encoding.UTF8.GetBytes(url)))
        {
            name.Append(b.ToString("x2"));
        }
        int query = url.IndexOfAny(new char[] { '?', '#' });
        string extension = Path.GetExtension(query < 0 ? url : url.Substring(0, query));
        if (extension.Length > 5 || extension.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
        {
            extension = string.Empty;
        }
        return Path.Combine(localDir, name.ToString() + extension);
    }

    /// <summary>
    /// Loads the picture; localName is the cache file to write it to, null when it came from
    /// there.
    /// </summary>
    private IEnumerator LoadImage(string url, string localName, UITexture texture, GameObject container, bool willResize, OnFinishLoading AsyncCallback)
    {
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            if (texture != null)
            {
                LoadImageToTexture(www, texture, willResize);
                if (container != null)
                {
                    container.SetActive(true);
                }
            }
            if (localName != null)
            {
                Cache(localName, www.bytes);
            }
        }
        else
        {
            Debug.LogWarning(TAG + " " + url + ": " + www.error);
        }

        loading--;
        isLoadImg = loading == 0;
        if (AsyncCallback != null)
        {
            AsyncCallback(www);
        }
        www.Dispose();
    }

    /// <summary>
    /// Writes the picture to its cache file on a worker thread: first to a temporary file, which
    /// then takes the cache file's name, so that a reader never meets half a file.
    /// </summary>
    private void Cache(string localName, byte[] bytes)
    {
        ThreadPool.QueueUserWorkItem(o =>
        {
            try
            {
                string temp = localName + "." + Thread.CurrentThread.ManagedThreadId + ".tmp";
                File.WriteAllBytes(temp, bytes);
                File.Move(temp, localName, true);
            }
            catch (IOException e)
            {
                Debug.LogWarning(TAG + " cache " + localName + ": " + e.Message);
            }
        });
    }

    private void LoadImageToTexture(WWW www, UITexture texture, bool willResize)
    {
        texture.mainTexture = www.texture;
        if (willResize)
        {
            texture.width = www.texture.width;
            texture.height = www.texture.height;
        }
    }
}
