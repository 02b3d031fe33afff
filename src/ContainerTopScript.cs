/*
 * Holds the scroll view and item list that TopInitializer passes to the top panel.
 */
using UnityEngine;

public class ContainerTopScript : MonoBehaviour {

    public UIScrollView ScrollView;
    public View.TopItemScript[] TopItems;
}
