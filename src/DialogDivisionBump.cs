/*
 * Shows a division promotion and grants its rewards. Set records the current and target division
 * ranks and shows both divisions. CollectAction gathers the championship rewards of every rank
 * passed over, writes the new rank, resets the win and playoff counters in memory, and starts an
 * award call. On success the progression data is saved; after that save, analytics is reported,
 * the main menu is refreshed and the rewards summary opens. A failure at either network step
 * offers a retry of just that step.
 */
using System;

public class DialogDivisionBump : UIDialog 
{
	public UILabel TitleLabel;
	public UILabel SubTitleLabel;
	public UILabel PreviousRankNameLabel;
	public UISprite PreviousRankIcon;
	public UILabel NewRankNameLabel;
	public UISprite NewRankIcon;
	
	/// <summary>
	/// Captured in Set and passed to the summary dialog when the flow ends, because UserData's rank
	/// is overwritten before the award call.
	/// </summary>
	int previousUserDivision;
	int newUserDivision;
	bool _awardListOfRewardsSuccess = false;
	/// <summary>
	/// Holds the rewards sent to AwardListOfRewards; each collect rebuilds it and retries reuse it
	/// unchanged.
	/// </summary>
	RewardData[] rewardsToCollect = new RewardData[3]; 
	
	public void Set()
	{
		previousUserDivision = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;
		newUserDivision = AppManager.Instance.StorageManager.UserData.GetUserDivisionToBumpUpTo();
		
		//Setup Title texts
		if (TitleLabel != null)
			TitleLabel.text = Zenmetor.Localization.Strings.GetString("DIVISION PROMOTION");
		
		if (SubTitleLabel != null)
			SubTitleLabel.text = Zenmetor.Localization.Strings.GetString("Your team has been Promoted:");
		
		//Previous Rank Icon and Text
		
		ProgressionDivision pd = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(previousUserDivision);

		if (PreviousRankNameLabel != null)
			PreviousRankNameLabel.text = Zenmetor.Localization.Strings.GetString(pd.Name).ToUpper();
		
		if (PreviousRankIcon != null && pd != null)
			PreviousRankIcon.spriteName = pd.IconName;
		
		//New Rank Icon and Text
		pd = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(newUserDivision);
		
		if (NewRankNameLabel != null)
			NewRankNameLabel.text = Zenmetor.Localization.Strings.GetString(pd.Name).ToUpper();
		
		if (NewRankIcon != null && pd != null)
			NewRankIcon.spriteName = pd.IconName;
	}
	
	public void CollectAction()
	{
		CollectProgressionRewardsAndUpdateUserProgressionData();
	}
	
	private void CollectProgressionRewardsAndUpdateUserProgressionData()
	{
		_awardListOfRewardsSuccess = false;
		
		rewardsToCollect = new RewardData[3];
		int previousDivisionRank = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;
		
		//Rewards from division bump are same as division champion rewards
		System.Collections.Generic.List<RewardData> listRewardsToCollect = new System.Collections.Generic.List<RewardData>();
               
                // Example: going from rank 2 to rank 4 visits ranks 3 and 4 and queues three
                // rewards for each, six in total; ranks with no configured division are skipped.
                for(int i = previousDivisionRank+1; i <= newUserDivision; i++)
                {
                        ProgressionDivision pd = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(i);

                        if(pd != null)
                        {
				// The fixed-length array serves only as per-slot scratch while the list keeps
				// every reward; reward slots are numbered from 1, hence j+1.
				for(int j = 0; j < rewardsToCollect.Length; j++)
				{
					int iRewardCount;
					string sReliefPackDataID;
					RewardType rt = AppManager.Instance.RewardsManager.GetRewardToShowForProgressionDivisionChampionshipWin(pd.RankID, (j+1), out iRewardCount, out sReliefPackDataID);
					rewardsToCollect[j] = new RewardData(rt, iRewardCount, sReliefPackDataID);
					listRewardsToCollect.Add(rewardsToCollect[j]);
				}
                         }       
                }

                // If no rank in the range had a division, the freshly allocated three-slot array
                // is sent as it is.
                if (listRewardsToCollect.Count > 0)
                        rewardsToCollect = listRewardsToCollect.ToArray();
       
                //Update the user,s division value!!!
                AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank = newUserDivision;
                AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins = 0; //Reset DivisionWins count
				AppManager.Instance.StorageManager.UserData.UserProgressionData.CurrentlyInPlayoffs = false; //Reset Playoff Stats
				AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffWins = 0; //Reset Playoff Stats
				AppManager.Instance.StorageManager.UserData.UserProgressionData.PlayoffLosses = 0; //Reset Playoff Stats
                
		StartRewardFlow();
	}
	
	private void StartRewardFlow()
	{
		NetworkPopupsManager.Instance.ShowNetworkProgress();	
		AppManager.Instance.StorageManager.AwardListOfRewards(rewardsToCollect, OnCollectComplete);			
	}
	
	private void OnCollectComplete(bool bSuccess)
	{	
		_awardListOfRewardsSuccess = bSuccess;
		
		if(bSuccess)
		{
			SaveUserProgressionDataRewardFlow();
		}
		else
		{
			// A retry re-enters StartRewardFlow rather than the collect method, so ranks are not
			// recomputed and the same reward array is awarded again.
			NetworkPopupsManager.Instance.ShowNetworkRetry(StartRewardFlow);			
		}
	}
	
	private void SaveUserProgressionDataRewardFlow()
	{
		AppManager.Instance.StorageManager.SaveUserProgressionData(OnUserProgressionDataSaveCompleteCallbackRewardFlow);
	}
	
	private void OnUserProgressionDataSaveCompleteCallbackRewardFlow(bool bSuccess)
	{
		if(bSuccess)
		{
			OnCollectCompleteFinal();
		}
		else
		{
			NetworkPopupsManager.Instance.ShowNetworkRetry(SaveUserProgressionDataRewardFlow);
		}
	}
	
	private void OnCollectCompleteFinal()
	{
		GameAnalytics.ReportProgressionBumpUp();
		
		ShellManager.Instance.RefreshMainMenu();
        NetworkPopupsManager.Instance.HideNetworkProgress();
		ShowRewardSummary();  
	}
	
	private void ShowRewardSummary()
	{
		Close();
		ShellManager.Instance.ShowDialogDivisionBumpRewardsSummary(previousUserDivision, newUserDivision);
	}
}
