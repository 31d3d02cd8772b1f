/*
 * Runs a dialog that links to achievements and leaderboards. Start picks the title's localization
 * key from the wrapper's IsPgsSupported flag and sets the two button labels. Each click handler
 * asks the wrapper's AndroidGameServices to open its screen, then plays the UI click sound.
 */
using UnityEngine;
using Diagnostics = System.Diagnostics;

public class DialogAndroidGameServices : UIDialog
{
	public UILabel						achievementsLabel;
	public UILabel						leaderboardsLabel;
	public UILabel						dialogTitleLabel;
		
	void Start()
	{
		if (ASocial_Wrapper.Instance.AndroidGameServices.IsPgsSupported)
		{
			dialogTitleLabel.localizedText.Id = "Google Play Games";
		}
		else
		{
			dialogTitleLabel.localizedText.Id = "GameCircle Games";
		}
		
		achievementsLabel.localizedText.Id = "Achievements";
		leaderboardsLabel.localizedText.Id =  "Leaderboards";
	}
	
	void CancelAction()
	{
        // The controller may be unassigned, so the dialog is only dismissed when one is present.
        if (controller)
        {
            controller.Dismiss();
        }
	}
	
	void onAchievementsButtonClick()
	{           
		ASocial_Wrapper.Instance.AndroidGameServices.ShowAchievements();
		AppManager.Instance.GameSoundManager.PlayUIClick();
	}

    void onLeaderboardsButtonClick()
    {    
		ASocial_Wrapper.Instance.AndroidGameServices.ShowLeaderboards();
		AppManager.Instance.GameSoundManager.PlayUIClick();
    }

}
