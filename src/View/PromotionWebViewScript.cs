/*
 * Shows promotion content in a panel, either as a web page in a UniWebView placed inside the
 * panel's frame or as scrollable text. Opening a link slides the panel in and then loads the page
 * once the effect ends. A load-complete handler hides the spinner and shows the page. Back, or the
 * app being paused, hides and destroys the web view component, and resuming with the panel still
 * visible closes it.
 */
using UnityEngine;
using Model.Helper;
using System.Collections.Generic;

namespace View
{
	public class PromotionWebViewScript : ViewScript{
		
		public GameObject WebViewWidget, objLblContent;
		public UILabel Title,LabelContent;
		public UIWidget ContentBg;
		public UITexture MainBackground;
		public GameObject BackButton;
		public GameObject Loading;
		int type;
		List<string> urls;
		string link;
		/// <summary>
		/// Created on first use and destroyed on close. Unity's null check is true after Destroy,
		/// so the next open adds a new component.
		/// </summary>
		UniWebView uniweb;
		List<GameObject> LinkList = new List<GameObject>();
		void Awake()
		{
			EventDelegate.Add(BackButton.GetComponent<UIButton>().onClick,Back_Click);
		}
		
		// Use this for initialization
		void Start ()
		{
			
		}
		
		protected override void OnDestroy ()
		{
			base.OnDestroy ();
		}
		
		public static PromotionWebViewScript GetInstance()
		{
			return WebviewIntialize.Instance.GetWebview();
		}
		
		public void OpenPromotionWebView_Click(string title, string url)
		{
			Loading.gameObject.SetActive(true );
			if(!url.StartsWith("http://") && !url.StartsWith("https://"))
			{
				url = "http://" + url;
			}
			link = url;
			// The page load is passed as the effect's completion callback, so the web view only
			// appears after the panel has slid into place.
			DialogHelper.FeatureEffect (MainBackground.gameObject, Vector3.zero, OpenLink_Click, 0.3f);
			WebViewWidget.GetComponent<UIPanel>().alpha = 1;
			// Titles longer than 30 characters are cut to 30 and "..." is added, so a 40-character
			// title becomes 33 characters.
			if(title.Length > 30)
			{
				title = title.Substring(0, 30) + "...";
			}
			Title.text = title.ToUpper();
			objLblContent.gameObject.SetActive(false);
		}

		public void OpenContent(string title)
		{
			DialogHelper.FeatureEffect (MainBackground.gameObject, Vector3.zero);
			Loading.gameObject.SetActive(true );
			WebViewWidget.GetComponent<UIPanel>().alpha = 1;
			if(title.Length > 30)
			{
				title = title.Substring(0, 30) + "...";
			}
			objLblContent.gameObject.SetActive(true);
			Title.text = title.ToUpper();
		}

		public void SetDataConten(string content)
		{
			Loading.gameObject.SetActive(false );
			LabelContent.text =content;
			// Finds the scroll view by the child name "Scroll View" and resets it, so new text
			// starts scrolled to the top.
			objLblContent.transform.FindChild("Scroll View").GetComponent<UIScrollView>().ResetPosition();

		}
		
		
		public void OpenLink_Click()
		{
			// Converts the frame's design units to screen pixels. With a 1920-pixel screen and a
			// 960-unit background, the ratio is 2, so the left margin of 32 becomes 64 pixels.
			float screen_ratio_w = (float)Screen.width / (float)MainBackground.width;
			float screen_ratio_h = (float)Screen.height / (float)MainBackground.height;
			int left = Mathf.RoundToInt( 32f * screen_ratio_w);
			int top = Mathf.RoundToInt(92f * screen_ratio_h);
			int bottom = Mathf.RoundToInt(46f * screen_ratio_h);
			int right = Mathf.RoundToInt(ContentBg.width * screen_ratio_w);
			int height = Mathf.RoundToInt(ContentBg.height * screen_ratio_h);
			NGUIDebug.Clear ();
			if (uniweb == null) {
				uniweb = gameObject.AddComponent<UniWebView>();
				uniweb.OnLoadComplete += OnCompleteLoading;
			}
			// The insets are passed as top, left, bottom, left, so the right margin uses the left
			// value.
			uniweb.insets = new UniWebViewEdgeInsets(top ,left, bottom, left);
			uniweb.url = link;
			uniweb.Load();
				
		}
		
		private void OnCompleteLoading(UniWebView webview, bool success, string errMsg)
		{
			// The page is shown whether or not the load succeeded.
			Loading.gameObject.SetActive(false );
			webview.Show();
		}

		public void Back_Click()
		{
			SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
			DialogHelper.FeatureEffect( MainBackground.gameObject, new Vector3(0,-640,0), OnCompleteClose);

			// The native web view is hidden at once, while the panel slides down and is hidden in
			// OnCompleteClose.
			if (uniweb != null) {
				uniweb.Hide ();
				Destroy (uniweb);		
			}
		}

		public void OnCompleteClose()
		{
			WebViewWidget.GetComponent<UIPanel>().alpha = 0;
			Loading.gameObject.SetActive(false );
			objLblContent.gameObject.SetActive(false);
		}

		void OnApplicationPause(bool pauseStatus) {
			if (pauseStatus) {
				
				if (uniweb != null) {
					uniweb.Hide ();
					Destroy (uniweb);		
				}
			} else {
				
				// On resume, a panel that is still visible is closed, since its web view was
				// destroyed when the app paused.
				if (WebViewWidget.GetComponent<UIPanel>().alpha > 0) {
					Back_Click ();
				}
			}
		}
	}
}
