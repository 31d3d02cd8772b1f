/*
 * Fills a pitcher dialog with the current pitcher's fatigue-adjusted ratings, handedness, innings
 * pitched, runs allowed and photo, then runs one of three caller callbacks on a button press.
 * Ratings come from the simulation's fatigue functions, are clamped to at least 1, and are colored
 * by how far they fell. The change-pitcher option is shown only when the first callback exists.
 * Each button handler runs its callback, if there is one, only after the HUD accepts the click,
 * and then closes the dialog.
 */
using UnityEngine;
using System;
using Zenmetor.Localization;

public class DialogChangePitcher : UIDialog
{
	public UILabel textLabel;
	
	public UILabel choice1Label;
	public UILabel choice2Label;
	public UILabel choice3Label;
	
	public GameObject	changePitcherObj;
	
	public UILabel		playerNameLabel;
	public UILabel		playerArmLabel;
	public UILabel		playerControlLabel;
	public UILabel		playerStuffLabel;
	public UILabel		playerThrowsLabel;
	public UILabel		playerInningsLabel;
	public UILabel		playerRunsLabel;
	public UITexture	PlayerPhotoTexture;
	
	private Action action1;
	private Action action2;
	private Action action3;
	
	/// <summary>
	/// playerDataPitcher and teamData must be non-null wherever their labels are assigned. text
	/// goes to the player name label and textForEnergyBarChoice to the second choice label.
	/// </summary>
	public void Setup(PlayerData playerDataPitcher, TeamData teamData, string text, string textForEnergyBarChoice, Action _action1, Action _action2, Action _action3)
	{
		// Display Player Name being changed
		if(playerNameLabel != null)
		{
			playerNameLabel.text = text;		
		}

		int nRatingActual;
		int nRatingModified;
		int nRatingDelta;
		
		
		
		if (playerArmLabel != null)
		{
			nRatingActual = playerDataPitcher.ArmRating;
			nRatingModified = GameplayManager.Instance.baseballSim.GetModifiedArmRatingDueToCurrentPitcherFatigue(nRatingActual);
			// The fatigue result is floored at 1, so no shown rating drops below 1.
			if (nRatingModified < 1)
			{
				nRatingModified = 1;
			}
			playerArmLabel.text = nRatingModified.ToString();
			
			// Color follows the drop from the base rating: 0 gives white, 1 or 2 gives yellow and
			// 3 or more gives red. For an arm rating of 60 shown as 58 the delta is 2 and the
			// label is yellow. A negative delta, where the clamp lifts the value above the base,
			// is also under 3 and shows yellow.
			nRatingDelta = nRatingActual - nRatingModified;
			if (nRatingDelta == 0) 
			{
				playerArmLabel.color = Color.white;
			}
			else if (nRatingDelta < 3)
			{
				playerArmLabel.color = Color.yellow;
			}
			else 
			{
				playerArmLabel.color = Color.red;
			}
		}
		
		if (playerControlLabel != null)
		{
			nRatingActual = playerDataPitcher.ControlRating;
			nRatingModified = GameplayManager.Instance.baseballSim.GetModifiedControlRatingDueToCurrentPitcherFatigue(nRatingActual);
			if (nRatingModified < 1)
			{
				nRatingModified = 1;
			}
			playerControlLabel.text = nRatingModified.ToString();
			
			nRatingDelta = nRatingActual - nRatingModified;
			if (nRatingDelta == 0) 
			{
				playerControlLabel.color = Color.white;
			}
			else if (nRatingDelta < 3)
			{
				playerControlLabel.color = Color.yellow;
			}
			else 
			{
				playerControlLabel.color = Color.red;
			}
		}
		
		if (playerStuffLabel != null)
		{
			nRatingActual = playerDataPitcher.StuffRating;
			nRatingModified = GameplayManager.Instance.baseballSim.GetModifiedStuffRatingDueToCurrentPitcherFatigue(nRatingActual);
			if (nRatingModified < 1)
			{
				nRatingModified = 1;
			}
			playerStuffLabel.text = nRatingModified.ToString();
			
			nRatingDelta = nRatingActual - nRatingModified;
			if (nRatingDelta == 0) 
			{
				playerStuffLabel.color = Color.white;
			}
			else if (nRatingDelta < 3)
			{
				playerStuffLabel.color = Color.yellow;
			}
			else 
			{
				playerStuffLabel.color = Color.red;
			}
		}
		
		// Display Player Throws information
		if(playerThrowsLabel != null)
		{
			playerThrowsLabel.text = playerDataPitcher.Handedness.ToString().Substring(0,1);		
		}
		
		// Display Player Innings Pitched information
		if(playerInningsLabel != null)
		{
			playerInningsLabel.text = BaseballStatFormat.GetFormattedPlayerStat(playerDataPitcher.ID, EStats.InningsPitched, teamData.PlayerStats);		
		}
		
		// Display Player Runs Allowed information
		if(playerRunsLabel != null)
		{
			playerRunsLabel.text = teamData.CurrentPitcherRunsAllowed.ToString();		
		}
		
		if (PlayerPhotoTexture != null)
		{
			// The photo loads in a coroutine on this component, so it can appear after Setup
			// returns.
			StartCoroutine(ImageLoader.LoadPlayerImage(playerDataPitcher, PlayerPhotoTexture));
		}
		
		
		
		// Display Change Pitcher option based on if Change Pitcher is available
		if(choice2Label != null)
		{
			choice2Label.text = textForEnergyBarChoice;			
		}
		
		if(changePitcherObj != null)
		{
			// The change-pitcher control shows only when a first callback was passed.
			changePitcherObj.SetActive((_action1 != null));	
		}
		
		// Store actions for button presses
		action1 = _action1;
		action2 = _action2;
		action3 = _action3;
	}
	
	public void Action1()
	{
		if (!HUDController.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}
		
		if(action1 != null) action1();
		Close();
	}
	
	public void Action2()
	{
		if (!HUDController.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}
		
		if(action2 != null) action2();
		Close();
	}
	
	public void Action3()
	{
		if (!HUDController.Instance.ProposeClick(gameObject.collider))
		{
			return;
		}
		
		if(action3 != null) action3();
		Close();
	}
}
