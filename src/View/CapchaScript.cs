/*
 * Shows a captcha image. LoadCapcha shows the loading texture and sends a request through the
 * controller. The controller's updaters then return either a URL or an error. A URL starts a
 * coroutine that downloads the image with WWW and, on success, replaces the loading texture with
 * the image. The gettingCapcha flag blocks repeat requests until the download ends or an error
 * arrives. The www field is shared by the download, the timeout reload, cleanup and per-frame
 * progress logging.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model.Object;
using Controller;

namespace View {

	/// <summary>
	/// Capcha script. Responsible for getting capcha image, display and clear time load failed. Reload image when failed.
	/// </summary>
	public class CapchaScript : ViewScript {
	
		public UITexture CapchaLoading;
		public UITexture CapchaDisplay;
		/// <summary>
		/// Handle of the running download coroutine, kept so LoadCapcha and ClearWWWAndReload can
		/// stop it.
		/// </summary>
		private Coroutine downloadIE;
		private WWW www;
		private IEnumerator ienu;
		private IEnumeratorS ienus;
		private bool gettingCapcha = false;
		
		void Awake() {
			Controller = new CapchaController();
			Controller.StartController(this);
			RegisterUpdater(new UIUpdateEvent(UpdateCapchaURL));
			RegisterUpdater(new UIUpdateEvent(UpdateCapchaError));
		}
		
		public void HideCapchaDisplay() {
			CapchaDisplay.gameObject.SetActive(false);
			CapchaLoading.gameObject.SetActive(true);
		}
		
		public void LoadCapcha() {
			// Returns while a request or download is in progress, so repeated calls send only one
			// request.
			if(gettingCapcha) {
				return;
			}
			if(downloadIE != null) {
				StopCoroutine(downloadIE);
			}
			CapchaLoading.gameObject.SetActive(true);
			CapchaDisplay.gameObject.SetActive(false);
			Controller.OnHandleEvent("SendLGI9", null);
			// The flag is cleared when DownloadCapcha finishes or when UpdateCapchaError runs.
			gettingCapcha = true;
		}
		
		/// <summary>
		/// Updates the capcha URL.
		/// the EventSystemFlashPHP updater
		/// </summary>
		/// <param name='param'>
		/// Parameter.
		/// </param>
		public void UpdateCapchaURL(Dictionary<string, object> param) {
			string url = (string) param["url"];

			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			// StartDownloadIE only launches the download coroutine and calls end.OnEnd one frame
			// later, so the wrapped script does not wait for the image.
			ienu = StartDownloadIE(url, end);
			ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus, false);
		}

		private void StartDownload(string url) {
			downloadIE = StartCoroutine(DownloadCapcha(url));
		}
		
		IEnumerator StartDownloadIE(string url, OnIEnumeratorEnd end) {
			if(!isdestroyed) {
				StartDownload(url);
			}
			
			yield return null;
			end.OnEnd(this);
		}
		
		IEnumerator DownloadCapcha(string url) {
			if(!isdestroyed) {
				www = new WWW(url);
				yield return www;
				
				// On error the loading texture stays visible. In both cases the WWW is disposed
				// and the flag is cleared, so LoadCapcha can run again.
				if (www.error != null && www.error != string.Empty) {
				} else {
					CapchaDisplay.gameObject.SetActive(true);
					CapchaLoading.gameObject.SetActive(false);
					CapchaDisplay.mainTexture = www.texture;
				}
				ClearWWW();
			}
			gettingCapcha = false;
			yield return null;
		}
		
		public void UpdateCapchaError(Dictionary<string, object> param) {
			Debug.Log("CapchaScript: Update Error");
			gettingCapcha = false;
		}
		
		/// <summary>
		/// Starts the timeout.
		/// Explicitly clear www when time out.
		/// </summary>
		/// <returns>
		/// The timeout.
		/// </returns>
		/// <param name='timeout'>
		/// Timeout.
		/// </param>
		public IEnumerator StartTimeout(float timeout, string url) {
			yield return new WaitForSeconds(timeout);

			// After the delay, a still-pending download is dropped and restarted with the same
			// URL.
			ClearWWWAndReload(url);
		}
		
		public void ClearWWWAndReload(string url) {
			// ClearWWW nulls www once a download completes, so a timeout that fires after
			// completion does nothing.
			if(www != null) {
				StopCoroutine(downloadIE);
				www.Dispose();
				www = null;
				StartDownload(url);
			}
		}
		
		public void ClearWWW() {
			if(www != null) {
				www.Dispose();
				www = null;
			}
		}
		
		private void LogToPhoneUpdater(Dictionary<string, object> param) {
			string msg = (string) param["msg"];
			LogToPhoneScreen(msg);
		}

		private void LogToPhoneScreen(string msg) {
			string text = msg + " *+* " + System.DateTime.Now.Ticks;

			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			ienu = NGUIDebugLogToScreen(text, end);
			ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus, false);
		}

		IEnumerator NGUIDebugLogToScreen(string msg, OnIEnumeratorEnd end) {
			yield return null;
			end.OnEnd(this);
		}

		IEnumerator NGUIDebugClear() {
			NGUIDebug.Clear();
			yield return null;
		}

		void Update() {
			base.Update();
			// Logs progress every frame between creating the WWW and clearing it.
			if(www != null) {
				Debug.Log("WWW progress: " + www.progress);
				LogToPhoneScreen("WWW progress: " + www.progress);
			}
		}
	}
}
