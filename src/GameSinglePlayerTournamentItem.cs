/*
 * Shows the entry for the single-player bracket tournament and chooses one of three panels from
 * the tournament status: join, start or continue a game, or collect a reward. In the start or
 * continue case it reads the round data for the current RoundIndex and loads the saved game when
 * one exists. It then fills the inning, the half-inning indicators, the opponent's name, initial
 * and helmet colors, and the round name. Set stores a callback that ButtonAction runs on press.
 */
using UnityEngine;
using Zenmetor;

public class GameSinglePlayerTournamentItem : MonoBehaviour
{
	public GameObject JoinTournament;
	public GameObject StartOrContinueGame;
	public GameObject CollectReward;
	
	public UILabel Inning;
	public GameObject TopInningIndicator;
	public GameObject BottomInningIndicator;
	public UILabel BeforeGameLabel;
	public UILabel OpponentTeam;
	public UILabel OpponentInitial;
	public UISprite HelmetBase;
	public UISprite HelmetBill;
	public UISprite HelmetTop;
	public UILabel RoundStatusLabel;
	public UILabel RoundLengthLabel;
	
	private System.Action _action;
	
	public void Set(System.Action action)
	{
		_action = action;

		bool bJoinTournament = false;
		bool bStartNewGame = false;
		bool bContinueGame = false;
		bool bCollectReward = false;
		
		GameMetaData gmd = null;
		
		// NotInTournament and any status not listed lead to the join panel, and
		// ReadyToCollectReward leads to the reward panel. NeedGameCreated starts a game with no
		// saved metadata, so the inning is blank and both indicators are hidden.
		switch(BracketTournamentStatus.GetBracketTournamentStatus())
		{
			case EBracketTournamentStatus.NotInTournament:
			default:
			{
				bJoinTournament = true;
				break;
			}
			case EBracketTournamentStatus.ReadyToCollectReward:
			{
				bCollectReward = true;
				break;
			}
			case EBracketTournamentStatus.GameInProgress:
			{
				// Need to determine if the game was just created or if it is loaded for continuation
				BracketTournamentRoundData bracketTournamentRoundData = AppManager.Instance.StorageManager.UserData.BracketTournamentData.GetRoundDataFromIndex(AppManager.Instance.StorageManager.UserData.BracketTournamentData.RoundIndex);
				// Missing round data for the current index sends the player back to the join
				// panel.
				if(bracketTournamentRoundData != null)
				{
					// Don't show if we don't have a game
					if(bracketTournamentRoundData.GameID != "-1")
					{
						// A GameID other than "-1" that finds no saved game is treated like no
						// game, and a new one is started.
						gmd = AppManager.Instance.StorageManager.UserData.GameList.Get(bracketTournamentRoundData.GameID);
						if(gmd != null)
						{
							// We have a match we can continue with so show that
							bContinueGame = true;
						}
						else
						{
							// We don't have a match so we need to start a new one
							bStartNewGame = true;
						}
					}
					else
					{
						// We need a new game to start
						bStartNewGame = true;
					}
				}
				else
				{
					// Need to join the tournament again
					bJoinTournament = true;
				}
				break;
			}
			case EBracketTournamentStatus.NeedGameCreated:
			{
				bStartNewGame = true;
				break;
			}
		}		

		if(JoinTournament != null)
		{
			JoinTournament.SetActive(bJoinTournament);
		}

		if(StartOrContinueGame != null)
		{
			StartOrContinueGame.SetActive(bStartNewGame || bContinueGame);
		}

		if(CollectReward != null)
		{
			CollectReward.SetActive(bCollectReward);
		}
		
		// gmd is non-null only for a continued game. For a new game the inning text is empty and
		// the labels use the "vs." form with the lead-in text.
		if(bStartNewGame == true || bContinueGame == true)
		{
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
				// Top, None and End light the top indicator; any other half value lights the
				// bottom one, and a null gmd lights neither.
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
			BracketTournamentRoundData bracketTournamentRoundData = AppManager.Instance.StorageManager.UserData.BracketTournamentData.GetRoundDataFromIndex(AppManager.Instance.StorageManager.UserData.BracketTournamentData.RoundIndex);
			// Fetched again because the status switch only reads it in the GameInProgress case.
			// When it is null, the opponent and round labels keep their previous text.
			if(bracketTournamentRoundData != null)
			{
				if(BeforeGameLabel != null)
				{
					if(gmd == null)
					{
						BeforeGameLabel.text = Zenmetor.Localization.Strings.GetString("PLAY TOURNAMENT GAME");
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
						OpponentTeam.text = string.Format(Zenmetor.Localization.Strings.GetString("vs. {0}"), bracketTournamentRoundData.OpponentName);
					}
					else
					{
						OpponentTeam.text = bracketTournamentRoundData.OpponentName.ToUpper();
					}
				}
				
				if(OpponentInitial != null)
				{
					// OpponentName must be non-empty and OpponentUniform non-null, since both are
					// dereferenced here and below without checks.
					OpponentInitial.text = bracketTournamentRoundData.OpponentName.Substring(0, 1).ToUpper();
					
					Color32 letterColor;
					string teamPrimaryLightColor = bracketTournamentRoundData.OpponentUniform.PrimaryLightColor;
					// Null falls back to the default light color; the dark color below does the
					// same with its own default.
					if(teamPrimaryLightColor == null)
					{
						teamPrimaryLightColor = "0xffffff";
					}
					
					letterColor = UniformData.StringToColor(teamPrimaryLightColor);
					
					OpponentInitial.color = letterColor;
				}
				
				if(HelmetBase != null && HelmetBill != null && HelmetTop != null)
				{
					Color32 helmetColor;
					string teamPrimaryDarkColor = bracketTournamentRoundData.OpponentUniform.PrimaryDarkColor;
					if(teamPrimaryDarkColor == null)
					{
						teamPrimaryDarkColor = "0x000000";
					}
					
					helmetColor = UniformData.StringToColor(teamPrimaryDarkColor);
					HelmetBase.color = helmetColor;
					HelmetBill.color = helmetColor;
					HelmetTop.color = helmetColor;
				}
				
				if(RoundStatusLabel != null)
				{
					// RoundIndex 0, 1 and 2 name the first three rounds; 3 or any other value,
					// negative included, is shown as the championship.
					if(bracketTournamentRoundData.RoundIndex == 0)
					{
						RoundStatusLabel.text = Zenmetor.Localization.Strings.GetString("FIRST ROUND (OF 4)");
					}
					else if(bracketTournamentRoundData.RoundIndex == 1)
					{
						RoundStatusLabel.text = Zenmetor.Localization.Strings.GetString("SECOND ROUND (OF 4)");
					}
					else if(bracketTournamentRoundData.RoundIndex == 2)
					{
						RoundStatusLabel.text = Zenmetor.Localization.Strings.GetString("SEMI-FINALS");
					}
					else
					{
						RoundStatusLabel.text = Zenmetor.Localization.Strings.GetString("CHAMPIONSHIP");
					}
				}
				
				if(RoundLengthLabel != null)
				{
					RoundLengthLabel.text = Zenmetor.Localization.Strings.GetString("SINGLE ELIMINATION");
				}
			}
		}
		else
		{
			// The join and reward panels clear the opponent and round text; the inning text,
			// indicators and helmet colors are left as they were.
			if(OpponentTeam != null)
			{
				OpponentTeam.text = string.Empty;
			}
			if(OpponentInitial != null)
			{
				OpponentInitial.text = string.Empty;
			}
			if(RoundStatusLabel != null)
			{
				RoundStatusLabel.text = string.Empty;
			}
			if(RoundLengthLabel != null)
			{
				RoundLengthLabel.text = string.Empty;
			}
		}
	}
	
	public void	ButtonAction()
	{
		// A null callback from Set makes the press do nothing.
		if(_action != null)
		{
			_action();
		}
	}
}
