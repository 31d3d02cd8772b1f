/*
 * Fills one row of a games list from a GameMetaData: the inning and half-inning indicator, status
 * and action text, the opponent's upper-cased name, initial and helmet colors, a special-game or
 * Facebook badge, and one action button. Set stores the metadata and a callback, and ButtonAction
 * later passes both back along with this row, so Set must run before the row is pressed. A nudge
 * or rematch is shown in two steps: a Begins call swaps the action button for a spinner and a
 * blank label, and the matching Completes call shows the grey button with the "Info" label and
 * replaces the callback.
 */
using UnityEngine;
using System;
using Zenmetor;

public class GameInProgressItem : MonoBehaviour
{
	//------------------------------------------------------------------------------------------
	// PUBLIC
	//------------------------------------------------------------------------------------------
	
	public enum EActionButtonType
	{
		/// <summary>
		/// Values run from 0, so Red is 4; SetButton turns on the button object with the same name
		/// and turns the other four off.
		/// </summary>
		Blue = 0,
		Green,
		Navy,
		Grey,
		Red,
	}

	/// <summary>
	/// Metadata from the most recent Set call; null until Set has run.
	/// </summary>
	public GameMetaData GameMetaData
	{
		get
		{
			return _gmd;
		}
	}

	/// <summary>
	/// statusLabel is a localization key, while actionLabel is shown as given. bHistorySection
	/// makes the status color report a win or loss through bUserWon, and it suppresses the "Final"
	/// text. gmd must be non-null, and the chosen team's name must be non-empty because its first
	/// character is taken for the initial.
	/// </summary>
	public void Set(bool opponentIsHome, string statusLabel, string actionLabel, EActionButtonType btype, GameMetaData gmd, System.Action<GameMetaData, GameInProgressItem> action, bool bHistorySection = false, bool bUserWon = false)
	{
		if(RealNameLabel != null)
		{
			// Every optional badge is hidden first so that a reused row does not keep a previous
			// game's Facebook name. Only the Facebook branch below turns the name and icon back
			// on, and nothing in this class shows the Google Plus or email icons.
			RealNameLabel.transform.parent.gameObject.SetActive(false);
		}
		if(FacebookIcon != null)
		{
			FacebookIcon.SetActive(false);
		}
		if(GooglePlusIcon != null)
		{
			GooglePlusIcon.SetActive(false);
		}
		if(EmailIcon != null)
		{
			EmailIcon.SetActive(false);
		}

		SetButton(btype);

		if(Inning != null)
		{
			// A finished game shows no inning number; the "Final" text below takes its place
			// unless this row is in the history section.
			if(gmd.Complete == true)
			{
				Inning.text = string.Empty;
			}
			else if(gmd.InningHalf == EInningHalf.End)
			{
				// At the end of a half the next inning is shown: Inning 3 with InningHalf End
				// displays the ordinal of 4.
				Inning.text = StringUtils.Ordinalize(gmd.Inning + 1);
			}
			else
			{
				Inning.text = StringUtils.Ordinalize(gmd.Inning);
			}
		}

		if(InningWhenFinal != null)
		{
			InningWhenFinal.text = string.Empty;
			if(gmd.Complete == true && bHistorySection == false)
			{
				InningWhenFinal.text = Zenmetor.Localization.Strings.GetString("Final");
			}
		}

		// These two indicators are used without a null check, so both must be assigned. None and
		// End count as top; every other half value shows the bottom indicator.
		if(gmd.Complete == true)
		{
			TopInningIndicator.SetActive(false);
			BottomInningIndicator.SetActive(false);
		}
		else if(gmd.InningHalf == EInningHalf.Top || gmd.InningHalf == EInningHalf.None || gmd.InningHalf == EInningHalf.End)
		{
			TopInningIndicator.SetActive(true);
			BottomInningIndicator.SetActive(false);
		}
		else
		{
			TopInningIndicator.SetActive(false);
			BottomInningIndicator.SetActive(true);
		}

		if(ActionLabel != null)
		{
			ActionLabel.text = actionLabel;
		}

		if(StatusLabel != null)
		{
			StatusLabel.text = Zenmetor.Localization.Strings.GetString(statusLabel);
			// In history rows, green or red reports the result; elsewhere green marks a Green
			// action button and every other button type gets gray text.
			if(bHistorySection == true)
			{
				if(bUserWon == true)
				{
					StatusLabel.color = Color.green;
				}
				else
				{
					StatusLabel.color = Color.red;
				}
			}
			else
			{
				if (btype == EActionButtonType.Green)
				{
					StatusLabel.color = Color.green;
				}
				else
				{
					StatusLabel.color = Color.gray;
				}
			}
		}
		
		if(OpponentTeam != null)
		{
			if(opponentIsHome == true)
			{
				OpponentTeam.text = gmd.HomeTeamName.ToUpper();
			}
			else
			{
				OpponentTeam.text = gmd.VisitingTeamName.ToUpper();
			}
		}

		if(OpponentInitial != null)
		{
			if(opponentIsHome == true)
			{
				OpponentInitial.text = gmd.HomeTeamName.Substring(0, 1).ToUpper();
			}
			else
			{
				OpponentInitial.text = gmd.VisitingTeamName.Substring(0, 1).ToUpper();
			}
		}

		if(HelmetBase != null && HelmetBill != null && HelmetTop != null)
		{
			Color32 helmetColor;
			string teamPrimaryDarkColor;
			if(opponentIsHome == true)
			{
				teamPrimaryDarkColor = gmd.HomeTeamPrimaryDarkColor;
			}
			else
			{
				teamPrimaryDarkColor = gmd.VisitingTeamPrimaryDarkColor;
			}
			
			// Only null falls back to the default dark color; an empty string is passed to
			// StringToColor as is.
			if(teamPrimaryDarkColor == null)
			{
				teamPrimaryDarkColor = "0x000000";
			}

			helmetColor = UniformData.StringToColor(teamPrimaryDarkColor);
			
			HelmetBase.color = helmetColor;
			HelmetBill.color = helmetColor;
			HelmetTop.color = helmetColor;
		}
		
		if(OpponentInitial != null)
		{
			Color32 letterColor;
			string teamPrimaryLightColor;
			if(opponentIsHome == true)
			{
				teamPrimaryLightColor = gmd.HomeTeamPrimaryLightColor;
			}
			else
			{
				teamPrimaryLightColor = gmd.VisitingTeamPrimaryLightColor;
			}
			
			if(teamPrimaryLightColor == null)
			{
				teamPrimaryLightColor = "0xffffff";
			}
			
			letterColor = UniformData.StringToColor(teamPrimaryLightColor);
			
			OpponentInitial.color = letterColor;
		}
		
		// Playoff simulations show the special-game badge with the playoff icon, and plain
		// simulations show it with the bonus icon. Any other matchup hides it and may show the
		// opponent's Facebook name instead.
		if(gmd.Matchup == MatchType.PlayoffSimulation)
		{
			if(SpecialGame != null)
			{
				SpecialGame.SetActive(true);
				if(BonusIcon != null)
				{
					BonusIcon.SetActive(false);
				}
				if(PlayoffIcon != null)
				{
					PlayoffIcon.SetActive(true);
				}
			}
		}
		else if(gmd.Matchup == MatchType.Simulation)
		{
			if(SpecialGame != null)
			{
				SpecialGame.SetActive(true);
				if(BonusIcon != null)
				{
					BonusIcon.SetActive(true);
				}
				if(PlayoffIcon != null)
				{
					PlayoffIcon.SetActive(false);
				}
			}
		}
		else
		{
			if(gmd.IsFacebookMatch == true)
			{
				if(RealNameLabel != null)
				{
					RealNameLabel.transform.parent.gameObject.SetActive(true);
					if(opponentIsHome == true)
					{
						RealNameLabel.text = gmd.HomeTeamFacebookName;
					}
					else
					{
						RealNameLabel.text = gmd.VisitingTeamFacebookName;
					}
				}

				if(FacebookIcon != null)
				{
					FacebookIcon.SetActive(true);
				}
			}

			if(SpecialGame != null)
			{
				SpecialGame.SetActive(false);
			}
		}

		// The spinner is hidden here so that a row which was in the middle of a nudge or rematch
		// returns to its normal look when it is set again.
		if(ProgressSpinner != null)
		{
			ProgressSpinner.SetActive(false);
		}
		
		// Stored last; ButtonAction passes these two values to the callback.
		_action = action;
		_gmd = gmd;
	}

