/*
 * The end signal of a routine: the routine calls OnEnd with the behaviour it ran on when its work
 * is done, which lets the next sequential routine of the view start.
 */
using UnityEngine;

namespace Model.Object
{
    public class OnIEnumeratorEnd
    {
        public bool IsEnded { get; private set; }

        public void OnEnd(MonoBehaviour sender)
        {
            IsEnded = true;
        }
    }
}
