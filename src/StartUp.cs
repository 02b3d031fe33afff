/*
 * Sets the AppsFlyer key and app id, registers conversion-data callbacks by object and method
 * name, tracks launch, logs the id.
 */
using UnityEngine;

public class StartUp : MonoBehaviour {

	// Use this for initialization
	void Start () {
		AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
		AppsFlyer.setAppID("YOUR_APP_ID");
		AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks","didReceiveConversionData","didReceiveConversionDataWithError");
		AppsFlyer.trackAppLaunch();
		print("AppsFlyerId = "+AppsFlyer.getAppsFlyerId());
	}
}
