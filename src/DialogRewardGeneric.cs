/*
 * Shows the collected rewards, or a no-reward notice, and reports the OK press to a
 * caller-supplied callback. Set picks one of three layouts from the reward count and hands the
 * array to the matching PrimeRankedRewardItem. OKAction invokes the stored callback with true,
 * plays a UI sound and closes.
 */
using UnityEngine;

public class DialogRewardGeneric : UIDialog
{

    public UILabel RewardTitle;

    public GameObject NoReward;
    public UILabel   NoRewardLabel;


    public GameObject ThreeRewardItem;
    public GameObject TwoRewardItem;

    public PrimeRankedRewardItem prriThreeRewards;
    public PrimeRankedRewardItem prriTwoRewards;

    private System.Action<bool> _okAction;
 
    #region Overrides
	
    #endregion
	
	#region Public Methods
    public void Set(RewardData[] arewardData, System.Action<bool> okAction)
    {
        // The initial 3 is always overwritten: a null or empty array gives 0, and any other array
        // gives its length.
        int iNumRewards = 3;
        if ((arewardData != null) && (arewardData.Length != 0))
        {
            iNumRewards = arewardData.Length;
        }
        else
        {
            iNumRewards = 0;
        }

        if (RewardTitle != null)
        {
            if (iNumRewards == 0)
            {
                RewardTitle.text = Zenmetor.Localization.Strings.GetString("NO REWARD AVAILABLE!");
            }
            else
            {
                RewardTitle.text  = Zenmetor.Localization.Strings.GetString("REWARD COLLECTED!");
            }
        }

        if (iNumRewards == 0)
        {
           NoReward.SetActive(true);
           NoRewardLabel.text = Zenmetor.Localization.Strings.GetString("No Reward Available");

           ThreeRewardItem.SetActive(false);
           TwoRewardItem.SetActive(false);

        }
        else
        {
           NoReward.SetActive(false);

           // Only a count of exactly two uses the two-slot layout. Any other non-zero count, such
           // as 1 or 4, uses the three-slot layout and receives the whole array.
           ThreeRewardItem.SetActive(iNumRewards == 2 ? false : true);
           TwoRewardItem.SetActive (iNumRewards == 2 ? true  : false);


           if (iNumRewards == 2)
           {
               prriTwoRewards.Set(arewardData, PrimeRankedRewardItem.CreationSource.DialogRewardGeneric);
           }
           else
           {
               prriThreeRewards.Set(arewardData, PrimeRankedRewardItem.CreationSource.DialogRewardGeneric);
           }
           
        }

        _okAction = okAction;
    }


    public void OKAction() 
    {
        if (_okAction != null)
        {
            _okAction(true);
        }
        AppManager.Instance.GameSoundManager.PlayUISlide();
        Close();
	}   
 
	
	
	#endregion		
}
