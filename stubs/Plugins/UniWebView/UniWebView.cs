// Stand-in for the UniWebView plug-in: no web view is drawn; Load fetches the page with one HttpClient in the
// background and raises OnLoadComplete from Update (on the main thread); Show and Hide only log.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);

    private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

    private readonly List<string> schemes = new List<string>();

    private Task<string> loading;

    public event LoadCompleteDelegate OnLoadComplete;

    /// <summary>Raised for a link of an added url scheme; no page runs here, so nothing raises it.</summary>
    public event ReceivedMessageDelegate OnReceivedMessage;

    public string url;

    public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);

    public void Load()
    {
        string address = url;
        loading = Task.Run(async () =>
        {
            using (HttpResponseMessage response = await client.GetAsync(address))
            {
                return response.IsSuccessStatusCode ? null : "HTTP " + (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        });
    }

    public void Show()
    {
        Debug.Log("UniWebView: show " + url);
    }

    public void Hide()
    {
        Debug.Log("UniWebView: hide " + url);
    }

    public void AddUrlScheme(string scheme)
    {
        if (!schemes.Contains(scheme))
        {
            schemes.Add(scheme);
        }
    }

    private void Update()
    {
        if (loading == null || !loading.IsCompleted)
        {
            return;
        }
        Task<string> done = loading;
        loading = null;
        string error = done.IsFaulted ? done.Exception.GetBaseException().Message : done.IsCanceled ? "timed out" : done.Result;
        if (OnLoadComplete != null)
        {
            OnLoadComplete(this, error == null, error);
        }
    }
}
