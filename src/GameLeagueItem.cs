using UnityEngine;
using System;
using System.Text;
using Zenmetor.Localization;
using Zenmetor;

/// <summary>
/// This UI item will be used to mimic GameInProgressItem
/// However, we want to include the ability to:
/// 1) See the current league standings
/// 2) Keep track of the games the user each step of the way
/// Most of what we need can be done as a single game with the embedded metatdata
/// There are some items that need set that aren't necessary in GameInProgressItem
/// </summary>

public class GameLeagueItem : MonoBehaviour 
{
	//------------------------------------------------------------------------------------------
	// PUBLIC
	//------------------------------------------------------------------------------------------

	public GameObject ViewLeague;
	public GameObject StartOrContinueGame;

	public UILabel ViewLeagueTitleLabel;
	public UILabel ViewLeagueDescriptionLabel;
	public UILabel ViewLeagueActionLabel;

	public UILabel PlayActionLabel;
	public UILabel Inning;
	public GameObject TopInningIndicator;
	public GameObject BottomInningIndicator;
	public UILabel BeforeGameLabel;
	public UILabel OpponentTeam;
	public UILabel OpponentInitial;
	public UISprite HelmetBase;
	public UISprite HelmetBill;
	public UISprite HelmetTop;
	public UILabel HomeGameLabel;
	public UILabel LeagueTimeRemainingLabel;

	/// <summary>
	/// When bShowView is false, strLeagueID must name a stored league. Otherwise leagueData stays
	/// null and is dereferenced below.
	/// </summary>
	public void Set(string strLeagueID, bool bShowView, System.Action<StartGameParams> actionStartNewGame = null, System.Action<GameMetaData> actionContinueGame = null)
	{
		_strLeagueID = strLeagueID;
		bool bViewLeague = false;
		bool bStartNewGame = false;
		bool bContinueGame = false;
		GameMetaData gmd = null;
		leagueData = null;

		if(strLeagueID != null)
		{
			leagueData = AppManager.Instance.StorageManager.UserData.LeagueList.Get(strLeagueID);
		}

		if(bShowView == true)
		{
			bViewLeague = true;
		}
		else
		{
			// A league whose home games are all played returns early, so both sections keep
			// whatever state they had before.
			if(leagueData != null && leagueData.HasUserFinishedAllHomeGames() == true)
			{
				// Not marked as view league so normally it would be in start game, continue game, or view mode somewhere else
				// We just don't want to show it anywhere if they're done with it
				// (It will show when the view is pressed and then the object is elsewhere in the hierarchy)
				return;
			}

			// A saved game in progress takes priority over starting a new one.
			gmd = AppManager.Instance.StorageManager.UserData.GameList.GetLeagueGameInProgressMetadata(strLeagueID);

			if(gmd != null)
			{
				// We have a match we can continue with so show that
				bContinueGame = true;
			}
			else
			{
				// This check repeats the one above, so it is reached only after it already
				// returned false.
				if(leagueData.HasUserFinishedAllHomeGames() == true)
				{
					// Nothing to show since the user is done with this one entirely
					return;
				}

				// We don't have a match so we need to start a new one
				bStartNewGame = true;
			}
		}

		if(ViewLeague != null)
		{
			ViewLeague.SetActive(bViewLeague);
		}

		if(StartOrContinueGame != null)
		{
			StartOrContinueGame.SetActive(bStartNewGame || bContinueGame);
		}

		if(bViewLeague == true)
		{
			if(ViewLeagueTitleLabel != null)
			{
				ViewLeagueTitleLabel.text = Zenmetor.Localization.Strings.GetString("VIEW LEAGUE STATUS");
			}		
			if(ViewLeagueDescriptionLabel != null)
			{
				ViewLeagueDescriptionLabel.text = Zenmetor.Localization.Strings.GetString("Find out more info about your leagues");
			}		
			if(ViewLeagueActionLabel != null)
			{
				ViewLeagueActionLabel.text = Zenmetor.Localization.Strings.GetString("View");
			}

		}
		else if(bStartNewGame == true || bContinueGame == true)
		{
			if(PlayActionLabel != null)
			{
				PlayActionLabel.text = Zenmetor.Localization.Strings.GetString("Play");
			}
			
			if(Inning != null)
			{
				if(gmd != null)
				{
					if(gmd.InningHalf == EInningHalf.End)
					{
						Inning.text = StringUtils.Ordinalize(gmd.Inning + 1);
					}
					else
					{
						Inning.text = StringUtils.Ordinalize(gmd.Inning);
					}
				}
				else
				{
					Inning.text = string.Empty;
					
				}
			}

			if(TopInningIndicator != null)
			{
				if(gmd != null && (gmd.InningHalf == EInningHalf.Top || gmd.InningHalf == EInningHalf.None || gmd.InningHalf == EInningHalf.End))
				{
					TopInningIndicator.SetActive(true);
				}
				else
				{
					TopInningIndicator.SetActive(false);
				}
			}

			if(BottomInningIndicator != null)
			{
				if(gmd != null && (gmd.InningHalf != EInningHalf.Top && gmd.InningHalf != EInningHalf.None && gmd.InningHalf != EInningHalf.End))
				{
					BottomInningIndicator.SetActive(true);
				}
				else
				{
					BottomInningIndicator.SetActive(false);
				}
			}

			// Setting the opponent being who they're going to play now (whether saved or not)
			String strOpponentID;
			// With no saved game the opponent comes from the league schedule. Otherwise it is
			// whichever side is not the local user.
			if(gmd == null)
			{
				strOpponentID = leagueData.GetOpponentIDForUsersNextNewHomeGame();
			}
			else if (gmd.HomeTeamUserID == AppManager.Instance.StorageManager.UserData.ID)
			{
				strOpponentID = gmd.VisitingTeamUserID;
			}
			else
			{
				strOpponentID = gmd.HomeTeamUserID;
			}

			LeagueUserData ludOpponent = leagueData.GetLeagueUserDataForID(strOpponentID);
			if(ludOpponent != null)
			{
				if(BeforeGameLabel != null)
				{
					if(gmd == null)
					{
						BeforeGameLabel.text = Zenmetor.Localization.Strings.GetString("PLAY League GAME");
					}
					else
					{
						BeforeGameLabel.text = string.Empty;
					}
				}

				if(OpponentTeam != null)
				{
					if(gmd == null)
					{
						OpponentTeam.text = string.Format(Zenmetor.Localization.Strings.GetString("vs. {0}"), ludOpponent.Name);
					}
					else
					{
						OpponentTeam.text = ludOpponent.Name.ToUpper();
					}
				}
				
				if(OpponentInitial != null)
				{
					// The opponent's name must be non-empty for Substring(0, 1).
					OpponentInitial.text = ludOpponent.Name.Substring(0, 1).ToUpper();
					
					Color32 letterColor;
					string teamPrimaryLightColor = ludOpponent.PrimaryLightColor;
					if(teamPrimaryLightColor == null)
					{
						teamPrimaryLightColor = "0xffffff";
					}
					
					letterColor = UniformData.StringToColor(teamPrimaryLightColor);
					
					OpponentInitial.color = letterColor;
				}

				// HelmetTop is optional here, unlike in GameInProgressItem.
				if(HelmetBase != null && HelmetBill != null )
				{
					Color32 helmetColor;
					string teamPrimaryDarkColor = ludOpponent.PrimaryDarkColor;
					if(teamPrimaryDarkColor == null)
					{
						teamPrimaryDarkColor = "0x000000";
					}
					
					helmetColor = UniformData.StringToColor(teamPrimaryDarkColor);
					HelmetBase.color = helmetColor;
					HelmetBill.color = helmetColor;

					if(HelmetTop != null)
					{
						HelmetTop.color = helmetColor;
					}
				}
			}
			else
			{
				if(BeforeGameLabel != null)
				{
					BeforeGameLabel.text = string.Empty;
				}
				if(OpponentTeam != null)
				{
					OpponentTeam.text = string.Empty;
				}
				if(OpponentInitial != null)
				{
					OpponentInitial.text = string.Empty;
				}
			}

			if(HomeGameLabel != null)
			{
				// The count is one-based and includes the game about to be played: with 2 games
				// played out of 6, the label reads "HOME GAME 3 of 6".
				int nGamesPlayed = leagueData.GetHomeGamesAlreadyPlayedForLocalUser() + 1;
				int nGamesTotal = leagueData.GetTotalNumberOfHomeGamesToPlayInLeague();
				HomeGameLabel.text = string.Format(Zenmetor.Localization.Strings.GetString("HOME GAME {0} of {1}"), nGamesPlayed, nGamesTotal);
			}
			
			if(LeagueTimeRemainingLabel != null)
			{
				LeagueTimeRemainingLabel.text = GetLeagueTimeRemainingLabelText();
			}
		}
	}
	
