/*
 * Unity component that holds a single public integer slot index.
 */
using UnityEngine;

public class BetSlot : MonoBehaviour
{

    public int slot_index;
}
