/*
 * Event entry on EventItem; its view reset is the base one, which hides the notification icon.
 */
using UnityEngine;

public class EventLuckyCircle:EventItem
{
	public override void UpdateData (int extra)
	{
		if(this.Available){
			if (this.Reach) {
				
			} 
		}
	}
	
	public override void ResetView ()
	{
		base.ResetView ();
	}

}
