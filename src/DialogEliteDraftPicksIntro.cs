/*
 * Introduces elite draft picks with a division-based gift of two consumables. Set fills two reward
 * entries from the user's division rank and shows them. ThanksPressed awards them, then opens the
 * elite draft picks view and closes. Ranks outside 0 to 11 clear the award flag, so pressing
 * Thanks skips the network call and goes straight to the success path.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DialogEliteDraftPicksIntro : UIDialog 
{
	public RewardItem[] RewardItems;
	private RewardData[] _rewards;
	/// <summary>
	/// Starts true, and only Set ever sets it false, for ranks outside 0 to 11.
	/// </summary>
	private bool _awardTheRewards = true;
	
	public void Set()
	{
		if(this._rewards == null)
		{
			this._rewards = new RewardData[2];
		}			
		
		this._rewards[0] = new RewardData();
		this._rewards[1] = new RewardData();
		
		int iDivision = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;
		
		//Rookie Division
		if(iDivision >= 0 && iDivision <= 2)
		{
			this._rewards[0].ConsumableID = "Green Ring";
			this._rewards[0].ConsumableCount = 2;
			
			this._rewards[1].ConsumableID = "Blue Ring";
			this._rewards[1].ConsumableCount = 2;
		}
		//AAA Division
		else if(iDivision >= 3 && iDivision <= 6)
		{
			this._rewards[0].ConsumableID = "Green Ring";
			this._rewards[0].ConsumableCount = 16;
			
			this._rewards[1].ConsumableID = "Blue Ring";
			this._rewards[1].ConsumableCount = 8;
		}
		//All Star Division
		else if(iDivision >= 7 && iDivision <= 11)
		{
			this._rewards[0].ConsumableID = "Green Ring";
			this._rewards[0].ConsumableCount = 50;
			
			this._rewards[1].ConsumableID = "Blue Ring";
			this._rewards[1].ConsumableCount = 25;
		}
		//No rewards for Big League or Hall of Fame
		else
		{
			_awardTheRewards = false;
		}

		BuildRewardUI();
	}
	
	void BuildRewardUI()
	{
		if (_rewards == null)
		{
			return;
		}

		int indexMostRecentReward = _rewards.Length - 1;

		for (int i = 0; i < RewardItems.Length; ++i)
		{
			RewardItem rewardItem = RewardItems[i];
			// Items past the last reward are hidden; for example, four reward items with two
			// rewards show items 0 and 1 and hide 2 and 3.
			if (i <= indexMostRecentReward)
			{
				RewardData reward = _rewards[i];
				
				rewardItem.Set(reward);
				
				rewardItem.gameObject.SetActive(true);
			}
			else
			{
				rewardItem.gameObject.SetActive(false);
			}
		}
	}
	
	public void ThanksPressed()
	{
		if (!ShellManager.Instance.ProposeClick(gameObject.collider, 1))
			return;		

		if(_awardTheRewards)
		{
			NetworkPopupsManager.Instance.ShowNetworkProgress();	
			AppManager.Instance.StorageManager.AwardListOfRewards(_rewards, OnEliteDraftPicksIntroRewardsCollected);	
		}
		else
		{
			OnEliteDraftPicksIntroRewardsCollected(true);
		}
	}
	
	void OnEliteDraftPicksIntroRewardsCollected(bool success)
	{
		if (success)
		{
			NetworkPopupsManager.Instance.HideNetworkProgress();
			ShellManager.Instance.RefreshMenusAfterRewardAwarded();
			
			StoreHeader storeHeader = ShellManager.Instance.storeHeader as StoreHeader;
			storeHeader.EliteDraftPicksAction();
			
			Close();
		}
		else
		{
			// A failed award hides the progress so the player can press again to retry.
			NetworkPopupsManager.Instance.HideNetworkProgress();
		}
	}
}
