/*
 * Lists the rewards of each division gained in a promotion. Set clears and rewinds the table, then
 * adds one row per rank, from the new rank down to the one just above the previous rank. Each row
 * holds the first three championship reward slots for its division and forwards its events to the
 * table.
 */
using UnityEngine;

public class DialogDivisionBumpRewardsSummary : UIDialog 
{
	public UILabel TitleLabel;
	public UnityEngine.GameObject progRankPrefab;
	public UIVTable table;
	
	int previousRank;
	int newRank;
	
	public void Set(int previousRank, int newRank)
	{
                //Step 1: Get the Rewards for All Ranks Going up from the Previous Rank


                this.newRank = newRank;
		
			table.Clear();
			// reset scroll bar to min value
            table.SetScrollY(0f);
		
		//Setup Title texts
		if (TitleLabel != null)
			TitleLabel.text = Zenmetor.Localization.Strings.GetString("PROMOTION REWARDS");

		// Example: previousRank 2 and newRank 4 add rows for rank 4 and then rank 3, so the
		// highest new division comes first; equal ranks add no rows.
		for(int i = newRank; i >= previousRank+1; i--)
                {
                        ProgressionDivision pd = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(i);
                        AddDivisionItem(pd);
                }
     	}

        void AddDivisionItem(ProgressionDivision pd)
        {
                GameObject item = (GameObject)Instantiate(progRankPrefab);

                if (item != null)
                {
                        table.AddItem(item, null);

                        DivisionBumpRewardItem divisionItem = item.GetComponent<DivisionBumpRewardItem>();
                        int iReliefPackCount1, iReliefPackCount2, iReliefPackCount3;
			string sReliefPackDataID1 = null;
			string sReliefPackDataID2 = null;
			string sReliefPackDataID3 = null;
                        RewardType rt1 = AppManager.Instance.RewardsManager.GetRewardToShowForProgressionDivisionChampionshipWin(pd.RankID, 1, out iReliefPackCount1, out sReliefPackDataID1);
                        RewardType rt2 = AppManager.Instance.RewardsManager.GetRewardToShowForProgressionDivisionChampionshipWin(pd.RankID, 2, out iReliefPackCount2, out sReliefPackDataID2);
                        RewardType rt3 = AppManager.Instance.RewardsManager.GetRewardToShowForProgressionDivisionChampionshipWin(pd.RankID, 3, out iReliefPackCount3, out sReliefPackDataID3);

                        // Slots 1 to 3 match the slots the promotion dialog requests when it
                        // awards these rewards.
                        RewardData[] rewardData = {new RewardData(rt1, iReliefPackCount1, sReliefPackDataID1),
                                new RewardData(rt2, iReliefPackCount2, sReliefPackDataID2),
                                new RewardData(rt3, iReliefPackCount3, sReliefPackDataID3)};

                        divisionItem.Set(pd, rewardData);
                        SetForwardEventsTarget(item, table.gameObject);
                }            
        }

	public void OkAction()
	{	
	   CloseAction();
	}

	void CloseAction()
	{	
        Close();
	}
}
