// Stand-in for UnityEngine's Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame and AsyncOperation,
// and the scheduler that runs coroutines: StartCoroutine runs a routine at once up to its first yield; it resumes
// after null (next frame), WaitForSeconds (game time), WaitForEndOfFrame (end of the frame), WWW/AsyncOperation
// (when done), a Coroutine (when it ends); a yielded IEnumerator runs as a sub-routine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waitingFor;
        internal int frame, endTick;
        internal float until;
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        static int endTick;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null");
                return null;
            }
            if (owner.go is null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            running.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingFor = y;
                c.frame = Time.frameCount;
                c.endTick = endTick;
                c.until = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.waitingFor)
            {
                case WaitForEndOfFrame _: return endOfFrame && c.endTick < endTick;
                case WaitForSeconds _: return !endOfFrame && c.frame < Time.frameCount && Time.time >= c.until;
                case WWW w: return !endOfFrame && w.isDone;
                case AsyncOperation a: return !endOfFrame && a.isDone;
                case Coroutine o: return !endOfFrame && o.done;
                default: return !endOfFrame && c.frame < Time.frameCount;
            }
        }

        // Resumes the coroutines whose wait is over: once after Update (endOfFrame false) and once at the frame's end.
        internal static void Tick(bool endOfFrame)
        {
            if (endOfFrame) endTick++;
            foreach (Coroutine c in running.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || c.owner.go is null || !c.owner.go.activeInHierarchy) c.done = true;
                else if (Ready(c, endOfFrame)) Step(c);
            }
            running.RemoveAll(c => c.done);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine)
        {
            foreach (Coroutine c in running)
                if (ReferenceEquals(c.owner, owner) && (c == coroutine && coroutine is not null || routine != null && c.routine == routine)) c.done = true;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running)
                if (ReferenceEquals(c.owner, owner)) c.done = true;
        }

        internal static void Clear() => running.Clear();
    }
}
