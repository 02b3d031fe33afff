// Stand-in for UnityEngine's MonoBehaviour: the base of scripts. The frame loop (Engine) calls the messages a
// script declares (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy,
// OnApplicationQuit); coroutines run on the Coroutines scheduler.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;    // Awake has run
        internal bool live;      // OnEnable has run and OnDisable has not since
        internal bool started;   // Start has run
        internal Messages.Table messages;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);

        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, routine, null);

        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, null, routine);

        public void StopAllCoroutines() => Coroutines.StopAll(this);

        public static void print(object message) => Debug.Log(message);
    }
}
