/*
 * Grants an introductory mystery box on request. Set builds the reward, one box of a fixed ID.
 * After the click gate accepts, GetMinePressed shows a network progress popup, sends the
 * owned-boxes player attribute through SetAttributes, and asks the storage manager to award the
 * reward. The callback hides the popup and, only on success, refreshes the menus and closes.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DialogMysteryBoxIntro : UIDialog
{
    //intro reward
    private RewardData _reward;

    public void Set()
    {
        _reward = new RewardData();
        _reward.MysteryBoxCount = 1;
        _reward.MysteryBoxID = "1000";
    }

    public void GetMinePressed()
    {
        // Set must have run first; otherwise AwardReward receives a null reward.
        if (ShellManager.Instance.ProposeClick(gameObject.collider, 1) == false)
        {
            return;
        }

        NetworkPopupsManager.Instance.ShowNetworkProgress();

        System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute> attributesToUpdate = new System.Collections.Generic.List<zenmetor.Telbeto.PlayerAttribute>();
        // The attribute is built from user data before AwardReward runs, so it reflects the box
        // count held at that moment.
        zenmetor.Telbeto.PlayerAttribute playerAttribute = TelbeToAttribute.MysteryBoxesOwnedAttribute(AppManager.Instance.StorageManager.UserData);
        attributesToUpdate.Add(playerAttribute);

        zenmetor.Telbeto.Telbeto.Instance.SetAttributes( zenmetor.Telbeto.Telbeto.Instance.playerInfo.playerId, attributesToUpdate, null, 0f);

        AppManager.Instance.StorageManager.AwardReward(_reward, OnMysteryBoxIntroRewardCollected);
    }

    /// <summary>
    /// On failure the progress popup is hidden and the dialog stays open, so the award can be
    /// requested again with another tap.
    /// </summary>
    private void OnMysteryBoxIntroRewardCollected(bool success)
    {
        if (success == true)
        {
            NetworkPopupsManager.Instance.HideNetworkProgress();

            ShellManager.Instance.RefreshMenusAfterRewardAwarded();

            Close();
        }
        else
        {
            NetworkPopupsManager.Instance.HideNetworkProgress();
        }
    }
}
