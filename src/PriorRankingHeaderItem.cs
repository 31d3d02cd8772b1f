/*
 * Writes a date range into one label as the start and end strings joined by a dash.
 */
using UnityEngine;
using zenmetor.Analytics;
using Zenmetor.Localization;
using Zenmetor;

public class PriorRankingHeaderItem : MonoBehaviour 
{

	public UILabel Dates;
	

	public void Set(string startDate, string endDate)
	{
		if (Dates != null)
		{
			Dates.text = startDate + " - " + endDate;
		}
		
	}

	
}
