/*
 * Shows a level-up summary with up to one reward per assigned reward slot. Setup stores the
 * rewards and callback, sets the labels and fills the slots; the OK button runs the callback and
 * then closes.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DialogPostLevelUpPrize : UIDialog
{
    public UILabel ButtonOKLabel;
    public UILabel OverallTitleLabel;
    public UILabel StatusLine1Label;
    public UILabel PrizesTitleLabel;
    public RewardItem[] RewardItems;

    private RewardData[] rewards;
    private System.Action _okButtonAction;

    public void Setup(
        string overallTitle, string status1Str, string prizesTitle, RewardData [] rewards, System.Action okButtonAction)
    {
        this.rewards = rewards;
        _okButtonAction = okButtonAction;        

        if (ButtonOKLabel != null)
        {
            ButtonOKLabel.text = Strings.GetString("OK");
        }

        if (OverallTitleLabel != null)
        {
            OverallTitleLabel.text = overallTitle;
        }

        if (PrizesTitleLabel != null)
        {
            PrizesTitleLabel.text = prizesTitle;
        }

        if (StatusLine1Label != null)
        {
            StatusLine1Label.text = status1Str;
        }

        // Slots must be assigned before Setup runs, since the rewards are written into them here.
        BuildRewardUI();              
    }

    public void OKButtonAction()
    {        
        // The callback runs before Close.
        if (_okButtonAction != null)
        {
            _okButtonAction();
        }

        Close();
    }

    private void BuildRewardUI()
    {
        if (rewards != null)
        {         
            // Fills only as many slots as both arrays allow; three slots and two rewards fill two,
            // and the third slot is left as it was.
            for (int i = 0; i < RewardItems.Length && i < rewards.Length; i++)
            {               
                RewardItem item =                    
                    RewardItems[i];

                RewardData rewardData = rewards[i];

                item.Set(rewardData);
                item.gameObject.SetActive(true);            

            }            
        }
    }
}
