/*
 * Event entry that counts down a number of seconds given through UpdateData and shows it as hours,
 * minutes and seconds. The timer ticks in Update only while UpdateData has started it and
 * ActiveProcess has switched it on; at zero it runs the base callback once and stops. A reached
 * event shows the notification icon and a localized label instead of a countdown.
 */
using UnityEngine;

public class EventCountDown:EventItem
{
	public UILabel LblTime;
	public GameObject ObjShow;

	float time;
	bool runningTimer;
	bool isActive = false;

	public override void UpdateData (int extra)
	{
		if(this.Available){
			if (this.Reach) {
				runningTimer = false;
				this.ImgNoti.SetActive(true);
				LblTime.text = Model.Helper.LangHelper.GetText("ingame_event_countdown");
			} else {
				time = extra;
				runningTimer = true;
				LblTime.text = ConvertSecondsToTime (time);
			}
		}
	}

	public override void ActiveProcess (bool active)
	{
		isActive = active;
	}
	
	public override void ResetView ()
	{
		base.ResetView ();
		LblTime.text = "-- : --";
	}

	void Update(){
		if(runningTimer && isActive){
			time -= Time.deltaTime;
			if(time <= 0f){
				time = 0;
				LblTime.text = "-- : -- : --";
				RunCallback();
				runningTimer = false;
			} else {
				LblTime.text = ConvertSecondsToTime (time);
			}
		}
	}

	string ConvertSecondsToTime(float time){
		int hour, min;
		hour = (int)time / 3600;
		// Example: 3725 seconds gives 1 hour, 2 minutes and 5 seconds, shown as "01 : 02 : 05".
		min = (int)(time % 3600) / 60;
		return hour.ToString("00")+" : "+ min.ToString("00") + " : " + ((int)(time % 60)).ToString("00");
	}

	protected override void UpdateReach (bool reach)
	{
		if (Available) {
			if (reach) {
				this.GetComponent<UIWidget>().alpha = 1f;
				this.Button.gameObject.SetActive(true);
			} else {
				// Unlike the base class, an available but unreached entry stays at full alpha
				// here; only its button is hidden.
				this.GetComponent<UIWidget>().alpha = 1f;
				this.Button.gameObject.SetActive(false);
			}
		} else {
			this.GetComponent<UIWidget>().alpha = 0.4f;
			this.Button.gameObject.SetActive(false);
		}
	}
}
