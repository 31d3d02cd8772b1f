/*
 * Fills a batter card from a player, a batting slot, a roster position, this-game and all-time
 * stat tables, the opposing pitcher and an optional batting boost ID. Setup first resolves the
 * boost and one shared display amount, then fills the identity labels. BaseballStatFormat then
 * picks one display style, which decides what the three stat rows show. Last come the
 * special-player icon, the matchup panel and the boost label. OKAction closes the dialog, and
 * OnEnable starts the player picture load once, using the player stored by Setup.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DialogBatterCentered : UIDialog
{
	public UILabel				FirstName;
	public UILabel				LastName;
	public UILabel				Nickname;
	public UILabel				Handedness;
	public UILabel				Order;
	public UILabel				Position;
	public UILabel				Hitting;
	public UILabel				Power;
	public UILabel				Speed;
	
	public UILabel				HittingLabel;
	public UILabel				PowerLabel;
	public UILabel				SpeedLabel;
		
	public UILabel				MatchupLabel;
	public GameObject			MatchupInfo;
	public GameObject			MatchupBGGood;
	public GameObject			MatchupBGBad;

	public GameObject			PlayerSpecialIcon;
	public UISprite				PlayerSpecialIconSprite;
	
	public UISlider				HittingProgressBar;
	public UISlider				PowerProgressBar;
	public UISlider				SpeedProgressBar;
	
	public GameObject			FranchisePlayerIcon;	
		
	public UILabel 				BoostedLabel;
	
	public UITexture 			PictureTexture;
	/// <summary>
	/// Set as soon as the picture load starts, so later enables don't start another load.
	/// </summary>
	bool 						pictureLoaded;
	private PlayerData			_playerData;

	/// <summary>
	/// Converted to Color32 on assignment, giving bytes 249, 181, 18, 255. It is applied to boosted
	/// labels and values in the PlayerRatings style only.
	/// </summary>
	Color32						colorBoostedRating = new Color(249f/255f, 181f/255f, 18f/255f, 1f);
	
	public void Setup(
		PlayerData player, 
		int iBattingOrderSlot, 
		ERosterPositionType rosterPosition ,
		DictionaryOfStats playerStatDataThisGame, 
		DictionaryOfStats playerStatDataAllTime, // bbscore playerstats
		bool bOpposingPitcherIsLefty, 
		bool bNeedMatchupMessage, 
		PlayerData playerDataPitcher, 		
		bool bFranchisePlayer,
		string strBattingBoostID,
		System.Action okAction        
    )
    {
		_playerData = player;
        // Each Setup call adds another subscription, so calling Setup twice attaches okAction
        // twice.
        OnClose += okAction;
		
		bool bIsBoosted = false;
		// The boost stays null unless the ID is found, and bIsBoosted guards every later use of
		// it.
		BattingBoost boost = null;
		int iBoostImprovementAmt = 0;
		
		// A shared amount is kept only when every nonzero improvement equals the first nonzero
		// one. For example, hitting 5, power 5 and speed 0 gives 5, while hitting 5 with power 3
		// leaves 0. A boost with amount 0 makes BoostedLabel read BOOSTED instead of a number. An
		// unknown ID leaves the player unboosted.
		if (!string.IsNullOrEmpty(strBattingBoostID))
		{
			boost = AppManager.Instance.StorageManager.Configuration.BattingBoosts.GetByID(strBattingBoostID);
			if (boost != null)
			{
				bIsBoosted = true;
				
				if (boost.HittingImprovement > 0)
				{
					if ((boost.HittingImprovement == boost.PowerImprovement) || (boost.PowerImprovement == 0))
					{
						if ((boost.HittingImprovement == boost.SpeedImprovement) || (boost.SpeedImprovement == 0))
						{
							iBoostImprovementAmt = boost.HittingImprovement;
						}
					}
				}
				else if (boost.PowerImprovement > 0)
				{
					if ((boost.PowerImprovement == boost.SpeedImprovement) || (boost.SpeedImprovement == 0))
					{
						iBoostImprovementAmt = boost.PowerImprovement;
					}
				}
				else if (boost.SpeedImprovement > 0)
				{
					iBoostImprovementAmt = boost.SpeedImprovement;
				}				
			}
		}		
		
	    if (FirstName != null)
   		{
			// The FirstName label gets the full name, while LastName gets the surname alone.
			FirstName.text = player.Firstname + " " + player.Lastname;
    	}
		if (LastName != null)
		{
			LastName.text = player.Lastname;
		}
		if (Nickname != null)
		{
			// A non-empty nickname is wrapped in double quotes; an empty one clears the label.
			if (player.Nickname != string.Empty)
			{
				Nickname.text = "\"" + player.Nickname + "\"";
			}
			else
			{
				Nickname.text = string.Empty;
			}
		}
       	if (Handedness != null)
       	{
        	// Shows the first character of the enum value's name, e.g. a value named Right shows
        	// R.
        	Handedness.text = player.Handedness.ToString().Substring(0,1);
     	}       

        if (Order != null)
     	{
          // For example, slot 3 shows as "3.".
          Order.text = iBattingOrderSlot.ToString() + ".";
        }

      if (Position != null)
   		{
			// Only positions whose int value is 8 or less get an abbreviation; larger values show
			// a single space.
			if((int)rosterPosition <= 8)
			{
				Position.text = RosterData.GetRosterPositionAbbreviation(rosterPosition);
			}
			else
			{
				Position.text = " ";
			}
			
    	}
		
		// now this will decide what we should show based on all of the stats we have
		
		BaseballStatFormat.EBatterDialogStyle style = BaseballStatFormat.WhichStyleShouldBatterDialogUse(player.ID, playerStatDataThisGame, playerStatDataAllTime, bOpposingPitcherIsLefty);
		
		// The chosen style decides what the three rows show, and any style not listed falls to
		// PlayerRatings through default.
		switch(style)
		{
		case BaseballStatFormat.EBatterDialogStyle.PlayerRatings:
		default:
			if (HittingLabel != null)
			{
				HittingLabel.text = Strings.GetString("HITTING");
				// Only this style colors labels and values for the boost, and only for the stats
				// the boost improves.
				if (bIsBoosted && (boost.HittingImprovement > 0))
				{
					HittingLabel.color = colorBoostedRating;
				}
			}
			if (PowerLabel != null)
			{
				PowerLabel.text = Strings.GetString("POWER");
				if (bIsBoosted && (boost.PowerImprovement > 0))
				{
					PowerLabel.color = colorBoostedRating;
				}
			}
			if (SpeedLabel != null)
			{
				SpeedLabel.text = Strings.GetString("SPEED");
				if (bIsBoosted && (boost.SpeedImprovement > 0))
				{
					SpeedLabel.color = colorBoostedRating;
				}
			}
			int iValue;
			if (Hitting != null)
			{
				iValue = player.HittingRating;
				if (bIsBoosted && (boost.HittingImprovement > 0))
				{
					// A boosted value shows rating plus improvement, e.g. hitting 70 with a +5
					// boost shows 75 in the boost color.
					iValue += boost.HittingImprovement;
					Hitting.color = colorBoostedRating;
				}
				Hitting.text = iValue.ToString();
			}
			if (Power != null)
			{
				iValue = player.PowerRating;
				if (bIsBoosted && (boost.PowerImprovement > 0))
				{
					iValue += boost.PowerImprovement;
					Power.color = colorBoostedRating;
				}
				Power.text = iValue.ToString();
			}
			if (Speed != null)
			{
				iValue = player.SpeedRating;
				if (bIsBoosted && (boost.SpeedImprovement > 0))
				{
					iValue += boost.SpeedImprovement;
					Speed.color = colorBoostedRating;
				}
				Speed.text = iValue.ToString();
			}
			break;
		
		case BaseballStatFormat.EBatterDialogStyle.BattingAverageHRsAndRBIs:
			if (HittingLabel != null)
			{
				HittingLabel.text = BaseballStatFormat.GetStatAbbreviation(EStats.BattingAverage);
			}
			if (PowerLabel != null)
			{
				PowerLabel.text = BaseballStatFormat.GetStatAbbreviation(EStats.HomeRuns);
			}
			if (SpeedLabel != null)
			{
				SpeedLabel.text = BaseballStatFormat.GetStatAbbreviation(EStats.RBIs);
			}
			if (Hitting != null)
			{
				// The PlayerRatings branch doesn't reset transforms, so these scale and position
				// changes stay on this instance if Setup is called again.
				Hitting.transform.localScale = new Vector3(68f,68f,0f);
				Hitting.transform.localPosition = new Vector3(174f,51f,0f);
				// Each value combines the player's all-time and this-game stats through
				// BaseballStatFormat.
				Hitting.text = BaseballStatFormat.GetFormattedAllTimePlusGameStatForPlayer(player.ID, EStats.BattingAverage, playerStatDataAllTime, playerStatDataThisGame);
			}
			if (Power != null)
			{
				Power.transform.localScale = new Vector3(68f,68f,0f);
				Power.text = BaseballStatFormat.GetFormattedAllTimePlusGameStatForPlayer(player.ID, EStats.HomeRuns, playerStatDataAllTime, playerStatDataThisGame);
			}
			if (Speed != null)
			{
				Speed.transform.localScale = new Vector3(68f,68f,0f);
				Speed.text = BaseballStatFormat.GetFormattedAllTimePlusGameStatForPlayer(player.ID, EStats.RBIs, playerStatDataAllTime, playerStatDataThisGame);
			}			
			break;
		case BaseballStatFormat.EBatterDialogStyle.BattingAverageOBPAndSlg:
			if (HittingLabel != null)
			{
				HittingLabel.text = BaseballStatFormat.GetStatAbbreviation(EStats.BattingAverage);
			}
			if (PowerLabel != null)
			{
				PowerLabel.text = BaseballStatFormat.GetStatAbbreviation(EStats.OnBasePercentage);
			}
			if (SpeedLabel != null)
			{
				SpeedLabel.text = BaseballStatFormat.GetStatAbbreviation(EStats.SluggingPercentage);
			}
			if (Hitting != null)
			{
				Hitting.transform.localScale = new Vector3(50f,50f,0f);
				Hitting.transform.localPosition = new Vector3(174f,51f,0f);
				Hitting.text = BaseballStatFormat.GetFormattedAllTimePlusGameStatForPlayer(player.ID, EStats.BattingAverage, playerStatDataAllTime, playerStatDataThisGame);
			}
			if (Power != null)
			{
				Power.transform.localScale = new Vector3(50f,50f,0f);
				Power.text = BaseballStatFormat.GetFormattedAllTimePlusGameStatForPlayer(player.ID, EStats.OnBasePercentage, playerStatDataAllTime, playerStatDataThisGame);
			}
			if (Speed != null)
			{
				Speed.transform.localScale = new Vector3(50f,50f,0f);
				Speed.text = BaseballStatFormat.GetFormattedAllTimePlusGameStatForPlayer(player.ID, EStats.SluggingPercentage, playerStatDataAllTime, playerStatDataThisGame);
			}			
			break;
		case BaseballStatFormat.EBatterDialogStyle.BattingVsLHP:
			if (HittingLabel != null)
			{
				// This and the following styles blank the outer rows and show one message in the
				// Power row, with its label as the heading.
				HittingLabel.text = string.Empty;
			}
			if (PowerLabel != null)
			{
				PowerLabel.text = Strings.GetString("BATTING VS LHP");
			}
			if (SpeedLabel != null)
			{
				SpeedLabel.text = string.Empty;
			}
			if (Hitting != null)
			{
				Hitting.text = string.Empty;
			}
			if (Power != null)
			{
				Power.transform.localScale = new Vector3(68f,68f,0f);
				// Reads only the all-time table; this-game stats are not passed.
				Power.text = BaseballStatFormat.GetFormattedPlayerStat(player.ID, EStats.BattingAverageVsLHP, playerStatDataAllTime);
			}
			if (Speed != null)
			{
				Speed.text = string.Empty;
			}			
			break;
		case BaseballStatFormat.EBatterDialogStyle.BattingVsRHP:
			if (HittingLabel != null)
			{
				HittingLabel.text = string.Empty;
			}
			if (PowerLabel != null)
			{
				PowerLabel.text = Strings.GetString("BATTING VS RHP");
			}
			if (SpeedLabel != null)
			{
				SpeedLabel.text = string.Empty;
			}
			if (Hitting != null)
			{
				Hitting.text = string.Empty;
			}
			if (Power != null)
			{
				Power.transform.localScale = new Vector3(68f,68f,0f);
				Power.text = BaseballStatFormat.GetFormattedPlayerStat(player.ID, EStats.BattingAverageVsRHP, playerStatDataAllTime);
			}
			if (Speed != null)
			{
				Speed.text = string.Empty;
			}			
			break;
		case BaseballStatFormat.EBatterDialogStyle.DidSomethingLastTime:
			if (HittingLabel != null)
			{
				HittingLabel.text = string.Empty;
			}
			if (PowerLabel != null)
			{
				PowerLabel.text = Strings.GetString("LAST TIME UP");
			}
			if (SpeedLabel != null)
			{
				SpeedLabel.text = string.Empty;
			}
			if (Hitting != null)
			{
				Hitting.text = string.Empty;
			}
			if (Power != null)
			{
				Power.transform.localScale = new Vector3(50f,50f,0f);
				// The last-time and earlier styles call the same formatter with only the this-game
				// table and differ only in their heading.
				Power.text = BaseballStatFormat.GetBatterDialogInfoOnEarlierOrLastTimeHit(player.ID, playerStatDataThisGame);
			}
			if (Speed != null)
			{
				Speed.text = string.Empty;
			}
			break;
		case BaseballStatFormat.EBatterDialogStyle.DidSomethingEarlier:
			if (HittingLabel != null)
			{
				HittingLabel.text = string.Empty;
			}
			if (PowerLabel != null)
			{
				PowerLabel.text = Strings.GetString("EARLIER IN GAME");
			}
			if (SpeedLabel != null)
			{
				SpeedLabel.text = string.Empty;
			}
			if (Hitting != null)
			{
				Hitting.text = string.Empty;
			}
			if (Power != null)
			{
				Power.transform.localScale = new Vector3(50f,50f,0f);
				Power.text = BaseballStatFormat.GetBatterDialogInfoOnEarlierOrLastTimeHit(player.ID, playerStatDataThisGame);
			}
			if (Speed != null)
			{
				Speed.text = string.Empty;
			}
			break;
		case BaseballStatFormat.EBatterDialogStyle.GameStatLine:
			if (HittingLabel != null)
			{
				HittingLabel.text = string.Empty;
			}
			if (PowerLabel != null)
			{
				PowerLabel.text = Strings.GetString("IN THIS GAME");
			}
			if (SpeedLabel != null)
			{
				SpeedLabel.text = string.Empty;
			}
			if (Hitting != null)
			{
				Hitting.text = string.Empty;
			}
			if (Power != null)
			{
				Power.transform.localScale = new Vector3(50f,50f,0f);
				Power.text = BaseballStatFormat.GetMostRelevantInGameBattingStatsTextForPlayers(player.ID, playerStatDataThisGame, false, false);
			}
			if (Speed != null)
			{
				Speed.text = string.Empty;
			}
			break;
		case BaseballStatFormat.EBatterDialogStyle.Milestone:
			if (HittingLabel != null)
			{
				HittingLabel.text = string.Empty;
			}
			if (PowerLabel != null)
			{
				PowerLabel.text = Strings.GetString("MILESTONE");
			}
			if (SpeedLabel != null)
			{
				SpeedLabel.text = string.Empty;
			}
			if (Hitting != null)
			{
				Hitting.text = string.Empty;
			}
			if (Power != null)
			{
				Power.transform.localScale = new Vector3(42f, 42f,0f);
				// Milestone text uses both tables and the smallest scale of any style.
				Power.text =  BaseballStatFormat.GetBatterDialogInfoOnMilestone(player.ID, playerStatDataThisGame, playerStatDataAllTime);
			}
			if (Speed != null)
			{
				Speed.text = string.Empty;
			}
			break;
		}

		// Prime takes precedence over legend. The franchise icon is set only when neither applies,
		// so for prime or legend players it keeps its earlier state.
		if (PlayerSpecialIcon != null)
		{
			if (player.PrimePlayer)
			{
				PlayerSpecialIcon.SetActive(true);
				if (PlayerSpecialIconSprite != null)
				{
					PlayerSpecialIconSprite.spriteName = "PrimePlayerIcon";
				}
			}
			else if (player.LegendPlayer)
			{
				PlayerSpecialIcon.SetActive(true);
				if (PlayerSpecialIconSprite != null)
				{
					PlayerSpecialIconSprite.spriteName = "LegendsPlayerIcon";
				}
				
			}
			else
			{
				PlayerSpecialIcon.SetActive(false);
				if (FranchisePlayerIcon != null)
				{
					FranchisePlayerIcon.SetActive(bFranchisePlayer);
				}
			}
		}		
							
		// playerDataPitcher is read whenever MatchupInfo is assigned, even when no message is
		// needed, so it must be non-null then.
		if (MatchupInfo != null)
		{
			// A boost hides the matchup message. Clearing the flag here also blanks MatchupLabel
			// below, but only when MatchupInfo is assigned.
			if (bIsBoosted)
			{
				bNeedMatchupMessage = false;
			}
			MatchupInfo.SetActive(bNeedMatchupMessage);
			
			bool bBatterHasAdvantage = player.HittingRating > playerDataPitcher.StuffRating;
			// Ties count as a disadvantage, e.g. hitting 60 against stuff 60 shows the bad
			// background.
			bool bBatterHasDisadvantage = !bBatterHasAdvantage;
			if (MatchupBGGood != null)
			{
				MatchupBGGood.SetActive(bBatterHasAdvantage);
			}
			if (MatchupBGBad != null)
			{
				MatchupBGBad.SetActive(bBatterHasDisadvantage);
			}
		}
			
		if (MatchupLabel != null)
		{
			if (bNeedMatchupMessage)			
			{
				MatchupLabel.text = BaseballSim.GetGoodOrBadBatterPitcherMatchupText(player, playerDataPitcher);
			}
			else
			{
				MatchupLabel.text = string.Empty;
			}
		}
		
		if (BoostedLabel != null)
		{
			if (bIsBoosted)
			{
				if (iBoostImprovementAmt > 0)
				{
					// Fills {0} of the localized format with the shared amount found at the top,
					// e.g. 5.
					BoostedLabel.text = string.Format(Strings.GetString("BOOST +{0}"), iBoostImprovementAmt);
				}
				else
				{			
					BoostedLabel.text = Strings.GetString("BOOSTED");
				}
			}
			else
			{
				BoostedLabel.text = string.Empty;
			}
		}
		
    }


	/// <summary>
	/// Only closes the dialog; okAction reaches the dialog only through the OnClose subscription
	/// made in Setup.
	/// </summary>
	public void OKAction()
	{
		Close();
	}
    
    public void OnEnable()
    {
        // The picture loads for whatever _playerData holds at the first enable with a texture
        // assigned. After that, pictureLoaded blocks any reload, even after a later Setup with
        // another player.
        if (PictureTexture != null && !pictureLoaded)
        {
            StartCoroutine(ImageLoader.LoadPlayerImage(_playerData, PictureTexture));
            pictureLoaded = true;
        }
    }
}
