/*
 * Writes a TimeSpan's days, hours, minutes and seconds into separate labels, skipping any that is
 * unassigned.
 */
using UnityEngine;
using System;

public class TimeLeftItem : MonoBehaviour
{
	public UILabel DaysLabel;
	public UILabel HoursLabel;
	public UILabel MinsLabel;
	public UILabel SecsLabel;	
	
	public void Set(TimeSpan time)
	{
		if(DaysLabel != null) DaysLabel.text = time.Days.ToString();			
		// Hours, minutes and seconds are padded to two digits but days are not, so 1 day 2 h 3 m 4
		// s shows 1, 02, 03, 04.
		if(HoursLabel != null) HoursLabel.text = time.Hours.ToString("00");
		if(MinsLabel != null) MinsLabel.text = time.Minutes.ToString("00");
		if(SecsLabel != null) SecsLabel.text = time.Seconds.ToString("00");		
	}
}
