/*
 * Lists a user's progress through a prime event in a scrolling table. Set must run its steps in
 * order: InternalInit clears the table and loads the event configuration, then rows are appended
 * as the info item, the progress reward item, the tiers not yet collected from highest to lowest,
 * and the collected tiers from highest to lowest. The last collected threshold index in the user
 * data splits the two tier lists.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DialogPrimeProgressInfo : UIDialog
{    
    /// <summary>
    /// Table that every row is appended to, top to bottom, in the order Set calls the builders.
    /// </summary>
    public UIVTable table;

    public GameObject PrimeProgressInfoItem;
    public GameObject PrimeProgressRewardItemPrefab;
    public GameObject PrimeRankRewardItemPrefab;
    public GameObject PrimeRankRewardTwoItemPrefab;    
    public GameObject PrimeProgressRewardCollectedItemPrefab;

    private UserPrimeEventData userPrimeEventData;
    private PrimeEventConfig primeEventConfig;
    
    public void Set(UserPrimeEventData uped)
    {
        InternalInit(uped);
        BuildPrimeProgressInfoItem();             
        BuildPrimeProgressRewardItem();
        BuildPrimeRankRewardItems();          
        BuildPrimeProgressRewardCollectedItems();
    }

    private void InternalInit(UserPrimeEventData uped)
    {
        // Clearing and scrolling to the top lets Set rebuild the list from scratch when called
        // again.
        table.Clear();
        table.SetScrollY(0f);

        userPrimeEventData = uped;
        // Later builders read primeEventConfig, so this lookup must happen before them.
        primeEventConfig = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetByID(userPrimeEventData.PrimeEventID);
    }

    private void BuildPrimeProgressInfoItem()
    {		
        if (PrimeProgressInfoItem != null)
        {         
            // instantiate a new item
            GameObject gameObject = (GameObject)Instantiate(PrimeProgressInfoItem);
            if (gameObject != null)
            {
                // Add the item to the table
                table.AddItem(gameObject, null);

                // forward events to the scroll view so its mobile
                ShellMenu.SetForwardEventsTarget(gameObject, table.gameObject);            
            }
        }
    }

    private void BuildPrimeProgressRewardItem()
    {
        if (PrimeProgressRewardItemPrefab != null)
        {
            GameObject gameObject = (GameObject)Instantiate(PrimeProgressRewardItemPrefab);
            if (gameObject != null)
            {
                // Add the item to the table
                table.AddItem(gameObject, null);
                PrimeProgressRewardsItem item = gameObject.GetComponent<PrimeProgressRewardsItem>();
                if (item != null)
                {
                    item.Set(this.userPrimeEventData, 
                        PrimeProgressRewardsItem.CreationSource.DialogPrimeProgressDialog);
                }
                // Passing the table's object as the forwarding target lets the table receive the
                // row's input events.
                SetForwardEventsTarget(gameObject, table.gameObject);
            }
        }
    }

    private void BuildPrimeRankRewardItems()
    {      
        int numPrimeEventRewards = primeEventConfig.PointThresholdsAndRewards.Thresholds.Count;
        // Walks down from the top tier to just above the last collected index; with five
        // thresholds and last collected index 1 it shows tiers 5, 4 and 3, and with index -1 it
        // shows every tier.
        for(int index = numPrimeEventRewards - 1; index > userPrimeEventData.LastCollectedPointThresholdRewardIndex; --index)
        {            
            PrimeEventThreshold primeEventThreshold = 
                primeEventConfig.PointThresholdsAndRewards.GetThresholdForIndex(index);

            GameObject prefab = null;
            // Thresholds with exactly two items use the two-item prefab.
            if (primeEventThreshold.Items.Length == 2)
            {
                prefab = PrimeRankRewardTwoItemPrefab;
            }
            else
            {
                prefab = PrimeRankRewardItemPrefab;
            }            

            if(prefab != null)
            {                        
                GameObject gameObject = (GameObject)Instantiate(prefab);
                if (gameObject != null)
                {
                    // Add the item to the table
                    table.AddItem(gameObject, null);

                    PrimeRankedRewardItem item = gameObject.GetComponent<PrimeRankedRewardItem>();
                    if (item != null)
                    {                        
                        // Tier numbers are one-based, so index 0 is labelled tier 1.
                        string tierText = string.Format(Strings.GetString("TIER {0}"), (index + 1));
                        string pointsText = string.Format(Strings.GetString("{0} POINTS"), primeEventThreshold.Points);
                        item.Set(
                            primeEventThreshold.Items, 
                            tierText, 
                            pointsText, 
                            PrimeRankedRewardItem.CreationSource.DialogPrimeProgressDialog);
                    }
                    
                    SetForwardEventsTarget(gameObject, table.gameObject);
                }
            }
        }
    }    

    private void BuildPrimeProgressRewardCollectedItems()
    {
        // Continues from the last collected index down to 0; with index 1 this adds tiers 2 and 1,
        // and with -1 it adds nothing.
        for(int index = userPrimeEventData.LastCollectedPointThresholdRewardIndex; index >= 0; --index)
        {
            if (PrimeProgressRewardCollectedItemPrefab != null)
            {
                GameObject gameObject = (GameObject)Instantiate(PrimeProgressRewardCollectedItemPrefab);
                if (gameObject != null)
                {
                    // Add the item to the table
                    table.AddItem(gameObject, null);
                    LeadersItemMinimum item = gameObject.GetComponent<LeadersItemMinimum>();
                    if (item != null)
                    {
                        PrimeEventThreshold primeEventThreshold = 
                            primeEventConfig.PointThresholdsAndRewards.GetThresholdForIndex(index);

                        string tierText = string.Format(Strings.GetString("TIER {0}"), (index + 1));
                        string pointsText = string.Format(Strings.GetString("{0} POINTS - COLLECTED"), primeEventThreshold.Points);
                        string scoreText = primeEventThreshold.Points.ToString();   
                        // The score column shows the threshold's point value as a plain number.
                        item.Set(tierText, pointsText, scoreText, false);
                    }
                    SetForwardEventsTarget(gameObject, table.gameObject);
                }
            }
        }           
    }

    private void CloseAction()
    {
        // When the shell manager rejects the click the method returns before the sound and Close.
        if (!ShellManager.Instance.ProposeClick(this.collider, 1))
        {
            return;
        }

        AppManager.Instance.GameSoundManager.PlayUISlide();
        Close();
    }
}
