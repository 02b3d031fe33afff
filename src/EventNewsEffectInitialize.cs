/*
 * Hosts the news panel. On Start it instantiates the news prefab under this object, anchors the
 * prefab's background to fill this object, runs the dialog feature effect on it and hands it the
 * spam-blocking background. The two buttons route through CreateKM_list and CreateKHMM_list, which
 * reuse that panel and open one of its two lists, rebuilding it first if it has been destroyed.
 * CallShowBgHideSpam briefly shows the spam-blocking background, and the static Instance lets
 * other scripts reach this object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class EventNewsEffectInitialize : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the last instance that woke; other scripts reach
    /// CallShowBgHideSpam through it.
    /// </summary>
    public static EventNewsEffectInitialize Instance;
    public UIButton btn_KM;
    public UIButton btn_KHMM;
    public GameObject prf_panel_News;
    public GameObject panelNews;
    public GameObject bgHideSpam;
    /// <summary>
    /// Holds the running ShowBgHideSpam coroutine so that a new call can stop it first.
    /// </summary>
    IEnumerator Thread;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        UIEventListener.Get(btn_KM.gameObject).onClick += CreateKM;
        UIEventListener.Get(btn_KHMM.gameObject).onClick += CreateKHMM;
        // The panel is built here with a null completion callback, so the first button press takes
        // the reuse branch in the list methods.
        panelNews = (GameObject)Instantiate(prf_panel_News, Vector3.zero, Quaternion.identity);
        panelNews.transform.parent = transform;
        panelNews.transform.localPosition = Vector3.zero;
        panelNews.transform.localScale = Vector3.one;
        Transform trans = panelNews.transform.FindChild("background");
        // Stretches the background to this object's bounds with zero margins; the back button's
        // anchors are refreshed afterwards so it lays out against the resized background.
        trans.GetComponent<UISprite>().SetAnchor(transform.gameObject, 0, 0, 0, 0);
        trans.GetComponent<UISprite>().UpdateAnchors();
        trans.transform.FindChild("btn_back").GetComponent<UISprite>().UpdateAnchors();
        Model.Helper.DialogHelper.FeatureEffect(trans.gameObject, new Vector3(0, 640, 0), null, 0.001f);
        View.NewsViewScript vit = panelNews.GetComponent<View.NewsViewScript>();
        vit.Bg_HideSpam = bgHideSpam;
    }

    public void CreateKM(GameObject sender)
    {
        CreateKM_list();
    }
    public void CreateKHMM(GameObject sender)
    {
        CreateKHMM_list();
    }

    public void CreateKM_list()
    {
        Model.Helper.SettingHelper.Sound.PlaySound(Model.Helper.SettingHelper.Sound.SoundId.ButtonClick);
        // Unity's overloaded null check is also true once the panel object has been destroyed, so
        // this branch rebuilds it with the same steps as Start and opens the list only in the
        // effect's callback.
        if (panelNews == null)
        {
            panelNews = (GameObject)Instantiate(prf_panel_News, Vector3.zero, Quaternion.identity);
            panelNews.transform.parent = transform;
            panelNews.transform.localPosition = Vector3.zero;
            panelNews.transform.localScale = Vector3.one;
            panelNews.transform.FindChild("background").GetComponent<UISprite>().SetAnchor(transform.gameObject, 0, 0, 0, 0);
            panelNews.transform.FindChild("background").GetComponent<UISprite>().UpdateAnchors();
            panelNews.transform.FindChild("background").transform.FindChild("btn_back").GetComponent<UISprite>().UpdateAnchors();
            Model.Helper.DialogHelper.FeatureEffect(panelNews.transform.FindChild("background").gameObject, new Vector3(0, 640, 0), () =>
            {
                panelNews.GetComponent<UIPanel>().alpha = 1;
                panelNews.GetComponent<View.NewsViewScript>().OpenListKM();
            }, 0.001f);
            panelNews.GetComponent<View.NewsViewScript>().Bg_HideSpam = bgHideSpam;
        }
        else
        {
            // Alpha is forced to 1 before opening, so the panel becomes visible again if it had
            // been faded out.
            panelNews.GetComponent<UIPanel>().alpha = 1;
            panelNews.GetComponent<View.NewsViewScript>().OpenListKM();
        }
    }
    public void CreateKHMM_list()
    {
        Model.Helper.SettingHelper.Sound.PlaySound(Model.Helper.SettingHelper.Sound.SoundId.ButtonClick);
        if (panelNews == null)
        {
            panelNews = (GameObject)Instantiate(prf_panel_News, Vector3.zero, Quaternion.identity);
            panelNews.transform.parent = transform;
            panelNews.transform.localPosition = Vector3.zero;
            panelNews.transform.localScale = Vector3.one;
            panelNews.transform.FindChild("background").GetComponent<UISprite>().SetAnchor(transform.gameObject, 0, 0, 0, 0);
            panelNews.transform.FindChild("background").GetComponent<UISprite>().UpdateAnchors();
            panelNews.transform.FindChild("background").transform.FindChild("btn_back").GetComponent<UISprite>().UpdateAnchors();
            Model.Helper.DialogHelper.FeatureEffect(panelNews.transform.FindChild("background").gameObject, new Vector3(0, 640, 0), () =>
            {
                panelNews.GetComponent<UIPanel>().alpha = 1;
                panelNews.GetComponent<View.NewsViewScript>().OpenListKHMM();
            }, 0.001f);
            panelNews.GetComponent<View.NewsViewScript>().Bg_HideSpam = bgHideSpam;
        }
        else
        {
            panelNews.GetComponent<UIPanel>().alpha = 1;
            panelNews.GetComponent<View.NewsViewScript>().OpenListKHMM();
        }
    }

    public void CallShowBgHideSpam()
    {
        // Stopping the earlier coroutine means rapid calls restart the 0.35 s window instead of
        // letting an older run hide the background early.
        if (Thread != null)
        {
            StopCoroutine(Thread);
        }
        Thread = ShowBgHideSpam();
        StartCoroutine(Thread);
    }

    public IEnumerator ShowBgHideSpam()
    {
        bgHideSpam.SetActive(true);
        yield return new WaitForSeconds(0.35f);
        // Example: calls at 0 s and 0.2 s keep the background shown until about 0.55 s.
        bgHideSpam.SetActive(false);

    }
}
