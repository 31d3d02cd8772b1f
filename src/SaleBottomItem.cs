/*
 * Shows a countdown to a sale's end. The label is written in Set and rewritten every frame through
 * Unity's Update.
 */
using UnityEngine;
using Zenmetor.Localization;
using System;

public class SaleBottomItem : MonoBehaviour
{
    public UILabel titleLabel;
    private DateTime _saleEndTime;

    public void Set(DateTime saleEndTime)
    {		
		_saleEndTime = saleEndTime; 
		
        if (titleLabel != null)
        {
            titleLabel.text = GetTimeRemainingLabel();
        }
    }
    
    public void Update()
    {
        if (titleLabel != null)
        {
            titleLabel.text = GetTimeRemainingLabel();
        }
    }
    
	private string GetTimeRemainingLabel()
	{
		string ret = null;
		
		// we need the time remaining
		TimeSpan ts = _saleEndTime - AppManager.Instance.StorageManager.CurrentDateTime();

		// Once the end time is reached or passed, the label becomes empty instead of showing a
		// zero or negative span.
		if (ts > TimeSpan.Zero)
		{
			ret = string.Format(Strings.GetString("SALE ENDS IN: {0}"), StringUtils.GetTimeRemainingLabel(ts));
		}
		else
		{
			ret = string.Empty;
		}

		return ret;
	}
}
