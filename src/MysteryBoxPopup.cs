using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Shows the reward that came out of an opened mystery box.
/// </summary>
public class MysteryBoxPopup : UIDialog
{
	public UILabel titleLabel;
	public RewardItem rewardItem;

	private System.Action<bool> _okAction;

	public void Set(MysteryBox box, RewardData reward, System.Action<bool> okAction)
	{
		_okAction = okAction;
		if (titleLabel != null)
		{
			titleLabel.text = Strings.GetString(box.Name);
		}
		if (rewardItem != null && reward != null)
		{
			rewardItem.Set(reward);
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
