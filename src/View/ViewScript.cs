/*
 * Base of every view: a MonoBehaviour that implements IView for its Controller. Updaters are
 * registered by their method's name and OnUpdateUI calls them by that name; "RunViewScript" runs
 * the routine in param["ienumerator"] on this view, after the earlier sequential ones when
 * param["seq_exe"] is true. OnDestroy marks the view destroyed and tells the controller.
 */
using System.Collections;
using System.Collections.Generic;
using Model.Helper;
using Model.Interface;
using Model.Object;
using UnityEngine;
using Utilities;

namespace View
{
    public class ViewScript : MonoBehaviour, IView
    {
        private const string TAG = "ViewScript";

        public delegate void UIUpdateEvent(Dictionary<string, object> param);

        /// <summary>
        /// Updaters by method name.
        /// </summary>
        private readonly Dictionary<string, UIUpdateEvent> updaters = new Dictionary<string, UIUpdateEvent>();

        /// <summary>
        /// Sequential routines waiting for the one before them to end.
        /// </summary>
        private readonly Queue<IEnumeratorS> sequence = new Queue<IEnumeratorS>();
        private bool sequenceRunning;

        protected bool isdestroyed;

        public IController Controller { get; set; }

        public bool IsDestroyed
        {
            get
            {
                lock (this)
                {
                    return isdestroyed;
                }
            }
            set
            {
                lock (this)
                {
                    isdestroyed = value;
                }
            }
        }

        protected void RegisterUpdater(UIUpdateEvent updater)
        {
            updaters[updater.Method.Name] = updater;
        }

        public void OnUpdateUI(string Function, Dictionary<string, object> Params)
        {
            if (Function == "RunViewScript")
            {
                RunViewScript((IEnumeratorS)Params["ienumerator"], (bool)Params["seq_exe"]);
            }
            else if (updaters.ContainsKey(Function))
            {
                updaters[Function](Params);
            }
            else
            {
                Logger.LogError(TAG, GetType().Name + " has not registered updater: " + Function);
            }
        }

        /// <summary>
        /// Runs the routine as a coroutine of this view from the next frame on, after the caller's
        /// own work (views destroy old rows after asking for new ones). A sequential one starts only
        /// after every sequential one before it has called its OnIEnumeratorEnd.OnEnd. It may be
        /// called from any thread (the table's pushes and responses are handled off the main
        /// thread): the routine is started on the main thread, through MonoBehaviourHelper.
        /// </summary>
        public void RunViewScript(IEnumeratorS ienumerator, bool sequential = false)
        {
            MonoBehaviourHelper.Instance.ExecuteIEnumerator(StartOnMainThread(ienumerator, sequential));
        }

        private IEnumerator StartOnMainThread(IEnumeratorS ienumerator, bool sequential)
        {
            if (IsDestroyed)
            {
                yield break;
            }
            if (!sequential)
            {
                StartCoroutine(NextFrame(ienumerator.Routine));
                yield break;
            }
            sequence.Enqueue(ienumerator);
            if (!sequenceRunning)
            {
                sequenceRunning = true;
                StartCoroutine(RunSequence());
            }
        }

        private IEnumerator NextFrame(IEnumerator routine)
        {
            yield return null;
            yield return routine;
        }

        private IEnumerator RunSequence()
        {
            while (sequence.Count > 0)
            {
                IEnumeratorS next = sequence.Dequeue();
                StartCoroutine(next.Routine);
                while (!next.End.IsEnded)
                {
                    yield return null;
                }
            }
            sequenceRunning = false;
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        protected virtual void OnDestroy()
        {
            IsDestroyed = true;
            if (Controller != null)
            {
                Controller.OnHandleEvent("OnDestroy", null);
            }
        }
    }
}
