using UnityEngine;

/// <summary>
/// Fills the fixed RewardItems slots from the rewards, and hides the slots that have no reward.
/// </summary>
public class RewardItemsItem : MonoBehaviour 
{
	public RewardItem[] RewardItems;
	
	//For Bonus Player
	public GameObject SingleRewardPlayerItemRoot;
	public PlayerItem SingleRewardPlayerItem;
	public GameObject SingleRewardPlayerItemRootSmall;
	public PlayerItem SingleRewardPlayerItemSmall;
	
	private RewardData[] rewards;
	
	public void Set(RewardData[] rewards)
	{
		this.rewards = rewards;
		BuildRewardUI();
	}
	
	private void BuildRewardUI()
	{
		if (rewards != null)
		{
			//this little kludge makes it so the word Bonus goes on the item the shows their rank 
			int numRewards = rewards.Length-1;
			
			bool userSwapFlag = false;
			// With three or more rewards, the first two are swapped in the display.
			if (rewards.Length>2)
			{
				userSwapFlag = true;
			}
			
			for (int i=0; i<RewardItems.Length; i++)
			{
				RewardItem item = RewardItems[i];
				if (i<=numRewards)
				{
					//Kludge to get around the problem that freeagents are expected to all be the same object
					//for tween animation... but the average case is to put the bonus free agent with the users rank
					if (numRewards == 0 && rewards[i].IsPlayer)
					{
						item.FreeAgentRoot = SingleRewardPlayerItemRoot;
						item.FreeAgent = SingleRewardPlayerItem;
					}
					else if (numRewards > 0 && i == 0)
					{
						//we want the bonus free agent on the user's rank at the top.
						item.FreeAgentRoot = SingleRewardPlayerItemRootSmall;
						item.FreeAgent = SingleRewardPlayerItemSmall;
					}
					
					RewardData bonusdata = rewards[i];
					
					if (userSwapFlag)
					{
						if (i==0)
						{
							bonusdata = rewards[1];
						}
						else if (i==1)
						{
							bonusdata = rewards[0];
						}
					}
					
					item.Set(bonusdata);
					item.gameObject.SetActive(true);
				}
				else
				{
					item.gameObject.SetActive(false);
				}
			}
		}
	}

}