	/// <summary>
	/// Turns on the object matching btype and turns off the other four, skipping any unassigned
	/// reference; a value outside the five cases changes nothing.
	/// </summary>
	private void SetButton(EActionButtonType btype)
	{
		switch(btype)
		{
		case EActionButtonType.Blue:
			if(BlueButton != null)
			{
				BlueButton.SetActive(true);
			}
			
			if(GreenButton != null)
			{
				GreenButton.SetActive(false);
			}
			
			if(NavyButton != null)
			{
				NavyButton.SetActive(false);
			}
			
			if(GreyButton != null)
			{
				GreyButton.SetActive(false);
			}
			
			if(RedButton != null)
			{
				RedButton.SetActive(false);
			}
			break;
		case EActionButtonType.Green:
			if(GreenButton != null)
			{
				GreenButton.SetActive(true);
			}
			
			if(BlueButton != null)
			{
				BlueButton.SetActive(false);
			}
			
			if(NavyButton != null)
			{
				NavyButton.SetActive(false);
			}
			
			if(GreyButton != null)
			{
				GreyButton.SetActive(false);
			}
			
			if(RedButton != null)
			{
				RedButton.SetActive(false);
			}
			break;
		case EActionButtonType.Navy:
			if(NavyButton != null)
			{
				NavyButton.SetActive(true);
			}
			
			if(BlueButton != null)
			{
				BlueButton.SetActive(false);
			}
			
			if(GreenButton != null)
			{
				GreenButton.SetActive(false);
			}
			
			if(GreyButton != null)
			{
				GreyButton.SetActive(false);
			}
			
			if(RedButton != null)
			{
				RedButton.SetActive(false);
			}
			break;
		case EActionButtonType.Grey:
			if(GreyButton != null)
			{
				GreyButton.SetActive(true);
			}
			
			if(BlueButton != null)
			{
				BlueButton.SetActive(false);
			}
			
			if(GreenButton != null)
			{
				GreenButton.SetActive(false);
			}
			
			if(NavyButton != null)
			{
				NavyButton.SetActive(false);
			}
			
			if(RedButton != null)
			{
				RedButton.SetActive(false);
			}
			break;
		case EActionButtonType.Red:
			if(RedButton != null)
			{
				RedButton.SetActive(true);
			}
			
			if(BlueButton != null)
			{
				BlueButton.SetActive(false);
			}
			
			if(GreenButton != null)
			{
				GreenButton.SetActive(false);
			}
			
			if(NavyButton != null)
			{
				NavyButton.SetActive(false);
			}
			
			if(GreyButton != null)
			{
				GreyButton.SetActive(false);
			}
			break;
		}		
	}
	/// <summary>
	/// Does nothing when no callback was given to Set or to a Completes call.
	/// </summary>
	public void	ButtonAction()
	{
		Debug.Log ("Game In Progress Button Pressed...");
		
		if(_action != null)
		{
			_action(_gmd, this);
		}
	}
	
