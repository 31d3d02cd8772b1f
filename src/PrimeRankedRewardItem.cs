
/*
 * Fills one reward row: a left header showing a rank range or caller-supplied tier text, an
 * optional middle points header, and up to RewardItems.Length reward slots. Each public Set calls
 * one private Set, which stores its inputs and maps the creation source to header modes. It then
 * builds the header before binding the rewards. A standing supplies both the rank text and,
 * through its Items, the rewards, while the other overloads pass no standing.
 */
using Zenmetor.Localization;

public class PrimeRankedRewardItem : UnityEngine.MonoBehaviour 
{
	public enum CreationSource
	{
		Self,

		CompetePrimeMenu,	// 1
		DialogPrimeProgressDialog,
		DialogPrimeEventIntro,
		DialogPrimeReward, // 4
		DialogRewardGeneric,
	}

	private enum HeaderDescriptorLeft
	{
		None,
		Tier,
		Rank,
	}

	private enum HeaderDescriptorMiddle
	{
		None,
		Points,
	}

	public UILabel LeftLabel;
	public UILabel MiddleLabel;
	public UnityEngine.GameObject LeftLabelRoot;
	public UnityEngine.GameObject MiddleLabelRoot;

	public RewardItem[] RewardItems;

	public UnityEngine.GameObject SingleRewardPlayerItemRoot;
	public PlayerItem SingleRewardPlayerItem;

	public UnityEngine.GameObject SingleRewardPlayerItemRootSmall;
	public PlayerItem SingleRewardPlayerItemSmall;

	private PrimeEventFinalStandings standing;
	private RewardData[] rewards;
	private string leftHeaderLabel;
	private string middleHeaderLabel;
	private HeaderDescriptorLeft headerDescriptorLeft;
	private HeaderDescriptorMiddle headerDescriptorMiddle;

	public void Set(PrimeEventFinalStandings standing, CreationSource source)
	{
		// Reads standing.Items here, so this overload needs a non-null standing.
		Set(standing, standing.Items, null, null, source);
	}
	
	public void Set(RewardData[] rewards, string leftHeaderLabel, string middleHeaderLabel, CreationSource source)
	{
		Set(null, rewards, leftHeaderLabel, middleHeaderLabel, source);
	}

	public void Set(RewardData[] rewards, CreationSource source)
	{
		Set(null, rewards, null, null, source);
	}

	private void Set(PrimeEventFinalStandings standing, RewardData[] rewards, string leftHeaderLabel, string middleHeaderLabel, CreationSource source)
	{
		InternalInit(standing, rewards, leftHeaderLabel, middleHeaderLabel, source);
		BuildHeader();
		BuildRewardUI();
	}

	private void InternalInit(PrimeEventFinalStandings standing, RewardData[] rewards, string leftHeaderLabel, string middleHeaderLabel, CreationSource source)
	{
		this.standing = standing;
		this.rewards = rewards;
		this.leftHeaderLabel = leftHeaderLabel;
		this.middleHeaderLabel = middleHeaderLabel;

		// Self matches no case, so both header modes keep their earlier values.
		switch (source)
		{
		case CreationSource.DialogPrimeReward:
		case CreationSource.DialogRewardGeneric:
			headerDescriptorLeft = HeaderDescriptorLeft.None;
			headerDescriptorMiddle = HeaderDescriptorMiddle.None;
			break;

		case CreationSource.CompetePrimeMenu:
		case CreationSource.DialogPrimeEventIntro:	
			headerDescriptorLeft = HeaderDescriptorLeft.Rank;
			headerDescriptorMiddle = HeaderDescriptorMiddle.None;
			break;

		case CreationSource.DialogPrimeProgressDialog:
			headerDescriptorLeft = HeaderDescriptorLeft.Tier;
			headerDescriptorMiddle = HeaderDescriptorMiddle.Points;
			break;
		}
	}

	private void BuildHeader()
	{	
		// left
		switch (headerDescriptorLeft)
		{
		case HeaderDescriptorLeft.None:
			if (LeftLabelRoot != null) 
			{
				LeftLabelRoot.SetActive(false);
			}
			break;

		case HeaderDescriptorLeft.Rank:
			// Text is set only when a standing exists, but the root is shown either way; a single
			// place gives "RANK #3" and a span from 4 to 10 gives "RANK #4-10".
			if (LeftLabel != null && standing != null) 
			{
				if (standing.MinPlace == standing.MaxPlace)
				{
					LeftLabel.text = string.Format(Strings.GetString("RANK #{0}"), standing.MinPlace);
				}
				else
				{
					LeftLabel.text = string.Format(Strings.GetString("RANK #{0}-{1}"), standing.MinPlace, standing.MaxPlace);
				}
			}
			
			if (LeftLabelRoot != null) 
			{
				LeftLabelRoot.SetActive(true);
			}
			break;

		case HeaderDescriptorLeft.Tier:
			if (LeftLabel != null) 
			{
				// The tier and points headers display the caller's strings as given, which are
				// null when the overload passed none.
				LeftLabel.text = leftHeaderLabel;
			}

			if (LeftLabelRoot != null) 
			{
				LeftLabelRoot.SetActive(true);
			}
			break;
		}

		// middle
		switch (headerDescriptorMiddle)
		{
		case HeaderDescriptorMiddle.None:
			if (MiddleLabelRoot != null) 
			{
				MiddleLabelRoot.SetActive(false);
			}
		break;

		case HeaderDescriptorMiddle.Points:
			if (MiddleLabel != null) 
			{
				MiddleLabel.text = middleHeaderLabel;
			}

			if (MiddleLabelRoot != null) 
			{
				MiddleLabelRoot.SetActive(true);
			}
			break;
		}
	}

	private void BuildRewardUI()
	{
		// Bind reward data
		if (rewards != null)
		{
			// Slots up to lastRewardIndex are filled and the rest are hidden; when there is no
			// rewards array, no slot is touched.
			int lastRewardIndex = rewards.Length - 1;
			bool hasMoreThanTwoRewards = false;
			// With three or more rewards, the first two rewards swap slots.
			if (rewards.Length > 2)
			{
				hasMoreThanTwoRewards = true;
			}

			for (int i = 0; i < RewardItems.Length; ++i )
			{
				RewardItem item = RewardItems[i];
				if (i <= lastRewardIndex)
				{
					// Handle Players
					if (lastRewardIndex == 0 && rewards[i].IsPlayer)
					{
						item.FreeAgentRoot = SingleRewardPlayerItemRoot;
						item.FreeAgent = SingleRewardPlayerItem;
					}
					else if (lastRewardIndex > 0 && i == 0)
					{
						item.FreeAgentRoot = SingleRewardPlayerItemRootSmall;
						item.FreeAgent = SingleRewardPlayerItemSmall;
					}

					// With rewards [A, B, C], slot 0 shows B, slot 1 shows A and slot 2 shows C.
					var reward = rewards[i];
					if (hasMoreThanTwoRewards)
					{
						if (i == 0)
						{
							reward = rewards[1];
						}
						else if (i == 1)				
						{
							reward = rewards[0];
						}
					}

					// Set Items
					item.Set(reward);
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
