/*
 * Holds the user's progress in a timed prime event: the event ID, a PrimeEventState, score, most
 * recent rank, a win streak with an expiry, and cached opponent rounds. UpdateActiveEvent moves
 * the state along using the configured start and end dates. None or RewardCollected picks up the
 * next active event as Started or SpringTraining, SpringTraining becomes Started at the start
 * date, Started becomes Finished at the end date, and Finished returns to None once the score is
 * below 1. Event config is looked up by PrimeEventID in the PrimeEventsList. Saves go through
 * SaveUserAttribute on UserData.PrimeEventData, the instance held by the user data, rather than on
 * this object. UserPrimeEventRoundData stores one round's opponent snapshot.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[XmlType("UserPrimeEventData")]
public class UserPrimeEventData : Serializable<UserPrimeEventData> 
{
	public UserPrimeEventData()
	{
	}

	
	/// <summary>
	/// Falls back to the next active event when PrimeEventID matches no config. Started measures to
	/// the end date, SpringTraining to the start date, and any other state returns zero. The result
	/// goes negative if the date has passed before UpdateActiveEvent changes the state.
	/// </summary>
	public TimeSpan GetTimeLeft()
	{
		TimeSpan timeLeft = TimeSpan.Zero;
		
		PrimeEventsList primeEventList = AppManager.Instance.StorageManager.Configuration.PrimeEventsList;
		PrimeEventConfig eventData = primeEventList.GetByID( PrimeEventID );
		if( eventData == null )
		{
			eventData = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetNextActive();	//	Get next upcoming event.
		}
		if( eventData == null )
		{
			return timeLeft;
		}
		
		switch( State )
		{
		case PrimeEventState.None:
		case PrimeEventState.Finished:
			break;
		case PrimeEventState.Started:
			timeLeft = eventData.EventEndDate - AppManager.Instance.StorageManager.CurrentDateTime();
			break;
		case PrimeEventState.SpringTraining:
			timeLeft = eventData.EventStartDate - AppManager.Instance.StorageManager.CurrentDateTime();
			break;
		}
		
		return timeLeft;
	}
	
	[XmlAttribute("State")]
	public PrimeEventState State { get; set; }
	
	/// <summary>
	/// DateTime.MinValue means no streak deadline is set.
	/// </summary>
	[XmlElement("TimeWinStreakExpires")]
	public DateTime TimeWinStreakExpires;

	[XmlAttribute( "PrimeEventID" )]
	public String PrimeEventID { get; set; }

	/// <summary>
	/// Reset to 0 when the streak expires. Each four streak wins raise the opponent division rank
	/// by one in LoadOpponentDataForNextRounds.
	/// </summary>
	[XmlAttribute("OverallWinStreakIndex")]
	public int OverallWinStreakIndex { get; set; }

	[XmlAttribute("LastCollectedPointThresholdRewardIndex")]
	public int LastCollectedPointThresholdRewardIndex = 0;

	[XmlElement("Rounds")]
	public List<UserPrimeEventRoundData> Rounds { get; set; }

	[XmlAttribute("RoundsOpponentDivisionRank")]
	public int RoundsOpponentDivisionRank { get; set; }

	/// <summary>
	/// Valid values are 0 to 3; anything outside that range makes IsNewOpponentDataNeededNow ask
	/// for new opponents.
	/// </summary>
	[XmlAttribute("RoundIndexForNextGame")]
	public int RoundIndexForNextGame { get; set; }

	[XmlAttribute("Score")]
	public int Score { get; set; }
	
	/// <summary>
	/// Stored as 1000 when the caller reports −1.
	/// </summary>
	[XmlAttribute("MostRecentRank")]
	public int MostRecentRank { get; set; }

	/// <summary>
	/// Zero when no deadline is set or it has passed; otherwise the remaining positive time.
	/// </summary>
	public TimeSpan GetTimeLeftForWinningStreak()
	{
		TimeSpan timeLeft = TimeSpan.Zero;
		if (TimeWinStreakExpires != DateTime.MinValue && TimeWinStreakExpires > AppManager.Instance.StorageManager.CurrentDateTime()) {
			timeLeft = TimeWinStreakExpires - AppManager.Instance.StorageManager.CurrentDateTime();
		}
		return timeLeft;
	}
	
	/// <summary>
	/// Only in the Started state: returns the first game waiting on the user's turn that is a
	/// PrimeEventSimulation for this event ID, or null.
	/// </summary>
	public GameMetaData GetCurrentGameMetaData()
	{
		if (State == PrimeEventState.Started) {
			List<GameMetaData> gameList = AppManager.Instance.StorageManager.UserData.GameList.ToList();
			List<GameMetaData> yourTurnGames = gameList.FindAll( x => x.YourTurnGame() );
			foreach (GameMetaData game in yourTurnGames ) {
				if (game.Matchup == MatchType.PrimeEventSimulation && game.CompetitionID == PrimeEventID) {
					return game;
				}
			}
		}
		return null;
	} 

	public string GetPreviousEventID() {
		Debug.Log("Getting Previous ID");
		PrimeEventsList list =  AppManager.Instance.StorageManager.Configuration.PrimeEventsList;
		// Steps back one position in the config list; returns null whenever GetByIndex yields no
		// config for idx − 1.
		int idx = list.GetIndex(PrimeEventID);
		PrimeEventConfig previousConfig = list.GetByIndex(idx -1 );
		if (previousConfig != null) {
			return previousConfig.ID;
		}
		return null;
	}
	
	public void UpdateWinningStreak()
	{
		// Expires the streak only when one exists, its deadline is set and no time is left,
		// reporting to analytics before the values are reset and saved.
		if (OverallWinStreakIndex > 0 && 
		    TimeWinStreakExpires != DateTime.MinValue && 
		    GetTimeLeftForWinningStreak() == TimeSpan.Zero) {
			GameAnalytics.ReportUsersPrimeEventWinStreakExpired( AppManager.Instance.StorageManager.UserData.PrimeEventData, AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank );
			OverallWinStreakIndex = 0;
			TimeWinStreakExpires = DateTime.MinValue;
			AppManager.Instance.StorageManager.SaveUserAttribute<UserPrimeEventData>( AppManager.Instance.StorageManager.UserData.PrimeEventData );
		}
	}
	
	/// <summary>
	/// The callback is passed to SaveUserAttribute when something changed; otherwise it is called
	/// with true at once.
	/// </summary>
	public void UpdateActiveEvent( Action<bool> callback = null)
	{
		bool needToSave = false;
		PrimeEventConfig eventData = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetByID( PrimeEventID );
		if( eventData != null )
		{
			switch( State )
			{
			case PrimeEventState.None:
			case PrimeEventState.RewardCollected:
			default:
				// RewardCollected is first reset to None, so the user is moved onto the next event
				// below or stays at None.
				if( State == PrimeEventState.RewardCollected ) {
					State = PrimeEventState.None;
					needToSave = true;
				}
				if( AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetNextActive() != null )	//	If an event exists that starts after this event ends, start it.
				{
					PrimeEventConfig nextEvent = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetNextActive();
					
					// HasDateStarted chooses between entering the next event already Started or in
					// SpringTraining.
					if( AppManagerUtils.HasDateStarted( nextEvent.EventStartDate ) ) {
						AppManager.Instance.StorageManager.UserData.InitPrimeEventData( nextEvent, PrimeEventState.Started );
					} else {
						AppManager.Instance.StorageManager.UserData.InitPrimeEventData( nextEvent, PrimeEventState.SpringTraining );
					}
					needToSave = true;
				}
				break;
			case PrimeEventState.SpringTraining:
				if( AppManagerUtils.HasDateStarted( eventData.EventStartDate ) )
				{
					State = PrimeEventState.Started;	//	Event is now officially starting.	
					needToSave = true;
				}
				break;
			case PrimeEventState.Started:
				if( AppManagerUtils.HasDateFinished( eventData.EventEndDate ) ) 
				{
					State = PrimeEventState.Finished;	//	Event is now finished.
					needToSave = true;
					GameAnalytics.ReportUsersPrimeEventComplete( MostRecentRank, AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank);
				}
				break;
			case PrimeEventState.Finished:
				// This reads Score from UserData.PrimeEventData, not from this instance.
				if( AppManager.Instance.StorageManager.UserData.PrimeEventData.Score < 1 ) {
					State = PrimeEventState.None;
					needToSave = true;
				}
				break;
			}
		}
		else if( AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetNextActive() != null )	//	No prime event data exists, but there is an upcoming event.
		{
			PrimeEventConfig nextEvent = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetNextActive();
			
			if( AppManagerUtils.HasDateStarted( nextEvent.EventStartDate ) ) {
				AppManager.Instance.StorageManager.UserData.InitPrimeEventData( nextEvent, PrimeEventState.Started );
			} else {
				AppManager.Instance.StorageManager.UserData.InitPrimeEventData( nextEvent, PrimeEventState.SpringTraining );
			}
			needToSave = true;
		}
		else if( State != PrimeEventState.None )	//	No prime event data exists, and no next prime event data exists, so set state to "None".
		{
			State = PrimeEventState.None;
			needToSave = true;
		}
		
		if( needToSave )
		{
			AppManager.Instance.StorageManager.SaveUserAttribute<UserPrimeEventData>( AppManager.Instance.StorageManager.UserData.PrimeEventData, callback );
		}
		else if( callback != null )
		{
			callback( true );
		}
	}
	
	/// <summary>
	/// Matches on each round's RoundIndex, not its list position; null when Rounds is null or no
	/// round matches.
	/// </summary>
	public UserPrimeEventRoundData GetRoundDataFromIndex( int i )
	{
		UserPrimeEventRoundData roundData = null;
		if( Rounds != null )
		{
			foreach( UserPrimeEventRoundData round in Rounds )
			{
				if( round.RoundIndex == i )
				{
					roundData = round;
					break;
				}
			}
		}
		
		return roundData;
	}
	
	public bool IsNewOpponentDataNeededNow()
	{
		if( Rounds == null || Rounds.Count == 0 || RoundIndexForNextGame > 3 || RoundIndexForNextGame < 0 ) 
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// If PrimeEventID matches no config, nothing is requested and the callback is never called.
	/// </summary>
	public void LoadOpponentDataForNextRounds( Action<bool> OnOpponentDataLoadedCallback )
	{
		PrimeEventConfig eventData = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetByID( PrimeEventID );
		if( eventData != null )
		{
			//	Load Opponents from server
			int fourWinStreaksComplete = OverallWinStreakIndex / 4;
			int baseRank = eventData.GetStartingOpponentDivisionRank();
			// One rank per four streak wins on top of the event's starting rank, e.g. base 3 and
			// index 9 give 3 + 9 / 4 = 5, then the maximum division rank caps it.
			int iNeededOpponentsRank = baseRank + fourWinStreaksComplete;
			if (iNeededOpponentsRank > AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getMaxDivisionRank()) {
				iNeededOpponentsRank = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getMaxDivisionRank();
			}
			// Records the rank the opponents were requested for.
			RoundsOpponentDivisionRank = iNeededOpponentsRank;
			AppManager.Instance.StorageManager.GetOpponentsForPrimeEventForDivisionRank( iNeededOpponentsRank, OnOpponentDataLoadedCallback );
		}
	}

	/// <summary>
	/// Applies only to the matching event while Started, and saves only when the stored rank
	/// actually changes.
	/// </summary>
	public void UpdateRankIfPrimeEventInProgress(int iNewRank, string ID)
	{
		if (PrimeEventID == ID && State == PrimeEventState.Started) {
			if (iNewRank == -1) {
				iNewRank = 1000;
			}
			if (MostRecentRank != iNewRank) {
				MostRecentRank = iNewRank;
				AppManager.Instance.StorageManager.SaveUserAttribute<UserPrimeEventData>( AppManager.Instance.StorageManager.UserData.PrimeEventData );
			}
		}
	}
}

/// <summary>
/// Describes the State of a Prime Event.
/// </summary>
public enum PrimeEventState
{
	/// <summary>
	/// No prime event is active.
	/// </summary>
	None,

	/// <summary>
	/// User is in "Spring Training".
	/// </summary>
	SpringTraining,

	/// <summary>
	/// The Event has started, so games of type PrimeEventSimulation are possible.
	/// </summary>
	Started,

	/// <summary>
	/// The Prime Event has finished, but not all data has been recorded and scores and resources have not yet been rewarded.
	/// </summary>
	Finished,

	/// <summary>
	/// Prime Event rewards have been collected.
	/// </summary>
	RewardCollected
}

/// <summary>
/// One round's opponent: identity, roster, upgrades, uniform, gameplan and progression, plus a game
/// ID. Rounds are found by RoundIndex.
/// </summary>
public class UserPrimeEventRoundData : Serializable<UserPrimeEventRoundData>
{
	public UserPrimeEventRoundData()
	{
	}

	[XmlAttribute("OpponentId")]
	public String OpponentId { get; set; }
	
	[XmlAttribute("OpponentName")]
	public String OpponentName { get; set; }
	
	[XmlAttribute("RoundIndex")]
	public int RoundIndex { get; set; }
	
	[XmlElement("RosterData")]
	public RosterData RosterData { get; set; }
	
	[XmlElement("OpponentUpgradesOwned")]
	public UpgradesOwned OpponentUpgradesOwned { get; set; }
	
	[XmlElement("OpponentUniform")]
	public Uniform OpponentUniform { get; set; }
	
	[XmlElement("OpponentGameplan")]
	public Gameplan OpponentGameplan { get; set; }
	
	[XmlElement("OpponentUserProgressionData")]
	public UserProgressionData OpponentUserProgressionData { get; set; }

	[XmlAttribute("GameID")]
	public String GameID { get; set; }
}
