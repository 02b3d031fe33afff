/*
 * Base of the scripts at the root of a scene. It loads the next scene, either at once or in the
 * background until ActivateLoadedLevel lets it in, and answers the updaters that SceneController
 * sends about the connection and the session: the base versions do nothing, and each scene
 * overrides what it shows.
 */
using System.Collections.Generic;
using Network;
using UnityEngine;

namespace View
{
    public class SceneScript : ViewScript
    {
        /// <summary>
        /// The scene loading in the background, held back until ActivateLoadedLevel.
        /// </summary>
        private AsyncOperation loadingScene;

        protected void LoadLevel(string scene)
        {
            Application.LoadLevel(scene);
        }

        protected void LoadLevelUnActivation(string scene)
        {
            loadingScene = Application.LoadLevelAsync(scene);
            loadingScene.allowSceneActivation = false;
        }

        /// <summary>
        /// How far the background load is, 0 to 1; it stops at 0.9 until the scene is activated.
        /// </summary>
        public float GetLoadSceneProgress()
        {
            return loadingScene == null ? 0f : loadingScene.progress;
        }

        public void ActivateLoadedLevel()
        {
            if (loadingScene != null)
            {
                loadingScene.allowSceneActivation = true;
            }
        }

        /// <summary>
        /// Registers the updaters that SceneController sends on disconnects, reconnects and
        /// session losses.
        /// </summary>
        protected void RegisterReconnectUpdater()
        {
            RegisterUpdater(OpenReconnecting);
            RegisterUpdater(HideReconnecting);
            RegisterUpdater(OnReconnected);
            RegisterUpdater(OpenRetryPopup);
            RegisterUpdater(OpenLoadingProgress);
            RegisterUpdater(HideLoadingProgress);
            RegisterUpdater(OnAutoLoginSuccess);
            RegisterUpdater(ToHomeScene);
        }

        protected virtual void RegisterUpdaters()
        {
            RegisterReconnectUpdater();
        }

        protected virtual void OpenReconnecting(Dictionary<string, object> param)
        {
        }

        protected virtual void HideReconnecting(Dictionary<string, object> param)
        {
        }

        protected virtual void OnReconnected(Dictionary<string, object> param)
        {
        }

        protected virtual void OpenRetryPopup(Dictionary<string, object> param)
        {
        }

        protected virtual void OpenLoadingProgress(Dictionary<string, object> param)
        {
        }

        protected virtual void HideLoadingProgress(Dictionary<string, object> param)
        {
        }

        protected virtual void OnAutoLoginSuccess(Dictionary<string, object> param)
        {
        }

        protected virtual void ToHomeScene(Dictionary<string, object> param)
        {
        }

        protected virtual void OnApplicationQuit()
        {
            NetworkConnector.StopNetwork();
        }
    }
}
