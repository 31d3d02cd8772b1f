/*
 * Shows a Facebook button and a More Games entry with a badge that holds the PlayHavenInterface
 * badge number. Update asks for that number again every frame so the badge follows it and hides
 * whenever it is zero.
 */
using UnityEngine;
using Zenmetor.Localization;

public class FBGetMoreItem : MonoBehaviour 
{
	public GameObject fbButton;
	public BadgeItem badgeItem;
	
	public UILabel FBLabel;
	public UILabel MoreGamesLabel;
	
	public void Set(bool bEnableFBButton)
	{
		if (fbButton != null)
		{
			fbButton.SetActive(bEnableFBButton);
			FBLabel.text = Strings.GetString("Find Your Friends");
		}
		if (badgeItem != null)
		{
			badgeItem.Set(Zenmetor.PlayHavenInterface.GetBadgeNumber());
			MoreGamesLabel.text = Strings.GetString("More Games");
		}
		
	}
	
	public void Update()
	{
		if (badgeItem != null)
		{
			badgeItem.Set(Zenmetor.PlayHavenInterface.GetBadgeNumber());
		}
	}
}
