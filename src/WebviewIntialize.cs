/*
 * Creates the promotion web view from the obj_Webview prefab the first time GetWebview is called,
 * parents it under this object at unit scale, and returns that same instance on later calls.
 */
using UnityEngine;

public class WebviewIntialize : MonoBehaviour
{
	public static WebviewIntialize Instance;
	public GameObject obj_Webview;
	View.PromotionWebViewScript webview;

	void Awake ()
	{
		Instance = this;
	}
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public View.PromotionWebViewScript GetWebview ()
	{

		if (webview == null) {

			GameObject webviewScript = Instantiate (obj_Webview) as GameObject;
			webview = webviewScript.GetComponent<View.PromotionWebViewScript> ();
			webview.transform.parent = this.transform;
			webview.transform.localScale = Vector3.one;
		}
		return webview;
	}
}
