/*
 * Shows a player's final prime event rank and any prize. With no rewards the no-prize objects are
 * shown; otherwise one of two reward items displays them, the two-item version for exactly two
 * rewards. The rank label is set in both cases.
 */
using UnityEngine;

public class DialogPrimeReward : UIDialog
{
    public GameObject [] PrizeRoots;
    public GameObject [] NoPrizeRoots;

    public PrimeRankedRewardItem RewardItem;
    public PrimeRankedRewardItem RewardTwoItemsItem;
    public UILabel RankedLabel;

    public void Init(int finalRank, RewardData[] rewards)
    {
        // A null or empty array both count as no prize.
        if (rewards == null || rewards.Length == 0)
        {
            SetObjectsActive(PrizeRoots, false);
            SetObjectsActive(NoPrizeRoots, true);
        }
        else
        {
            SetObjectsActive(NoPrizeRoots, false);
            SetObjectsActive(PrizeRoots, true);
            // Both reward items are hidden first so only the one chosen below is visible.
            if (RewardItem != null)
            {
                RewardItem.gameObject.SetActive(false);
            }
            if (RewardTwoItemsItem != null)
            {
                RewardTwoItemsItem.gameObject.SetActive(false);
            }

            // The two-item variant is used only for exactly two rewards and when assigned; any
            // other count, such as one or three, goes to the single item.
            if (RewardTwoItemsItem != null && rewards.Length == 2)
            {
                RewardTwoItemsItem.gameObject.SetActive(true);                                
                RewardTwoItemsItem.Set(rewards, PrimeRankedRewardItem.CreationSource.DialogPrimeReward);
            }
            else
            {
                if (RewardItem != null)
                {
                    RewardItem.gameObject.SetActive(true);
                    RewardItem.Set(rewards, PrimeRankedRewardItem.CreationSource.DialogPrimeReward);
                }
            }
        }

        if (RankedLabel != null)
        {
            RankedLabel.text = string.Format(
                Zenmetor.Localization.Strings.GetString("YOU RANKED #{0}"),
                finalRank);
        }
    }

    /// <summary>
    /// Sets every object in the array active or inactive; a null array is ignored.
    /// </summary>
    private void SetObjectsActive(GameObject [] objs, bool active)
    {
        if (objs != null)
        {
            for (int i = 0; i < objs.Length; ++i)
            {
                objs[i].SetActive(active);                
            }
        }
    }
}
