/*
 * Runs coroutines on Unity's main thread when they are handed in from any thread, and forwards the
 * Escape key to the most recently attached IEscapable. A single instance lives on a persistent
 * GameObject, and Awake records the id of the thread it runs on. ExecuteIEnumerator starts a
 * coroutine at once when called on that thread; from any other thread it adds the coroutine to a
 * locked list, which Update drains once per frame. The escapable list works as a stack: Attach
 * pushes an item, or moves it to the top, and Escape notifies only the top item.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using System;
using Model.Interface;

namespace Model.Helper
{
    public class MonoBehaviourHelper : MonoBehaviour
    {
        /// <summary>
        /// Tag for trace log.
        /// </summary>
        public static readonly string TAG = "MonoBehaviourHelper";

        /// <summary>
        /// Singleton instance of MonoBehaviourHelper.
        /// </summary>
        private static MonoBehaviourHelper instance = null;

        /// <summary>
        /// The Unity Thread Id.
        /// </summary>
        private static int UnityThreadId = 0;

        /// <summary>
        /// The _Is Escapable in custom UI Management.
        /// </summary>
        private List<IEscapable> IEscapableMng = new List<IEscapable>();
        /// <summary>
        /// Coroutines queued from other threads; every access holds a lock on the list, and Update
        /// starts and clears the whole list each frame in the order the coroutines were added.
        /// </summary>
        private List<IEnumerator> IEnumeratorMng = new List<IEnumerator>();

        /// <summary>
        /// Constructor of class
        /// </summary>
        static MonoBehaviourHelper()
        {
            // Create helper if it was not initialized yet.
            if (instance == null)
            {
                // The first touch of this class runs this constructor, so that touch must happen
                // on the main thread: the GameObject is created there, and AddComponent runs
                // Awake, which records the current thread as the Unity thread.
                instance = new GameObject("RunTaskOnUI").AddComponent<MonoBehaviourHelper>();
            }
        }
        public static MonoBehaviourHelper Instance
        {
            get
            {
                return MonoBehaviourHelper.instance;
            }
        }
        /// <summary>
        /// Initialize this instance.
        /// </summary>
        public void Init()
        {
            // Do nothing. This method was created for checking.
        }

        /// <summary>
        /// Awake this instance.
        /// </summary>
        private void Awake()
        {
            // Prevent destroying when new scene is load and this game object in the scene is destroyed.
            DontDestroyOnLoad(gameObject);
            // Pointing instance at this component means that any later copy of the component takes
            // over the singleton.
            instance = this;
            UnityThreadId = System.Threading.Thread.CurrentThread.GetHashCode();
        }

        /// <summary>
        /// Executing Update event because it must run on Main Thread.
        /// In Update, it scan the task queue and execute each task.
        /// </summary>
        void Update()
        {


            #region for Android back_button
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                lock (IEscapableMng)
                {
                    // Only the last attached escapable is notified. The lock is reentrant, so
                    // OnEscape may call DetachIEscapable on the same thread without blocking.
                    if (this.IEscapableMng.Count > 0)
                    {
                        // The Last item in List when the user escaped.
                        IEscapable escapable = this.IEscapableMng[this.IEscapableMng.Count - 1];
                        escapable.OnEscape();
                    }
                }
            }
            #endregion

            lock (IEnumeratorMng)
            {
                if (this.IEnumeratorMng.Count > 0)
                {
                    // Starting coroutines from a copy matters because StartCoroutine runs each
                    // body up to its first yield right away. If that code calls KillCoroutine, it
                    // changes the list, which would break a foreach over the list itself.
                    IEnumerator[] temp = new IEnumerator[IEnumeratorMng.Count];
                    this.IEnumeratorMng.CopyTo(temp);
                    foreach (IEnumerator ienu in temp)
                    {
                        var itemCoroutine = StartCoroutine(ienu);
                    }
                    IEnumeratorMng.Clear();
                    // Wakes any thread that is waiting on this list through Monitor.Wait, now that
                    // the list is empty.
                    Monitor.PulseAll(IEnumeratorMng);
                }

            }

        }
        public void ExecuteIEnumerator(IEnumerator coroutine)
        {
            int thId = Thread.CurrentThread.GetHashCode();

            // On the Unity thread the coroutine starts at once, running up to its first yield
            // before this call returns. From other threads it waits for the next Update.
            if (thId == UnityThreadId)
            {
                StartCoroutine(coroutine);
                return;
            }
            lock (IEnumeratorMng)
            {
                IEnumeratorMng.Add(coroutine);
            }
        }
        /// <summary>
        /// Pops the IEnumerator to start Coroutine
        /// </summary>
        /// <returns>IEnumerator</returns>
        IEnumerator PopIEnumerator()
        {
            // Expects a non-empty list; when the list is empty, index 0 throws
            // ArgumentOutOfRangeException.
            var itemPop = this.IEnumeratorMng[0];
            this.IEnumeratorMng.RemoveAt(0);
            return itemPop;
        }
        public void KillCoroutine(IEnumerator ienu)
        {
            // StopCoroutine covers a coroutine that is already running, and removing it from the
            // list covers one still waiting for Update.
            lock (IEnumeratorMng)
            {
                IEnumeratorMng.Remove(ienu);
            }
            if (Thread.CurrentThread.GetHashCode() == UnityThreadId)
            {
                StopCoroutine(ienu);
            }
        }

        /// <summary>
        /// Attaches the IEscapable character. 
        /// </summary>
        /// <param name="escapable">Escapable.</param>
        public void AttachIEscapable(IEscapable escapable)
        {
            lock (IEscapableMng)
            {
                // Removing first keeps each escapable in the list once and moves it to the top;
                // attaching A, then B, then A leaves [B, A].
                if (this.IEscapableMng.Contains(escapable))
                {
                    this.IEscapableMng.Remove(escapable);
                }
                this.IEscapableMng.Add(escapable);
            }
        }
        
        /// <summary>
        /// Detaches the I escapable.
        /// </summary>
        /// <param name="escapable">Escapable.</param>
        public void DetachIEscapable(IEscapable escapable)
        {
            lock (IEscapableMng)
            {
                if (this.IEscapableMng.Contains(escapable))
                {
                    this.IEscapableMng.Remove(escapable);
                }
            }
        }
        /// <summary>
        /// This method will run when the applicaiton was quit
        /// </summary>
        private void OnApplicationQuit()
        {
            // Destroys the helper's GameObject when the application quits.
            Destroy(gameObject);
        }
    }
}
