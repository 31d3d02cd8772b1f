/*
 * Fills one row of the division list. Set writes the localized division name, icon and rewards
 * caption, and shows the blue highlight for the current division or the grey one otherwise.
 * BuildRewardUI then copies the rewards into the reward slots.
 */
using UnityEngine;

public class ProgressionRankItem : MonoBehaviour
{
	public UILabel NameLabel;
	
	public UISprite RankIcon;

    public UILabel RewardsLabel;
	
	public GameObject BlueHighlight;
	public GameObject GreyHighlight;
    public RewardItem[] RewardItems;
    private RewardData[] rewards;
		
	public void Set(ProgressionDivision pd, bool bCurrent, RewardData[] rewards)
	{
        this.rewards = rewards;

		if(NameLabel != null)
		{
			NameLabel.text = Zenmetor.Localization.Strings.GetString(pd.Name).ToUpper();
		}
		
		if(RankIcon != null && pd != null)
		{
			RankIcon.spriteName = pd.IconName;
		}
        if(BlueHighlight != null)
        {
            BlueHighlight.SetActive(bCurrent);
            GreyHighlight.SetActive(false);
        }
        if(!bCurrent)
        {
            BlueHighlight.SetActive(false);
            GreyHighlight.SetActive(true);
        }
        
        if(RewardsLabel != null)
        {
            RewardsLabel.text = Zenmetor.Localization.Strings.GetString("Playoff Rewards:");
        }

        BuildRewardUI();
	}

    /// <summary>
    /// Slot i gets rewards[i], so rewards must hold at least as many entries as RewardItems. A null
    /// array leaves every slot untouched.
    /// </summary>
    private void BuildRewardUI()
    {
        if (rewards != null)
        {
            int index = 0;
            foreach (RewardItem item in RewardItems)
            {
                RewardData rwrd = rewards[index];
                item.Set(rwrd);
                item.gameObject.SetActive(true);
                index++;
            }
        }
    }
}