	/// <summary>
	/// Hides only the navy button, so it fits rows set up with EActionButtonType.Navy;
	/// ModifyAsNudgeCompletes is the matching second step.
	/// </summary>
	public void ModifyAsNudgeBegins()
	{
		if(ProgressSpinner != null)
		{
			ProgressSpinner.SetActive(true);
		}
		
		if(NavyButton != null)
		{
			NavyButton.SetActive(false);
		}
		
		if(ActionLabel != null)
		{
			ActionLabel.text = string.Empty;
		}
	}
	
	/// <summary>
	/// Shows the grey button without hiding any other, relying on the Begins step having hidden the
	/// navy one. It replaces the callback so the next press runs the new action.
	/// </summary>
	public void ModifyAsNudgeCompletes(System.Action<GameMetaData, GameInProgressItem> action)
	{
		if(ProgressSpinner != null)
		{
			ProgressSpinner.SetActive(false);
		}
		
		if(GreyButton != null)
		{
			GreyButton.SetActive(true);
		}
		
		if(ActionLabel != null)
		{
			ActionLabel.text = Zenmetor.Localization.Strings.GetString("Info");
		}
		
		_action = action;
	}
	
	/// <summary>
	/// Same as the nudge step but hides the green button, for rows set up with
	/// EActionButtonType.Green.
	/// </summary>
	public void ModifyAsRematchBegins()
	{
		if(ProgressSpinner != null)
		{
			ProgressSpinner.SetActive(true);
		}
		
		if(GreenButton != null)
		{
			GreenButton.SetActive(false);
		}
		
		if(ActionLabel != null)
		{
			ActionLabel.text = string.Empty;
		}
	}
	
	/// <summary>
	/// Ends the rematch step like ModifyAsNudgeCompletes: the spinner goes off, the grey button and
	/// "Info" label come on, and the new callback is stored.
	/// </summary>
	public void ModifyAsRematchCompletes(System.Action<GameMetaData, GameInProgressItem> action)
	{
		if(ProgressSpinner != null)
		{
			ProgressSpinner.SetActive(false);
		}
		
		if(GreyButton != null)
		{
			GreyButton.SetActive(true);
		}
		
		if(ActionLabel != null)
		{
			ActionLabel.text = Zenmetor.Localization.Strings.GetString("Info");
		}
		
		_action = action;
	}
	
	public UILabel Inning;
	public UILabel InningWhenFinal;
	public GameObject TopInningIndicator;
	public GameObject BottomInningIndicator;
	public UILabel OpponentTeam;
	public UILabel OpponentInitial;
	public UISprite HelmetBase;
	public UISprite HelmetBill;
	public UISprite HelmetTop;
	
	public UILabel StatusLabel;
	public UILabel ActionLabel;
	public UILabel RealNameLabel;
	public GameObject FacebookIcon;
	public GameObject GooglePlusIcon;
	public GameObject EmailIcon;
	public GameObject BlueButton;
	public GameObject GreenButton;
	public GameObject NavyButton;
	public GameObject GreyButton;
	public GameObject RedButton;
	public GameObject SpecialGame;
	public GameObject BonusIcon;
	public GameObject PlayoffIcon;

	public GameObject ProgressSpinner;	
	
	private System.Action<GameMetaData, GameInProgressItem> _action;
	private GameMetaData _gmd;
}
