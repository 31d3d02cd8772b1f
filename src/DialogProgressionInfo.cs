/*
 * Lists every progression division as a row in a scrolling table. Divisions ranked below the
 * user's are shown minimized; the user's division and those above it get full rows with first-,
 * second- and third-place championship rewards from the rewards manager, and the user's own row is
 * flagged as current.
 */
using UnityEngine;

public class DialogProgressionInfo : UIDialog
{
    public UILabel TitleLabel;
    public GameObject CloseButton;

    public GameObject progRankMinimizedPrefab;
    public GameObject progRankPrefab;    

    public UIVTable table;

    public void Setup()
    {
        // Clearing and resetting scroll lets Setup rebuild the list from scratch when called
        // again.
        table.Clear();
        table.SetScrollY(0f);

        if (TitleLabel != null)
        {
            TitleLabel.text = Zenmetor.Localization.Strings.GetString("PLAYOFF REWARDS");
        }

        if (CloseButton != null)
        {
            CloseButton.SetActive(true);
        }
                
        int numDivisons = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getMaxDivisionRank();
        int userDivison = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;
        // Runs from rank 0 to the maximum rank inclusive, so a maximum of 4 gives five rows; with
        // user rank 2, ranks 0 and 1 are minimized, 2 is full and current, and 3 and 4 are full.
        for(int i = 0; i <= numDivisons; ++i)
        {
            ProgressionDivision pd = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(i);
            if (i < userDivison)
            {
                AddMinimizedDivisionItem(pd);
            }
            else
            {
                AddFullDivisionItem(pd, i == userDivison);
            }                    
        }
    }

    private void AddMinimizedDivisionItem(ProgressionDivision pd)
    {
        GameObject gameObject = (GameObject)Instantiate(progRankMinimizedPrefab);
        if (gameObject != null)
        {
            ProgressionRankMinimizedItem item =
                gameObject.GetComponent<ProgressionRankMinimizedItem>();
            item.Set(pd);            
            table.AddItem(gameObject);
            SetForwardEventsTarget(gameObject, table.gameObject);
        }        
    }

    /// <summary>
    /// Builds a full row whose reward array holds the rewards for places 1, 2 and 3 in that order.
    /// </summary>
    private void AddFullDivisionItem(ProgressionDivision pd, bool bCurrentDivision)
    {
        GameObject gameObject = (GameObject)Instantiate(progRankPrefab);
        if (gameObject != null)
        {
            ProgressionRankItem item =
                gameObject.GetComponent<ProgressionRankItem>();
                       
            RewardType rewardType1st;
            int amount1st;
            string bonusPackType1st;
            // Each call returns the reward type and fills the amount and bonus pack type through
            // out parameters for one finishing place.
            rewardType1st = AppManager.Instance.RewardsManager.GetRewardToShowForProgressionDivisionChampionshipWin(pd.RankID, 1, out amount1st, out bonusPackType1st);
            RewardType rewardType2nd;
            int amount2nd;
            string bonusPackType2nd;
            rewardType2nd = AppManager.Instance.RewardsManager.GetRewardToShowForProgressionDivisionChampionshipWin(pd.RankID, 2, out amount2nd, out bonusPackType2nd);
            RewardType rewardType3rd;
            int amount3rd;
            string bonusPackType3rd;
            rewardType3rd = AppManager.Instance.RewardsManager.GetRewardToShowForProgressionDivisionChampionshipWin(pd.RankID, 3, out amount3rd, out bonusPackType3rd);

            RewardData [] rewardData = new RewardData[3];            
            rewardData[0] = new RewardData(rewardType1st, amount1st, bonusPackType1st);
            rewardData[1] = new RewardData(rewardType2nd, amount2nd, bonusPackType2nd);
            rewardData[2] = new RewardData(rewardType3rd, amount3rd, bonusPackType3rd);

            item.Set(pd, bCurrentDivision, rewardData);
            table.AddItem(gameObject);
            SetForwardEventsTarget(gameObject, table.gameObject);
        }
    }
}
