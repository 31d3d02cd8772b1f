/*
 * Fills a tiered spending notification with the tier number, the gold spent against the tier goal,
 * and before and after progress bars for the active event. Init does nothing when no event is
 * active right now or when its configuration is missing.
 */
using UnityEngine;

public class TieredSpenderNotification : MonoBehaviour 
{
	public UILabel TierLabel;
	public UILabel SpentLabel;
	public UISprite BeforeProgressSprite;
	public UISprite AfterProgressSprite;
	public Transform ProgressBarLeft;
	public Transform ProgressBarRight;
	
	/// <summary>
	/// Distance in local x between the two bar end markers, used to size the bars.
	/// </summary>
	float ProgressBarWidth
	{
		get {
			return ProgressBarRight.localPosition.x - ProgressBarLeft.localPosition.x;	
		}
	}
	
	public void Init(int moneyBefore, int moneyAfter, int tier)
	{
		UserTieredSpendingEventData activeEventData = AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.GetActiveForRightNow();
		TieredSpenderEvent thisEvent = null;
		if(activeEventData != null)
		{
			thisEvent = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetByID(activeEventData.EventID);
		}
				
		if(activeEventData == null || thisEvent == null)
			return;
		
		if(BeforeProgressSprite != null)
		{
			SetProgressBarGraphic(BeforeProgressSprite, thisEvent.GetPercentProgressForTier(tier, moneyBefore));
		}
		
		if(AfterProgressSprite != null)
		{
			SetProgressBarGraphic(AfterProgressSprite, thisEvent.GetPercentProgressForTier(tier, moneyAfter));
		}
		
		if(SpentLabel != null)
		{
			SpentLabel.text = string.Format("{0} / {1} Spent", moneyAfter, thisEvent.GetTierByIndex(tier).GoldNeededForReward);
		}
		
		if(TierLabel != null)
		{
			// Tier is a zero-based index, so tier 0 displays as Tier 1.
			TierLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("Tier {0}"), tier + 1);	
		}
	}
	
	private void SetProgressBarGraphic(UISprite progressBar, float currentPercent)
	{
		if(progressBar != null)
		{
			// A hidden bar is shown for any value of 0 or above; a visible bar is hidden at 0 or
			// below.
			if(!progressBar.gameObject.activeSelf && currentPercent >= 0)
			{
				progressBar.gameObject.SetActive(true);	
			}
			else if(progressBar.gameObject.activeSelf && currentPercent <= 0)
			{
				progressBar.gameObject.SetActive(false);	
			}
			
			Vector3 scale = progressBar.transform.localScale;
			// Width times the value sets the x scale, so a width of 200 and a value of 0.25 give
			// 50.
			scale.x = ProgressBarWidth * currentPercent;
			progressBar.transform.localScale = scale;
		}
	}
}
