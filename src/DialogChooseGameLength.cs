/*
 * Sets up a two-choice dialog for short or full games. Setup fills localized labels, stores the
 * two callbacks and shows locked or unlocked art for each choice from the two allow flags. Each
 * choice handler runs its callback and then closes. For a locked full game, the hint depends on
 * the user's progression: with no division wins and at most six innings played it asks for game
 * wins, otherwise for winning the rookie playoffs.
 */
using System;
	
public class DialogChooseGameLength : UIDialog 
{
	public UILabel titleLabel;
	public UILabel shortLabel;
	public UILabel fullLabel;
	public UILabel shortDescriptionLabel;
	public UILabel fullDescriptionLabel;
	public UILabel shortLockedMessageLabel;
	public UILabel fullLockedMessageLabel;
	
	System.Action choiceShortAction;
	System.Action choiceFullAction;
	
	public UnityEngine.GameObject choiceShort;
	public UnityEngine.GameObject choiceFull;
	public UnityEngine.GameObject fullLockedObject;
	public UnityEngine.GameObject fullUnlockedObject;
	public UnityEngine.GameObject shortLockedObject;
	public UnityEngine.GameObject shortUnlockedObject;
	
	public void Setup(bool bAllowShort, bool bAllowFull, System.Action _choiceShortAction, System.Action _choiceFullAction)
	{
		if (titleLabel != null)
			titleLabel.text = Zenmetor.Localization.Strings.GetString("Choose Game Length");

		if (shortLabel != null)
			shortLabel.text = Zenmetor.Localization.Strings.GetString("SHORT");

		if (fullLabel != null)
			fullLabel.text = Zenmetor.Localization.Strings.GetString("FULL");
		
		if (shortDescriptionLabel != null)
			shortDescriptionLabel.text = Zenmetor.Localization.Strings.GetString("Jump to the 6th Inning!");

		if (fullDescriptionLabel != null)
			fullDescriptionLabel.text = Zenmetor.Localization.Strings.GetString("A Regulation 9 Inning Game!");

		choiceShortAction = _choiceShortAction;
		choiceFullAction = _choiceFullAction;
		
		// Both choice objects are reactivated on every Setup; the allow flags only swap the locked
		// and unlocked children and do not hide a choice.
		if (choiceShort != null)
			choiceShort.SetActive(true);
		
		if (choiceFull != null)
			choiceFull.SetActive(true);
		
		if (fullLockedObject != null)
		{
			fullLockedObject.SetActive(!bAllowFull);
			
			if (fullLockedMessageLabel != null)
			{
				if (!bAllowFull)
				{
                    // Example: DivisionWins 0 with InningsPlayed 7 takes this branch, while
                    // DivisionWins 0 with InningsPlayed 6 falls to the else branch.
                    if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins > 0 || AppManager.Instance.StorageManager.UserData.UserStatData.InningsPlayed > 6)
                    {
                        //User has won division or already played nine innings, don't tell them to win division
                        fullLockedMessageLabel.text = Zenmetor.Localization.Strings.GetString("Win Rookie Playoffs to Unlock Full Games");
                    }
                    else
                    {
                        fullLockedMessageLabel.text = Zenmetor.Localization.Strings.GetString("Win Games to Unlock Full Games");
                    }
				}
				else
				{
					// Clearing the hint keeps an older locked message from lingering when the
					// dialog is set up again with full games allowed.
					fullLockedMessageLabel.text = string.Empty;
				}
			}
		}
		
		if (fullUnlockedObject != null)
		{
			fullUnlockedObject.SetActive(bAllowFull);
		}
		
		if (shortLockedObject != null)
		{
			shortLockedObject.SetActive(!bAllowShort);
			
			if (shortLockedMessageLabel != null)
			{
				if (!bAllowShort)
				{
					shortLockedMessageLabel.text = Zenmetor.Localization.Strings.GetString("Playoff Games are always Full Games");
				}
				else
				{
					shortLockedMessageLabel.text = string.Empty;
				}
			}
		}
		
		if (shortUnlockedObject != null)
		{
			shortUnlockedObject.SetActive(bAllowShort);
		}
	}
	
	public void ChoiceShortAction()
	{
		// The callback runs before Close, so it sees the dialog still open; a null callback just
		// closes.
		if (choiceShortAction != null)
			choiceShortAction();
        
		Close();
	}
	
	public void ChoiceFullAction()
	{
		if (choiceFullAction != null)
			choiceFullAction();
        
		Close();
	}
}
