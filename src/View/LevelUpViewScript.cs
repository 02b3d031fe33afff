/*
 * Shows a level-up banner for three seconds when the controller reports a new level. Awake starts
 * a LevelUpController and registers ShowLevelUp as an updater. ShowLevelUp queues IEShowLevelUp
 * through RunViewScript, and the coroutine calls OnEnd at its end so the runner can continue.
 */
using System.Collections;
using System.Collections.Generic;
using Controller;
using UnityEngine;
using Model;
using Model.Helper;
using Model.Object;
using static Model.Helper.SettingHelper;

namespace View
{
    public class LevelUpViewScript : ViewScript
    {
        public GameObject objLevelUp;
        public UILabel lbl_levelUp;

        /// <summary>
        /// Keeps the most recent level-up coroutine; ShowLevelUp overwrites it on every call.
        /// </summary>
        private IEnumerator ienu;
        private IEnumeratorS ienus1;

        public LevelUpViewScript()
        {
        }

        void Awake()
        {
            // The controller is created in Awake so the push subscription exists before the first
            // frame.
            Controller = new LevelUpController();
            Controller.StartController(this);
            RegisterUpdater(ShowLevelUp);
        }

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            base.Update();
        }

        void ShowLevelUp(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd on_thread = new OnIEnumeratorEnd();
            ienu = IEShowLevelUp(param, on_thread);
            IEnumeratorS thread = new IEnumeratorS(ienu, on_thread);
            RunViewScript(thread);
        }

        IEnumerator IEShowLevelUp(Dictionary<string, object> param, OnIEnumeratorEnd end)
        {
            // A destroyed view skips the banner but still reports OnEnd.
            if (!isdestroyed)
            {
                SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.SFX_level);
                // The parameter must be a boxed int, or the cast throws.
                int Level = (int)param["Level"];
                lbl_levelUp.text = Level.ToString();
                objLevelUp.SetActive(true);

                yield return new WaitForSeconds(3);
                // The banner is hidden after three seconds.
                objLevelUp.SetActive(false);
                yield return null;
            }

            end.OnEnd(this);
        }

    }
}
