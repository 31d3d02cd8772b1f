/*
 * Sets up a Facebook prompt whose button visibility comes from one flag. Its title, description,
 * reward line and button text switch between a challenge-your-friends wording for a logged-in
 * player and a login wording that offers a draft pick.
 */
using UnityEngine;
using Zenmetor.Localization;

public class FBFindAFriendItem : MonoBehaviour 
{
	public GameObject fbButton;
	
	public UILabel FBLabel;
	public UILabel FBRewardLabel;
	
	public UILabel TitleLabel;
	public UILabel DescriptionLabel;
	
	public void Set(bool bEnableFBButton, bool bAlreadyLoggedIn)
	{
		// All four labels are filled only when the button reference is assigned.
		if (fbButton != null)
		{
			fbButton.SetActive(bEnableFBButton);
			if (bAlreadyLoggedIn)
			{
				TitleLabel.text = Strings.GetString("PLAY WITH FRIENDS!");
				DescriptionLabel.text = Strings.GetString("Your Facebook friends are waiting...  Challange them today!");
				FBRewardLabel.text = Strings.GetString(string.Empty);
				FBLabel.text = Strings.GetString("Challenge Your Friends");
			}
			else
			{
				TitleLabel.text = Strings.GetString("LOGIN TO FACEBOOK!");
				DescriptionLabel.text = Strings.GetString("Your Facebook friends are waiting...");
				FBRewardLabel.text = Strings.GetString("Login to Get a First Round Draft Pick FREE!");
				FBLabel.text = Strings.GetString("Find Your Friends");
			}	
		}
	}
}
