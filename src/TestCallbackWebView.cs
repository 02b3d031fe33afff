/*
 * Tests web-view messaging. Awake registers the "cods" URL scheme on a UniWebView and subscribes a
 * handler that logs each received message's arguments and then hides the view. Start asks the
 * native plugin to load a test page in an 800 by 600 view, passing this object's name and
 * "HandleMessageiOS" as the target. That method logs the message it receives and removes the
 * plugin's web view.
 */
using UnityEngine;

public class TestCallbackWebView : MonoBehaviour {

    public UniWebView web;

	// Use this for initialization

    void Awake() {
        web.AddUrlScheme("cods");
        web.OnReceivedMessage += OnMessage;
    }

	void Start () {
        Debug.LogError(name);

        CallPlugin.loadWebviewHandleLink(name, "HandleMessageiOS", "http://203.0.113.10/TestMessage.html", 0, 0, 800, 600);

        NGUIDebug.Log("NEW VER.");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMessage(UniWebView uniweb, UniWebViewMessage msg)
    {
        Debug.LogError("Message : " + msg.rawMessage);
        System.Collections.Generic.Dictionary<string, string> dic = msg.args;

        foreach (string key in dic.Keys)
        {
            NGUIDebug.Log(key + " - " + msg.args[key]);
        }
        web.Hide();
    }

    void HandleMessageiOS(string message)
    {
        NGUIDebug.Log("MESSAGE : " + message);

        CallPlugin.removeWebview();
    }
}
