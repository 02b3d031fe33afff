/*
 * Opens the mission panel when its button is pressed. On the first press it creates the mission
 * view from a prefab under this object, waits until the end of the frame, and then asks the view
 * to open. If no view can be made, it hides this widget again.
 */
using UnityEngine;
using System.Collections;

public class MissionInitializer : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so it is null until this component has woken.
	/// </summary>
	public static MissionInitializer Instance;
	public UIButton MissionButton;
	public Object MissionPrefab;
	private View.MissionViewScript mission;
	
	void Awake()
	{
		Instance = this;
		EventDelegate.Add (MissionButton.onClick, MissionButtonClick);
	}

	

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void MissionButtonClick()
	{
		UIWidget this_container = GetComponent<UIWidget> ();
		if (this_container != null) {
			this_container.alpha = 1;
		}
		 // The widget is shown first, so a missing prefab makes it flash visible and then hide
		 // again when the coroutine sets alpha back to 0.
		 StartCoroutine (MissionButtonClickThread ());
	}

	

	IEnumerator MissionButtonClickThread()
	{
		
		// The view is created once and reused on later presses. It gets this object as
		// MissionContainer, whose collider and alpha it toggles when it opens and closes.
		if (mission == null && MissionPrefab != null) {
			GameObject go = Instantiate (MissionPrefab)as GameObject;
			go.transform.parent = transform;
			go.transform.localScale = Vector3.one;
			mission = go.GetComponent<View.MissionViewScript> ();
			mission.MissionContainer = gameObject;
			yield return new WaitForEndOfFrame();
		}
		
		
		if (mission != null) {
			mission.OpenMission();
		} else {
			
			UIWidget this_container = GetComponent<UIWidget> ();
			if (this_container != null) {
				this_container.alpha = 0;
			}
		}
		yield return null;
	}

}
