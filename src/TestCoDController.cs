/*
 * Runs the helper setup steps in order when the scene awakes, then starts networking if it is not
 * already connected.
 */
using UnityEngine;
using Network;
using Model.Helper;

public class TestCoDController : View.SceneScript {

    void Awake() {

        ClientHelper.InitHelper();

        LangHelper.InitHelper();

        SettingHelper.Instance.InitHelper();

        MonoBehaviourHelper.Instance.Init();

        if (!NetworkConnector.IsNetworkConnected()) {
            NetworkConnector.StartNetwork();
        }
    }
}
