/*
 * Only creates an EventPushController in Awake and starts it with this view; Start and Update are
 * empty.
 */
using UnityEngine;
using Controller;

namespace View
{
    public class EventPushViewScript : ViewScript
    {

        void Awake()
        {
            Controller = new EventPushController();
            Controller.StartController(this);
        }

        void Start()
        {
        }
	
        void Update()
        {
        }
    }
}