	public void	ButtonActionView()
	{
		ShellManager.Instance.CompeteLeaguesPressed();
	}
	public void	ButtonAction()
	{
		// The league is looked up again at press time, so a league removed since Set does nothing.
		LeagueData ld = AppManager.Instance.StorageManager.UserData.LeagueList.Get(_strLeagueID);
		if(ld != null)
		{
			ShellManager.Instance.RefreshMainMenu();
			ShellManager.Instance.StartNextLeagueGame(ld);
		}
	}
	
	//------------------------------------------------------------------------------------------
	// PRIVATE
	//------------------------------------------------------------------------------------------
	
	private string GetLeagueTimeRemainingLabelText()
	{
		// Returns null for an unknown league and empty once the league has expired, so no
		// countdown of zero or below is ever shown.
		string strLeagueTimeRemaining = null;
		LeagueData ld = AppManager.Instance.StorageManager.UserData.LeagueList.Get(_strLeagueID);
		if(ld != null)
		{
			TimeSpan spanTillExpires = ld.ExpirationDateTime - AppManager.Instance.StorageManager.CurrentDateTime();
			if( spanTillExpires > TimeSpan.Zero)
			{
				strLeagueTimeRemaining = string.Format(Zenmetor.Localization.Strings.GetString("LEAGUE ENDS IN: {0}"), StringUtils.GetTimeRemainingLabel(spanTillExpires));
			}
			else
			{
				strLeagueTimeRemaining = string.Empty;
			}
		}
		
		return strLeagueTimeRemaining;
	}
	
	private void LeagueChatPressed()
	{
		if(leagueData != null)
		{
			ShellManager.Instance.ShowLeagueChatDialog(leagueData);
		}
	}
	
	/// <summary>
	/// Refreshes the countdown every frame, but only while the play section is visible.
	/// </summary>
	public void Update()
	{
		if(StartOrContinueGame != null && StartOrContinueGame.activeSelf == true && LeagueTimeRemainingLabel != null)
		{
			LeagueTimeRemainingLabel.text = GetLeagueTimeRemainingLabelText();
		}
	}

	private string _strLeagueID;
	private LeagueData leagueData;
}
