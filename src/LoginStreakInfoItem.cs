/*
 * Shows that the daily login reward was collected and counts down to the next one, refreshing the
 * countdown every frame in Update.
 */
using UnityEngine;
using System;
using Zenmetor;

public class LoginStreakInfoItem : MonoBehaviour {
	
	//------------------------------------------------------------------------------------------
	// PUBLIC
	//------------------------------------------------------------------------------------------
	public UILabel CollectedLabel;
	public UILabel NextTimeLabel;



	public void Set()
	{
		if(CollectedLabel != null)
		{
			CollectedLabel.text = Zenmetor.Localization.Strings.GetString("DAILY LOGIN REWARD COLLECTED");
		}

		if(NextTimeLabel != null)
		{
			NextTimeLabel.text = SetNextRewardLabelTextIncludingClock();
		}
	}

	
	public string SetNextRewardLabelTextIncludingClock()
	{
		string NextRewardTime = null;;

		// The next reward is due LoginBonusDaysSoFar + 1 days after LoginBonusStartTime. With 2
		// days so far it falls 3 days after the start, and the current time is subtracted from
		// that.
		TimeSpan nextRewardIn = AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusStartTime.AddDays(AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusDaysSoFar + 1) - AppManager.Instance.StorageManager.CurrentDateTime();

		// Once the reward is due, the countdown text is empty.
		if(nextRewardIn > TimeSpan.Zero)
		{
			NextRewardTime = String.Format(Zenmetor.Localization.Strings.GetString("Next Reward in {0}"), StringUtils.GetTimeRemainingLabel(nextRewardIn));
		}
		else
		{
			NextRewardTime = string.Empty;
		}
		
		return NextRewardTime;
	}

	private void Update()
	{
		if(NextTimeLabel != null)
		{
			NextTimeLabel.text = SetNextRewardLabelTextIncludingClock();
		}
	}
}
