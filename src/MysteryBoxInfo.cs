using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Lists what a mystery box can hold, one reward item per possible reward; extra items are
/// hidden.
/// </summary>
public class MysteryBoxInfo : UIDialog
{
	public UILabel nameLabel;
	public RewardItem[] RewardItems;

	private System.Action<bool> _okAction;

	public void Set(MysteryBox box, System.Action<bool> okAction)
	{
		_okAction = okAction;
		if (nameLabel != null)
		{
			nameLabel.text = Strings.GetString(box.Name);
		}

		RewardData[] rewards = (box.MysteryBoxRewards != null) ? box.MysteryBoxRewards.Items : null;
		for (int i = 0; RewardItems != null && i < RewardItems.Length; i++)
		{
			bool bUsed = rewards != null && i < rewards.Length;
			RewardItems[i].gameObject.SetActive(bUsed);
			if (bUsed)
			{
				RewardItems[i].Set(rewards[i]);
			}
		}
	}

	public void OkAction()
	{
		if (_okAction != null)
		{
			_okAction(true);
		}
		Close();
	}
}
