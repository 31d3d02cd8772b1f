/*
 * Shows one league in a dialog. Set stores the league data, fills the summary item and routes its
 * buttons to this dialog, then adds a standings header and one row per scoreboard user to the
 * table. The button handlers receive the league data as an object parameter. They hand it to
 * ShellManager to start a game, collect a reward, switch to league selection or open chat.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeagueInfoDialog : UIDialog 
{
	public LeagueItem leagueInfo;
	public UIVTable table;
	public GameObject standingsHeaderItem;
	public GameObject standingItem;
	public GameObject homeHeaderItem;
	public GameObject awayHeaderItem;
	public GameObject gameItem;
	
	private LeagueData leagueData;
	
	public void Set(LeagueData leagueData)
	{
		this.leagueData = leagueData;
        
		if (leagueData != null)
		{
			if (this.leagueInfo != null)
			{
				this.leagueInfo.Set(leagueData);
				
				// The leagueData passed here as the message parameter is what the handlers below
				// receive as leagueDataObj.
				ShellMenu.SetButtonMessageTarget(this.leagueInfo.gameObject, this.gameObject, leagueData);
			}
			
			this.AddHeader(this.standingsHeaderItem);
			this.AddScoreboard();
		}
	}
	
	private void AddScoreboard()
	{
		List<LeagueScoreboardUser> scoreboard = this.leagueData.GetScoreboardData();
		
		for (int i = 0; i < scoreboard.Count; i++)
		{
			this.AddScoreboardItem(scoreboard[i]);
		}
	}
	
	private void AddScoreboardItem(LeagueScoreboardUser user) 
	{
		GameObject newItem = (GameObject)Instantiate(this.standingItem);
		
		if(newItem != null)
		{		
			this.table.AddItem(newItem);
			
			LeagueStandingItem standingItem = newItem.GetComponent<LeagueStandingItem>();
			if (standingItem != null)
			{
				// The second argument marks the current user's row, matched by ID.
				standingItem.Set (user, user.ID == AppManager.Instance.StorageManager.UserData.ID);
			}
		}
	}
	
	private void AddHomeGames()
	{
		LeagueUserData user = this.leagueData.GetLeagueUserDataForID(AppManager.Instance.StorageManager.UserData.ID);
		
		if (user != null)
		{	
			List<LeagueGameProgressionData> progressData = user.LeagueGameProgressionDataList;
			
			if (progressData != null)
			{	
				for (int i = 0; i < progressData.Count; i++)
				{
					string opponentName = string.Empty;
					// An opponent ID not found in the league leaves the name empty, and the game
					// is still added.
					LeagueUserData opponent = this.leagueData.GetLeagueUserDataForID(progressData[i].OpponentId);
					
					if (opponent != null)
					{
						opponentName = opponent.Name;
					}
					
					// The opponent's score is listed first. A tie counts as a win: user 21 against
					// opponent 21 gives "WON" with score "21 - 21".
					string strScore = string.Format("{0} - {1}", progressData[i].OpponentFinalScore, progressData[i].UserFinalScore);
					
					string strResult = Zenmetor.Localization.Strings.GetString("LOST");
					
					if (progressData[i].UserFinalScore >= progressData[i].OpponentFinalScore)
					{
						strResult = Zenmetor.Localization.Strings.GetString("WON");	
					}
					
					this.AddGame(opponentName, strResult, strScore);
				}
			}
		}	
	}
	
	private void AddAwayGames()
	{
	}
	
	private void AddGame(string teamName, string result, string score)
	{	
		GameObject newItem = (GameObject)Instantiate(this.gameItem);
		
		if(newItem != null)
		{		
			this.table.AddItem(newItem);
			
			LeagueGameMiniItem miniItem = newItem.GetComponent<LeagueGameMiniItem>();
			
			if (miniItem != null)
			{
				miniItem.Set(teamName, result, score);
			}
		}
	}
	
	private void AddHeader(GameObject headerPrefab)
	{
		GameObject newItem = (GameObject)Instantiate(headerPrefab);
		
		if(newItem != null)
		{		
			this.table.AddItem(newItem);
		}
	}
	
	private void StartGamePressed(object leagueDataObj)
	{
		LeagueData leagueData = (LeagueData)leagueDataObj;

        if (leagueData != null)
		{
            ShellManager.Instance.StartNextLeagueGame(leagueData);
		}	
	}

    private void CollectRewardPressed(object leagueDataObj)
    {
        LeagueData leagueData = (LeagueData)leagueDataObj;

        if (leagueData != null)
		{
            ShellManager.Instance.CollectLeagueReward(leagueData);
		}	
    }
	
	private void JoinNewLeaguePressed(object leagueDataObj)
	{
		// The parameter is ignored, and the dialog closes after switching to league selection.
		ShellManager.Instance.CompeteLeaguesPressed();
		this.Close();
	}

	private void LeagueChatPressed()
	{
		// Uses the data stored by Set, since this handler takes no parameter.
		if ( leagueData != null )
		{
			ShellManager.Instance.ShowLeagueChatDialog(leagueData);
		}	
	}
}
