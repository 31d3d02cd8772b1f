/*
 * Introduces a prime event: shows the event item and lists one reward row per final-standing entry
 * in the event's configuration, in configuration order.
 */
using UnityEngine;

public class DialogPrimeEventIntro : UIDialog
{
    public PrimeEventItem EventItem;
    public UIVTable Table;
    public GameObject RewardRankPrefab;
    public GameObject RewardRankTwoItemPrefab;

    public void Init(UserPrimeEventData primeEventData)
    {
        if (EventItem != null)
        {
            EventItem.Set(primeEventData);
        }

        // The configuration is looked up by the event ID held in the user's event data.
        PrimeEventConfig primeEventConfig =
            AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetByID(primeEventData.PrimeEventID);

        for (int i = 0; i < primeEventConfig.FinalStandingsRewards.FinalStandings.Count; ++i)
        {
            AddRankRewardItem(
                primeEventConfig.FinalStandingsRewards.FinalStandings[i]);
        }               
    }

    public void CompeteNowPressed()
    {
        ShellManager.Instance.CompetePrimePressed();
        Close();
    }

    /// <summary>
    /// Builds one standing row; the two-item prefab is used only when it is assigned and the
    /// standing has exactly two items, otherwise the single prefab.
    /// </summary>
    private void AddRankRewardItem(PrimeEventFinalStandings standing)
    {
        GameObject prefab = RewardRankPrefab;
        if (RewardRankTwoItemPrefab != null &&
            standing.Items.Length == 2)
        {
            prefab = RewardRankTwoItemPrefab;
        }
        
        if (prefab != null)
        {
            GameObject gameObject = (GameObject)Instantiate(prefab);
            if (gameObject != null)
            {
                // Add the item to the table
                Table.AddItem(gameObject, null);

                PrimeRankedRewardItem item = gameObject.GetComponent<PrimeRankedRewardItem>();                
                if (item != null)
                {
                    item.Set(standing, PrimeRankedRewardItem.CreationSource.DialogPrimeEventIntro);
                }
            }
        }
    }
}
