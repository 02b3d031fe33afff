/*
 * Unity component that holds a single public integer bet level index.
 */
using UnityEngine;

public class BetLevel : MonoBehaviour
{
    public int bet_level_index;
}
