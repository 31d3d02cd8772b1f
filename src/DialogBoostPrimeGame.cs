/*
 * Shows the pre-game matchup for a prime event and offers up to three team-wide batting boosts
 * before play. Setup fills the titles, team names, initials and helmet colors for the active game,
 * and sizes two quality bars from a checkmark comparison. It builds each boost entry from the
 * configured boost with ID "1", "2" or "3": the price goes on the premium-currency button or the
 * other currency button, plus a video button when a rewarded video is available. Purchase and done
 * handlers run their stored callback and then close. Video handlers play a video; on success they
 * close and hand that slot's video callback to a confirm dialog, and on failure they hide that
 * slot's video button.
 */
using UnityEngine;
using System;

public class DialogBoostPrimeGame : UIDialog
{
	public UILabel TitleLabel;
	public UILabel Team1NameLabel;
	public UILabel Team2NameLabel;
	public UILabel VsLabel;
	public UILabel OKLabel;
	public UILabel OverallTitleLabel;
	public GameObject overallBarUs;
	public GameObject overallBarThem;
	public UILabel myInitialLabel;
	public UILabel opponentInitialLabel;
	public UISprite myHelmetBill;
	public UISprite myHelmetBase;
	public UISprite opponentHelmetBill;
	public UISprite opponentHelmetBase;
	
	/// <summary>
	/// Purchase callbacks for boost slots 1 to 3, run by Button1Action to Button3Action.
	/// </summary>
	private Action _button1PressedAction;
	private Action _button2PressedAction;
	private Action _button3PressedAction;
	/// <summary>
	/// Video-reward callbacks for the same slots. They are not run here but passed to the confirm
	/// dialog after a successful video.
	/// </summary>
	private Action _button1PressedActionCVA;
	private Action _button2PressedActionCVA;
	private Action _button3PressedActionCVA;
	/// <summary>
	/// Runs when the user plays without a boost.
	/// </summary>
	private Action _userDoneAction;

	public PrimeEventItem PrimeEventItem;
	public UILabel BoostTitleLabel;
	public UILabel IncreaseOffenseLabel;
	public UILabel ForThisGameLabel;
	public GameObject Boost1Entry;
	public GameObject HCButton1;
	public GameObject SCButton1;
	public GameObject CVAButton1;
	public UILabel HitLabel1;
	public UILabel PowLabel1;
	public UILabel SpeedLabel1;
	public UILabel HCLabel1;
	public UILabel SCLabel1;
	public GameObject Boost2Entry;
	public GameObject HCButton2;
	public GameObject SCButton2;
	public GameObject CVAButton2;
	public UILabel HitLabel2;
	public UILabel PowLabel2;
	public UILabel SpeedLabel2;
	public UILabel HCLabel2;
	public UILabel SCLabel2;
	public GameObject Boost3Entry;
	public GameObject HCButton3;
	public GameObject SCButton3;
	public GameObject CVAButton3;
	public UILabel HitLabel3;
	public UILabel PowLabel3;
	public UILabel SpeedLabel3;
	public UILabel HCLabel3;
	public UILabel SCLabel3;

