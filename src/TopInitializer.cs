/*
 * Creates the top panel on the first click of BtnTop and reopens it afterward. Creation also
 * spawns a container under ContainerTopHolder, anchors it to the viewport, and passes its widget,
 * scroll view and items to the panel. The panel is opened after 0.05 seconds.
 */
using UnityEngine;
using System.Collections;
using View;

public class TopInitializer : MonoBehaviour {

    public UIViewport viewPort;
    public GameObject BtnTop;
    public GameObject PanelTopPrf;
    public GameObject ContainerTopPrf;
    public GameObject ContainerTopHolder;

    private PanelTopScript topScript;

    void Awake() {
        UIEventListener.Get(BtnTop).onClick += OpenTop;
    }

    public void OpenTop(GameObject sender) {
        if (topScript == null) {
            StartCoroutine(Instantiate());
        }
        else {
            topScript.Open();
        }
    }

    IEnumerator Instantiate() {

        topScript = NGUITools.AddChild(this.gameObject, PanelTopPrf).GetComponent<PanelTopScript>();
        ContainerTopScript cFS = NGUITools.AddChild(ContainerTopHolder, ContainerTopPrf).GetComponent<ContainerTopScript>();
        
        UIWidget cfsWidget = cFS.GetComponent<UIWidget>();
        cfsWidget.SetAnchor(viewPort.transform);

        topScript.ViewPort = viewPort;
        topScript.ContainerTop = cFS.GetComponent<UIWidget>();
        topScript.ScrollView = cFS.ScrollView;
        topScript.TopItems = cFS.TopItems;
        // topScript is assigned before this delay, so a second click during the delay calls Open
        // directly.
        yield return new WaitForSeconds(0.05f);
        topScript.Open();
    }
}
