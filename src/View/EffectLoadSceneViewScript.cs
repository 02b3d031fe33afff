/*
 * Drives the loading overlay shown across scene changes. OpenEffect fades the overlay in and shows
 * a random localized tip. It may wait for a background asset bundle, and then Progressbar fills
 * the bar to 0.19 and sets isFinish. From then on, Update polls the current scene's loader each
 * frame and maps its progress into the upper part of the bar. Once that progress reaches 0.9,
 * waitingLoadScene nudges the bar and activates the loaded level, while Start runs CloseEffect,
 * which shows the cached tip again and fades the overlay out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model.Helper;

namespace View
{
    public class EffectLoadSceneViewScript : ViewScript
    {
        public static EffectLoadSceneViewScript Instance;

        public GameObject objLoading;
        public UIProgressBar progress;

        public UILabel lbl_TrickLoading;
        public UISprite bar_Tricks;

        public UILabel LoadingProcessLabel;

        /// <summary>
        /// Turns on per-frame polling in Update. It is cleared before waitingLoadScene starts, so
        /// that coroutine runs only once per load.
        /// </summary>
        private bool isFinish = false;


        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            isFinish = false;
            StartCoroutine(CloseEffect());
        }


        void Update()
        {
            if (isFinish)
            {
                CheckSceneAndActive();
            }
        }


        void RandomTrickLoading()
        {
            // Random.Range with ints excludes the upper bound, so the key runs from tricks_66 to
            // tricks_120. It is cached so CloseEffect can show the same tip.
            int n = Random.Range(66, 121);
            var id = "tricks_" + n;
            CacheDataHelper.CACHE_TRICK = id;
            this.lbl_TrickLoading.text = LangHelper.GetText(id);
            this.bar_Tricks.transform.localScale = new Vector3(0f, 1f, 1f);
            // The bar appears only when the key has non-empty localized text.
            this.bar_Tricks.gameObject.SetActive(this.lbl_TrickLoading.text.Length > 0);
            DG.Tweening.TweenSettingsExtensions.SetEase<DG.Tweening.Tweener>(DG.Tweening.ShortcutExtensions.DOScaleX(this.bar_Tricks.transform, 1f, 0.2f), DG.Tweening.Ease.OutBack);
        }

        void CheckSceneAndActive()
        {
            string Scene = Application.loadedLevelName;
            switch (Scene)
            {
                case "HomeScene":
                    // Maps loader progress p to 0.3 + 0.7p, so p = 0.5 shows 0.65 and the 0.9
                    // threshold shows 0.93. In any other scene nothing happens here, and polling
                    // continues every frame.
                    progress.value = HomeScript.Instance.GetLoadSceneProgress() * 0.7f + 0.3f;
                    if (HomeScript.Instance.GetLoadSceneProgress() >= 0.9f)
                    {
                        isFinish = false;
                        StartCoroutine(waitingLoadScene());
                    }
                    break;
                case "MainGame":
                    progress.value = LobbyViewScript.Instance.GetLoadSceneProgress() * 0.7f + 0.3f;
                    if (LobbyViewScript.Instance.GetLoadSceneProgress() >= 0.9f)
                    {
                        isFinish = false;
                        StartCoroutine(waitingLoadScene());
                    }
                    break;
                case "XocDia":
                    progress.value = BettingViewScript.Instance.GetLoadSceneProgress() * 0.7f + 0.3f;
                    if (BettingViewScript.Instance.GetLoadSceneProgress() >= 0.9f)
                    {
                        isFinish = false;
                        StartCoroutine(waitingLoadScene());
                    }
                    break;
            }
        }

        /// <summary>
        /// The whole lead-in takes about 0.2 s before the bar starts moving.
        /// </summary>
        public IEnumerator OpenEffect(string url = null, DG.Tweening.TweenCallback load_success = null)
        {
            bar_Tricks.gameObject.SetActive(false);
            TweenAlpha.Begin(gameObject, 0.5f, 1f);
            this.progress.gameObject.SetActive(true);
            progress.value = 0f;
            yield return new WaitForSeconds(0.15f);
            RandomTrickLoading();
            yield return new WaitForSeconds(0.05f);
            if (url == null)
            {
                // Without a url the bundle wait is skipped and the bar fills straight away.
                StartCoroutine(Progressbar());
            }
            else
            {
                StartCoroutine(LoadAssetBundle(url, load_success));
            }
            yield return null;
        }

        /// <summary>
        /// Takes about 0.7 s in all: 0.2 s showing the cached tip, then the fade, then hiding the
        /// bar and finally the overlay. It also clears the cached auto-login flag.
        /// </summary>
        public IEnumerator CloseEffect()
        {
            bar_Tricks.transform.localScale = new Vector3(1f, 1f, 1f);
            this.lbl_TrickLoading.text = Model.Helper.LangHelper.GetText(Model.Helper.CacheDataHelper.CACHE_TRICK);
            this.bar_Tricks.gameObject.SetActive(this.lbl_TrickLoading.text.Length > 0);

            yield return new WaitForSeconds(0.2f);
            TweenAlpha.Begin(gameObject, 1f, 0f);
            yield return new WaitForSeconds(0.15f);
            this.progress.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.35f);
            objLoading.SetActive(false);
            CacheDataHelper.AUTO_LOGIN = false;
            yield break;
        }

        IEnumerator Progressbar()
        {
            progress.value = 0.0f;
            // Twenty steps of 0.01 at 0.025 s each bring the bar to 0.19 in about half a second
            // before polling takes over.
            for (int i = 0; i < 20; ++i)
            {
                this.progress.value = i * 0.01f;
                yield return new WaitForSeconds(0.025f);
            }
            isFinish = true;
            yield return null;
        }

        IEnumerator LoadAssetBundle(string url, DG.Tweening.TweenCallback load_success)
        {
            if (!LoadAssetBundleBackground.Instance.isDone)
            {
                LoadingProcessLabel.alpha = 1.0f;
                Debug.LogError("GAMEID : " + PlayerPrefs.GetString("GameId"));
                Debug.LogError("TRY TO LOAD : " + url);
                while (!LoadAssetBundleBackground.Instance.isDone)
                {
                    // Yielding first means the label and bar update once per frame with the
                    // loader's current fraction; for example, 0.42 shows 42%.
                    yield return null;
                    LoadingProcessLabel.text = Mathf.RoundToInt(LoadAssetBundleBackground.Instance.progress_value * 100.0f).ToString() + "%";
                    progress.value = LoadAssetBundleBackground.Instance.progress_value;
                    Debug.LogError("LOADING");
                }
                // In both branches load_success runs only once the bundle is done, and before the
                // bar fill.
                if (load_success != null)
                    load_success();
                StartCoroutine(Progressbar());
            }
            else
            {
                if (load_success != null)
                    load_success();
                StartCoroutine(Progressbar());
            }
            yield return null;
        }

        IEnumerator waitingLoadScene()
        {

            // Thirty steps of 0.002 add 0.06 over roughly 0.6 s, so 0.93 becomes 0.99 just before
            // the level is activated.
            for (int i = 0; i < 30; ++i)
            {
                this.progress.value += 0.002f;
                yield return new WaitForSeconds(0.02f);
            }
            string Scene = Application.loadedLevelName;
            switch (Scene)
            {
                case "HomeScene":
                    HomeScript.Instance.ActivateLoadedLevel();
                    break;
                case "MainGame":
                    LobbyViewScript.Instance.ActivateLoadedLevel();
                    break;
                case "XocDia":
                    BettingViewScript.Instance.ActivateLoadedLevel();
                    break;
            }
        }

    }
}