	public void Setup( Action button1PressedAction, 
	                   Action button2PressedAction,
	                   Action button3PressedAction,
	                   Action button1PressedActionCVA, 
	                   Action button2PressedActionCVA,
	                   Action button3PressedActionCVA,
	                   Action userDoneAction)
	{
		// All callbacks are stored first; the rest of Setup only reads game data and configuration
		// and updates the UI.
		_button1PressedAction = button1PressedAction;
		_button2PressedAction = button2PressedAction;
		_button3PressedAction = button3PressedAction;
		_button1PressedActionCVA = button1PressedActionCVA;
		_button2PressedActionCVA = button2PressedActionCVA;
		_button3PressedActionCVA = button3PressedActionCVA;
		_userDoneAction = userDoneAction;

		if (TitleLabel != null)
		{
			TitleLabel.text = Zenmetor.Localization.Strings.GetString("Prime Game Matchup");
		}
	
		// team names
		GameData gameData = AppManager.Instance.ActiveGame;

		if (Team1NameLabel != null)
		{
			// Team1 is the home team and Team2 the visitors; the my/opponent fields below follow
			// the same split.
			Team1NameLabel.text = gameData.HomeTeam.Name;
		}

		if (Team2NameLabel != null)
		{
			Team2NameLabel.text = gameData.VisitingTeam.Name;
		}
		
		if (VsLabel != null)
		{
			VsLabel.text = Zenmetor.Localization.Strings.GetString("VS.");
		}
		
		if (OKLabel != null)
		{
			OKLabel.text = Zenmetor.Localization.Strings.GetString("PLAY WITHOUT BOOST");
		}
		
		if (OverallTitleLabel != null)
		{
			OverallTitleLabel.text = Zenmetor.Localization.Strings.GetString("Overall Quality");
		}

		//overall expectation
		int compareOverall = gameData.HomeTeam.HowManyOverallCheckmarksInComparison(gameData.VisitingTeam);
		// Example: a comparison of +8 gives (40 + 8) / 40 = 1.2, so our bar is drawn at 1.2 times
		// its width and theirs at 2 - 1.2 = 0.8 times.
		float fOver = 40;
		float factor = (fOver + compareOverall) / fOver;	 //we need the big bar to be up to 2x as wide as the normal bar.

		// Clamping keeps both bars visible. A comparison of +37 would give 1.925 and -37 would
		// give 0.075; these become 1.92 and 0.08.
		if (factor > 1.92f)
		{
			factor = 1.92f;  //max bar factor
		}
		else if (factor < 0.08f)
		{
			factor = 0.08f;  //min bar factor
		}
		Vector3 barScale;
		if (overallBarUs != null)
		{
			// Width is multiplied onto the bar's current local scale, so each Setup call scales
			// from whatever width the bar already has. Height and depth are kept.
			barScale = overallBarUs.transform.localScale;
			Vector3 temp = new Vector3();
			temp.x = factor * barScale.x;	
			temp.y = barScale.y;
			temp.z = barScale.z;
			overallBarUs.transform.localScale = temp;
			overallBarUs.SetActive(true);
		}
		
		if (overallBarThem != null)
		{
			barScale = overallBarThem.transform.localScale;
			Vector3 temp = new Vector3();
			// The opponent bar uses the complement, 2 - factor, so as one bar grows the other
			// shrinks by the same amount.
			temp.x = (2-factor) * barScale.x;	
			temp.y = barScale.y;
			temp.z = barScale.z;
			overallBarThem.transform.localScale = temp;
			overallBarThem.SetActive(true);
		}

		// initials
		if (myInitialLabel != null)
		{
			// Uses the team name's first letter in upper case, tinted with the cap logo color. An
			// empty name makes Substring throw.
			myInitialLabel.text = "" + gameData.HomeTeam.Name.Substring(0,1).ToUpper();
			myInitialLabel.color = gameData.HomeTeamUniform.CapLogoColor32;
		}
		if (opponentInitialLabel != null)
		{
			opponentInitialLabel.text = "" + gameData.VisitingTeam.Name.Substring(0,1).ToUpper();
			opponentInitialLabel.color = gameData.VisitingTeamUniform.CapLogoColor32;
		}

		// helmets
		if (myHelmetBase != null)
		{
			// Helmet base and bill take the cap's general and brim colors from each team's
			// uniform.
			myHelmetBase.color = gameData.HomeTeamUniform.CapGeneralColor32;
		}
		if (myHelmetBill != null)
		{
			myHelmetBill.color = gameData.HomeTeamUniform.CapBrimColor32;
		}
		if (opponentHelmetBase != null)
		{
			opponentHelmetBase.color = gameData.VisitingTeamUniform.CapGeneralColor32;
		}
		if (opponentHelmetBill != null)
		{
			opponentHelmetBill.color = gameData.VisitingTeamUniform.CapBrimColor32;
		}


		//Prime Event Header
		if (PrimeEventItem != null)
		{
			// The event header is filled only when stored prime event data exists; otherwise the
			// item keeps its current content.
			UserPrimeEventData upd = AppManager.Instance.StorageManager.UserData.PrimeEventData;
			if (upd != null)
			{
				PrimeEventItem.Set(upd);

			}
		}

		if (BoostTitleLabel != null)
		{
			BoostTitleLabel.text = Zenmetor.Localization.Strings.GetString("BOOST YOUR ENTIRE TEAM");
		}
		if (IncreaseOffenseLabel != null)
		{
			IncreaseOffenseLabel.text = Zenmetor.Localization.Strings.GetString("INCREASE YOUR OFFENSE");
		}
		if (ForThisGameLabel != null)
		{
			ForThisGameLabel.text = Zenmetor.Localization.Strings.GetString("FOR THIS GAME");
		}
		
		// Slot 1 reads the boost with ID "1". A missing or inactive boost hides the whole entry
		// and leaves its child widgets untouched.
		BattingBoost bb = AppManager.Instance.StorageManager.Configuration.BattingBoosts.GetByID("1");
		if (bb != null && bb.Active)
		{
			if (Boost1Entry != null)
			{
				Boost1Entry.SetActive(true);
			}
			// Each improvement line is filled only for a positive value; for example,
			// HittingImprovement 3 formats the localized "+{0} HITTING" string with 3. A value of
			// 0 or less blanks the line.
			if (bb.HittingImprovement > 0)
			{
				if (HitLabel1 != null)
				{
					HitLabel1.text = string.Format(Zenmetor.Localization.Strings.GetString("+{0} HITTING"), bb.HittingImprovement);
				}
			}
			else
			{
				if (HitLabel1 != null)
				{
					HitLabel1.text = string.Empty;
				}
			}
			if (bb.PowerImprovement > 0)
			{
				if (PowLabel1 != null)
				{
					PowLabel1.text = string.Format(Zenmetor.Localization.Strings.GetString("+{0} POWER"), bb.PowerImprovement);
				}
			}
			else
			{
				if (PowLabel1 != null)
				{
					PowLabel1.text = string.Empty;
				}
			}

			if (bb.SpeedImprovement > 0)
			{				
				if (SpeedLabel1 != null)
				{
					SpeedLabel1.text = string.Format(Zenmetor.Localization.Strings.GetString("+{0} SPEED"), bb.SpeedImprovement);
				}
			}
			else
			{
				if (SpeedLabel1 != null)
				{
					SpeedLabel1.text = string.Empty;										
				}
			}
			
			// Premium boosts show the price on the HC button and hide SC; any other currency does
			// the reverse. Exactly one price button is active when both are assigned.
			if (bb.CurrencyType == CurrencyType.Premium)
			{
				if (HCButton1 != null) 
				{
					HCButton1.SetActive(true);
				}
				if (HCLabel1 != null)
				{
					HCLabel1.text = bb.Price.ToString();
				}
				if (SCButton1 != null)
				{
					SCButton1.SetActive(false);
				}
			}
			else
			{
				if (SCButton1 != null) 
				{
					SCButton1.SetActive(true);
				}
				if (SCLabel1 != null)
				{
					SCLabel1.text = bb.Price.ToString();
				}
				if (HCButton1 != null)
				{
					HCButton1.SetActive(false);
				}
			}
			
			// The video button shows only when a rewarded Prime video is available now and this
			// boost allows video acquisition.
			if ( (CVAButton1 != null) )
			{			
				if ( AppManager.Instance.IsVideoForItemAvailable(VideoRewardType.Prime) && bb.CanAcquireViaCVA && CVAButton1 != null)
				{
					CVAButton1.SetActive(true);
				}
				else
				{
					CVAButton1.SetActive(false);
				}
			}
		}
		else
		{
			if (Boost1Entry != null)
			{
				Boost1Entry.SetActive(false);
			}
		}
		
		// Slot 2 follows slot 1's rules, using the boost with ID "2" and the widgets ending in 2.
		bb = AppManager.Instance.StorageManager.Configuration.BattingBoosts.GetByID("2");
		if (bb != null && bb.Active)
		{
			if (Boost2Entry != null)
			{
				Boost2Entry.SetActive(true);
			}
			if (bb.HittingImprovement > 0)
			{
				if (HitLabel2 != null)
				{
					HitLabel2.text = string.Format(Zenmetor.Localization.Strings.GetString("+{0} HITTING"), bb.HittingImprovement);
				}
			}
			else
			{
				if (HitLabel2 != null)
				{
					HitLabel2.text = string.Empty;
				}
			}
			
			if (bb.PowerImprovement > 0)
			{
				if (PowLabel2 != null)
				{
					PowLabel2.text = string.Format(Zenmetor.Localization.Strings.GetString("+{0} POWER"), bb.PowerImprovement);
				}
			}
			else
			{
				if (PowLabel2 != null)
				{
					PowLabel2.text = string.Empty;
				}
			}
			
			if (bb.SpeedImprovement > 0)
			{				
				if (SpeedLabel2 != null)
				{
					SpeedLabel2.text = string.Format(Zenmetor.Localization.Strings.GetString("+{0} SPEED"), bb.SpeedImprovement);
				}
			}
			else
			{
				if (SpeedLabel2 != null)
				{
					SpeedLabel2.text = string.Empty;										
				}
			}
			
			if (bb.CurrencyType == CurrencyType.Premium)
			{
				if (HCButton2 != null) 
				{
					HCButton2.SetActive(true);
				}
				if (HCLabel2 != null)
				{
					HCLabel2.text = bb.Price.ToString();
				}
				if (SCButton2 != null)
				{
					SCButton2.SetActive(false);
				}
			}
			else
			{
				if (SCButton2 != null) 
				{
					SCButton2.SetActive(true);
				}
				if (SCLabel2 != null)
				{
					SCLabel2.text = bb.Price.ToString();
				}
				if (HCButton2 != null)
				{
					HCButton2.SetActive(false);
				}
			}
			
			if ( (CVAButton2 != null) )
			{			
				if ( AppManager.Instance.IsVideoForItemAvailable(VideoRewardType.Prime) && bb.CanAcquireViaCVA && CVAButton2 != null)
				{
					CVAButton2.SetActive(true);
				}
				else
				{
					CVAButton2.SetActive(false);
				}
			}
		}
		else
		{
			if (Boost2Entry != null)
			{
				Boost2Entry.SetActive(false);
			}
		}
		
		// Slot 3 follows the same rules, using the boost with ID "3".
		bb = AppManager.Instance.StorageManager.Configuration.BattingBoosts.GetByID("3");
		if (bb != null && bb.Active)
		{
			if (Boost3Entry != null)
			{
				Boost3Entry.SetActive(true);
			}
			if (bb.HittingImprovement > 0)
			{
				if (HitLabel3 != null)
				{
					HitLabel3.text = string.Format(Zenmetor.Localization.Strings.GetString("+{0} HITTING"), bb.HittingImprovement);
				}
			}
			else
			{
				if (HitLabel3 != null)
				{
					HitLabel3.text = string.Empty;
				}
			}
			
			if (bb.PowerImprovement > 0)
			{
				if (PowLabel3 != null)
				{
					PowLabel3.text = string.Format(Zenmetor.Localization.Strings.GetString("+{0} POWER"), bb.PowerImprovement);
				}
			}
			else
			{
				if (PowLabel3 != null)
				{
					PowLabel3.text = string.Empty;
				}
			}
			
			if (bb.SpeedImprovement > 0)
			{				
				if (SpeedLabel3 != null)
				{
					SpeedLabel3.text = string.Format(Zenmetor.Localization.Strings.GetString("+{0} SPEED"), bb.SpeedImprovement);
				}
			}
			else
			{
				if (SpeedLabel3 != null)
				{
					SpeedLabel3.text = string.Empty;										
				}
			}
			
			if (bb.CurrencyType == CurrencyType.Premium)
			{
				if (HCButton3 != null) 
				{
					HCButton3.SetActive(true);
				}
				if (HCLabel3 != null)
				{
					HCLabel3.text = bb.Price.ToString();
				}
				if (SCButton3 != null)
				{
					SCButton3.SetActive(false);
				}
			}
			else
			{
				if (SCButton3 != null) 
				{
					SCButton3.SetActive(true);
				}
				if (SCLabel3 != null)
				{
					SCLabel3.text = bb.Price.ToString();
				}
				if (HCButton3 != null)
				{
					HCButton3.SetActive(false);
				}
			}	
			
			if ( (CVAButton3 != null) )
			{			
				if ( AppManager.Instance.IsVideoForItemAvailable(VideoRewardType.Prime) && bb.CanAcquireViaCVA && CVAButton3 != null)
				{
					CVAButton3.SetActive(true);
				}
				else
				{
					CVAButton3.SetActive(false);
				}
			}
		}
		else
		{
			if (Boost3Entry != null)
			{
				Boost3Entry.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// The callback runs before Close. A null callback just closes the dialog.
	/// </summary>
	public void Button1Action()
	{
		if (_button1PressedAction != null)
		{
			_button1PressedAction();
		}
		Close();
	}
	
	public void Button2Action()
	{
		if (_button2PressedAction != null)
		{
			_button2PressedAction();
		}
		Close();
	}
	
	public void Button3Action()
	{
		if (_button3PressedAction != null)
		{
			_button3PressedAction();
		}
		Close();
	}

	/// <summary>
	/// Starts a rewarded video. The result arrives in ShowCVAds1Confirm, and the dialog stays open
	/// while the video plays.
	/// </summary>
	public void CVAButton1Action()
	{
		AppManager.Instance.PlayVideoForItem(VideoRewardType.Prime, ShowCVAds1Confirm);
	}
	
	public void CVAButton2Action()
	{
		AppManager.Instance.PlayVideoForItem(VideoRewardType.Prime, ShowCVAds2Confirm);
	}
	
	public void CVAButton3Action()
	{
		AppManager.Instance.PlayVideoForItem(VideoRewardType.Prime, ShowCVAds3Confirm);
	}
	
	/// <summary>
	/// On success the dialog closes first, then the slot's video callback goes to the confirm
	/// dialog, so the callback runs only from there. On failure the slot's video button is hidden,
	/// so that slot cannot retry from this dialog.
	/// </summary>
	private void ShowCVAds1Confirm(bool bSuccess)
	{
		if ( bSuccess )
		{
			Close();
			
			HUDController.Instance.ShowCVAdsConfirm("Prime Event Boost", _button1PressedActionCVA);
		}
		else
		{
			CVAButton1.SetActive(false);
		}
	}
	
	/// <summary>
	/// Same as slot 1, for slot 2's callback and button.
	/// </summary>
	private void ShowCVAds2Confirm(bool bSuccess)
	{
		if ( bSuccess )
		{
			Close();
			
			HUDController.Instance.ShowCVAdsConfirm("Prime Event Boost", _button2PressedActionCVA);
		}
		else
		{
			CVAButton2.SetActive(false);
		}
	}
	
	/// <summary>
	/// Same as slot 1, for slot 3's callback and button.
	/// </summary>
	private void ShowCVAds3Confirm(bool bSuccess)
	{
		if ( bSuccess )
		{
			Close();
			
			HUDController.Instance.ShowCVAdsConfirm("Prime Event Boost", _button3PressedActionCVA);
		}
		else
		{
			CVAButton3.SetActive(false);
		}
	}
	
	/// <summary>
	/// The play-without-boost path.
	/// </summary>
	public void UserDoneAction()
	{
		if (_userDoneAction != null)
		{
			_userDoneAction();
		}
		Close();
	}
}
