/*
 * A routine for a view to run, with the OnIEnumeratorEnd that the routine calls when it is done.
 */
using System.Collections;

namespace Model.Object
{
    public class IEnumeratorS
    {
        public IEnumeratorS(IEnumerator routine, OnIEnumeratorEnd end)
        {
            Routine = routine;
            End = end;
        }

        public IEnumerator Routine { get; private set; }

        public OnIEnumeratorEnd End { get; private set; }
    }
}
