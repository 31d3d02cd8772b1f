/*
 * Fills a pitcher info card from a player record and the simulation's fatigue state for that
 * team's current pitcher. Setup writes the names, handedness and the three ratings with their
 * bars. It also sets a localized fatigue alert and the localized pitch list. The given callback
 * runs when the dialog closes.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogPitcher : UIDialog 
{
	public UILabel FirstName;
	public UILabel LastName;
	public UILabel Nickname;
	public UILabel Handedness;
	public UILabel Arm;
	public UILabel Control;
	public UILabel Stuff;
	public UILabel PitchTypes;
	public GameObject Alert;
	public UILabel AlertLabel;
    public UISlider ArmProgressBar;
    public UISlider ControlProgressBar;
    public UISlider StuffProgressBar;



	public void Setup(PlayerData player, TeamData teamData, System.Action okAction)
	{
		// The callback is added to OnClose, so calling Setup twice on one dialog adds it twice.
		OnClose += okAction;

		if(FirstName != null)
		{
			FirstName.text = player.Firstname + " " + player.Lastname;
		}
		if(LastName != null)
		{
			LastName.text = player.Lastname;
		}
		if(Nickname != null)
		{
			if (player.Nickname != string.Empty)
			{
				Nickname.text = "\"" + player.Nickname + "\"";
			}else{
				Nickname.text = string.Empty;
			}
		}
		
		if (Handedness != null)
		{
			// Shows only the first character of the handedness enum name.
			Handedness.text = player.Handedness.ToString().Substring(0,1);
		}
		
		if (Arm != null)
		{
			Arm.text = player.ArmRating.ToString();
		    // The bar value is the rating divided by 9: a rating of 9 gives a full bar of 1.0, and
		    // 3 gives about 0.33.
		    ArmProgressBar.sliderValue = player.ArmRating / 9f;
		}
		if (Control != null)
		{
			Control.text = player.ControlRating.ToString();
            ControlProgressBar.sliderValue = player.ControlRating / 9f;
		}
		
		if (Stuff != null && StuffProgressBar != null)
		{
			Stuff.text = player.StuffRating.ToString();
            StuffProgressBar.sliderValue = player.StuffRating / 9f;
		}
		
		BaseballSim.EPitcherFatigue fatigue = GameplayManager.Instance.baseballSim.GetPitcherFatigueForTeamsCurrentPitcher(teamData);
		
		// Strong and any value not listed hide the alert; every other level shows its localized
		// name.
		switch(fatigue)
		{
			case (BaseballSim.EPitcherFatigue.Strong):
			default:
					
			Alert.SetActive(false);
					
			break;
					
			case (BaseballSim.EPitcherFatigue.Tiring):
					
			AlertLabel.text = Zenmetor.Localization.Strings.GetString("Tiring");
			Alert.SetActive(true);
					
			break;
					
			case (BaseballSim.EPitcherFatigue.Fading):
					
			AlertLabel.text = Zenmetor.Localization.Strings.GetString("Fading");
			Alert.SetActive(true);
					
			break;
					
			case (BaseballSim.EPitcherFatigue.Drained):
					
			AlertLabel.text = Zenmetor.Localization.Strings.GetString("Drained");
			Alert.SetActive(true);
					
			break;
					
				case (BaseballSim.EPitcherFatigue.Exhausted):
					
			AlertLabel.text = Zenmetor.Localization.Strings.GetString("Exhausted");
			Alert.SetActive(true);
					
			break;
					
			case (BaseballSim.EPitcherFatigue.Dying):
					
			AlertLabel.text = Zenmetor.Localization.Strings.GetString("Dying");
			Alert.SetActive(true);
					
			break;
		}
		
		if (PitchTypes != null)
		{
			List<string> stringValues = new List<string>();

			// Each pitch enum name is used as a localization key, kept in the player's pitch
			// order.
			foreach(EPitchType type in player.PitchTypes)
			{
				stringValues.Add(Zenmetor.Localization.Strings.GetString(type.ToString()));
			}

			// The separator is localized too, so the list reads correctly in the current language.
			string result = string.Join(Zenmetor.Localization.Strings.GetString(", "), stringValues.ToArray());
			PitchTypes.text = result;
		}
	}

    public void OkAction()
    {
        this.Close();
    }
}
