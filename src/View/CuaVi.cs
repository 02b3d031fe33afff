/*
 * Displays an integer count in txtCount; Start resets it to zero before any caller sets it.
 */
using UnityEngine;

namespace View
{
    public class CuaVi : MonoBehaviour
    {
        public UILabel txtCount;

        // Use this for initialization
        void Start()
        {
            SetCount(0);
        }

        public void SetCount(int soVan)
        {
            txtCount.text = "" + soVan;
        }
    }
}
