/*
 * Creates the free-coin panel from a prefab on the first button click, parents it under this
 * object and gives it this object as its container, then opens it. Later clicks reuse the same
 * panel. The static Instance lets other views start the same path through FreeCoinButtonClick.
 */
using UnityEngine;
using System.Collections;

public class FreeCoinInitializer : MonoBehaviour
{

    public static FreeCoinInitializer Instance;
    public UIButton FreeCoinButton;
    public Object FreeCoinPrefab;
    private View.FreeCoinViewScript freecoin;

    void Awake()
    {
        Instance = this;
        EventDelegate.Add(FreeCoinButton.onClick, FreeCoinButtonClick);
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void FreeCoinButtonClick()
    {
        StartCoroutine(FreeCoinButtonClickThread());
    }

    private IEnumerator FreeCoinButtonClickThread()
    {
        // The panel is built only once; a missing prefab skips both creation and opening.
        if (freecoin == null && FreeCoinPrefab != null)
        {
            GameObject go = GameObject.Instantiate(FreeCoinPrefab) as GameObject;
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
            freecoin = go.GetComponent<View.FreeCoinViewScript>();
            // The panel toggles this container's BoxCollider and UIWidget alpha when it opens and
            // closes.
            freecoin.FreeCoinContainer = gameObject;
            yield return new WaitForEndOfFrame();
        }
        if (freecoin != null)
        {
            freecoin.OpenFreeCoin();
        }
        yield return null;
    }
}
