/*
 * Holds one game's summary as XML-serializable data (teams, colors, turn, inning, outcome and
 * timestamps) and classifies it against the user whose ID comes from
 * AppManager.Instance.StorageManager.UserData. YourTurnGame and TheirTurnGame are the base tests.
 * For an unfinished game they split on UserNextTurnID, and for a finished one they read each
 * side's post-game update flag and ResignedBy. The Active*Game filters build on those two plus
 * Matchup. NeedsDeletion, HistoryGame and the expiry checks combine Complete, the flags and
 * LastUpdatedTime with a supplied or current time.
 */
#region Using

using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

#endregion

/// <summary>
/// Most properties map to XML attributes, but the two Facebook names and IsFacebookMatch map to
/// child elements, so moving one between the two groups changes the XML shape.
/// </summary>
[XmlType("GameMetaData")]
public class GameMetaData : Serializable<GameMetaData>
{
	/// <summary>
	/// XmlSerializer needs this parameterless public constructor; every property starts at its type
	/// default (null strings, false, zero, DateTime.MinValue, the enum's zero value).
	/// </summary>
	public GameMetaData()
	{
	}

	#region Property

	[XmlAttribute("ID")]
	public string ID { get; set; }

	[XmlAttribute("VisitingTeamName")]
	public string VisitingTeamName { get; set; }

	[XmlAttribute("VisitingTeamUserID")]
	public string VisitingTeamUserID { get; set; }

	[XmlAttribute("VisitingTeamPrimaryDarkColor")]
	public string VisitingTeamPrimaryDarkColor { get; set; }

	[XmlAttribute("VisitingTeamPrimaryLightColor")]
	public string VisitingTeamPrimaryLightColor { get; set; }

	[XmlAttribute("RestrictGameFromShowingUpInHistoryMenu")]
	public bool RestrictGameFromShowingUpInHistoryMenu { get; set; }


	[XmlElement("VisitingTeamFacebookName")]
	public string VisitingTeamFacebookName { get; set; }

	[XmlElement("HomeTeamFacebookName")]
	public string HomeTeamFacebookName { get; set; }

	[XmlElement("IsFacebookMatch")]
	public bool IsFacebookMatch { get; set; }

	[XmlAttribute("HomeTeamName")]
	public string HomeTeamName { get; set; }

	[XmlAttribute("HomeTeamUserID")]
	public string HomeTeamUserID { get; set; }

	[XmlAttribute("HomeTeamPrimaryDarkColor")]
	public string HomeTeamPrimaryDarkColor { get; set; }

	[XmlAttribute("HomeTeamPrimaryLightColor")]
	public string HomeTeamPrimaryLightColor { get; set; }

	[XmlAttribute("Complete")]
	public bool Complete { get; set; }

	[XmlAttribute("LastUpdatedTime")]
	public DateTime LastUpdatedTime { get; set; }

	[XmlAttribute("ResignedBy")]
	public string ResignedBy { get; set; }


	/// <summary>
	/// Each side's flag is read only for the stored user's own side, by YourTurnGame,
	/// TheirTurnGame, HistoryGame, NeedsDeletion and ClaimedReward.
	/// </summary>
	[XmlAttribute("VisitingTeamUserDataPostGameUpdate")]
	public bool VisitingTeamUserDataPostGameUpdate { get; set; }

	[XmlAttribute("HomeTeamUserDataPostGameUpdate")]
	public bool HomeTeamUserDataPostGameUpdate { get; set; }


	[XmlAttribute("WinnerID")]
	public string WinnerID { get; set; }

	[XmlAttribute("UserNextTurnID")]
	public string UserNextTurnID { get; set; }

	[XmlAttribute("Matchup")]
	public MatchType Matchup { get; set; }

	[XmlAttribute("CompetitionID")]
	public string CompetitionID { get; set; }

	[XmlAttribute("DateTimeAutoExpire")]
	public DateTime DateTimeAutoExpire { get; set; }

	[XmlAttribute("NeedToExpireFor")]
	public string NeedToExpireFor { get; set; }

	[XmlAttribute("InningHalf")]
	public EInningHalf InningHalf { get; set; }

	[XmlAttribute("Inning")]
	public int Inning { get; set; }

	[XmlAttribute("VisitingTeamDivisionRank")]
	public int VisitingTeamDivisionRank { get; set; }

	[XmlAttribute("HomeTeamDivisionRank")]
	public int HomeTeamDivisionRank { get; set; }

	#endregion

	public override string ToString()
	{
		return "ID:" + this.ID + " HomeTeam:" + this.HomeTeamUserID + " VisitingTeam:" + this.VisitingTeamUserID + " Inning:" + this.Inning + " InningHalf:" + this.InningHalf + "RestrictGameFromShowingUpInHistoryMenu:" + this.RestrictGameFromShowingUpInHistoryMenu;
	}


	/// <summary>
	/// For an unfinished game, returns true only when UserNextTurnID equals the stored user's ID.
	/// For a finished game, returns false when the stored user's side already has its post-game
	/// update flag, or when neither flag is set and the stored user is ResignedBy; otherwise it
	/// returns true, so a finished game counts here until that post-game step is done.
	/// </summary>
	public bool YourTurnGame()
	{
		if (Complete)
		{
			if (this.HomeTeamUserDataPostGameUpdate && HomeTeamUserID == AppManager.Instance.StorageManager.UserData.ID)
			{
				return false;
			}

			if (this.VisitingTeamUserDataPostGameUpdate && VisitingTeamUserID == AppManager.Instance.StorageManager.UserData.ID)
			{
				return false;
			}

			if(		(this.HomeTeamUserDataPostGameUpdate == false) && 
					(this.VisitingTeamUserDataPostGameUpdate == false) && 
					(this.ResignedBy != null) &&
					AppManager.Instance.StorageManager.UserData.ID.Equals(this.ResignedBy) )
			{
				return false;
			}

			return true;
		}
		else
		{
			if (UserNextTurnID == AppManager.Instance.StorageManager.UserData.ID)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Mirrors YourTurnGame: an unfinished game is theirs whenever UserNextTurnID differs from the
	/// stored user's ID, and a finished one only when the stored user resigned and neither side has
	/// a post-game update.
	/// </summary>
	public bool TheirTurnGame()
	{
		if (Complete)
		{
			if(		(HomeTeamUserDataPostGameUpdate == false) && 
					(VisitingTeamUserDataPostGameUpdate == false) && 
					(ResignedBy != null) &&
					AppManager.Instance.StorageManager.UserData.ID.Equals(ResignedBy) )
			{
				return true;
			}

			return false;
		}
		else
		{
			if (UserNextTurnID != AppManager.Instance.StorageManager.UserData.ID)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Unlike ActiveRandomOpponentGame, this counts only unfinished games; a finished random game
	/// still awaiting its post-game update returns false here.
	/// </summary>
	public bool ActiveRandomGame()
	{
		bool bReturn = false;

		if (Complete == false &&
			Matchup == MatchType.RandomOpponent)
		{
			bReturn = true;
		}

		return bReturn;
	}

	/// <summary>
	/// A null dateTime always gives false. Otherwise the game must be complete and either last
	/// updated more than ten days before dateTime or hidden from history, and the stored user's
	/// side must already have its post-game update. For example, LastUpdatedTime eleven days
	/// earlier with that flag set returns true.
	/// </summary>
	public bool NeedsDeletion( DateTime? dateTime )
	{
		if ( dateTime != null && Complete && ( LastUpdatedTime < dateTime.Value.AddDays( -10 ) || RestrictGameFromShowingUpInHistoryMenu ) )
		{
			if( 
				(VisitingTeamUserDataPostGameUpdate && AppManager.Instance.StorageManager.UserData.ID.Equals(VisitingTeamUserID)) ||
				(HomeTeamUserDataPostGameUpdate && AppManager.Instance.StorageManager.UserData.ID.Equals(HomeTeamUserID)) )
			{
				return true;
			}
		}
		return false;
	}

	
	/// <summary>
	/// Only games where TheirTurnGame holds qualify. Random-opponent games expire after 18 hours
	/// without an update and all other matchups after three days; for example, 20 hours since
	/// LastUpdatedTime returns true for RandomOpponent and false for Simulation.
	/// </summary>
	public bool ShouldExpireForOpponent()
	{
		if (this.TheirTurnGame())
		{
			if (this.Matchup == MatchType.RandomOpponent)
			{				
			
				if( AppManager.Instance.StorageManager.CurrentDateTime().Subtract(this.LastUpdatedTime) >= TimeSpan.FromHours(18))
				{
					return true;
				}
			}
			else
			{
				if (AppManager.Instance.StorageManager.CurrentDateTime().Subtract(this.LastUpdatedTime) >= TimeSpan.FromDays(3))
				{
					return true;
				}
			}
		}

		return false;
	}

	public bool OpponentHasntPlayedForAtLeastADay()
	{
		bool bReturn = false;
		if (this.TheirTurnGame())
		{
			if (AppManager.Instance.StorageManager.CurrentDateTime().Subtract(this.LastUpdatedTime) >= TimeSpan.FromDays(1))
			{
				bReturn = true;
			}
		}

		return bReturn;
	}

	/// <summary>
	/// True for a complete game that is not restricted from history and whose post-game update is
	/// done for the stored user's own side.
	/// </summary>
	public bool HistoryGame()
	{
		return (((VisitingTeamUserID == AppManager.Instance.StorageManager.UserData.ID && VisitingTeamUserDataPostGameUpdate) || 
		(HomeTeamUserID == AppManager.Instance.StorageManager.UserData.ID && HomeTeamUserDataPostGameUpdate))&&
		Complete && RestrictGameFromShowingUpInHistoryMenu == false );
	}

	public bool ActiveRandomOpponentGame()
	{
		// YourTurnGame or TheirTurnGame holds for every unfinished game and for a finished one
		// whose post-game update is still pending on the stored user's side, so each Active*Game
		// method below covers both.
		if (this.YourTurnGame() || this.TheirTurnGame())
		{
			if (this.Matchup == MatchType.RandomOpponent)
			{
				return true;
			}
		}

		return false;
	}

	public bool ActiveSimGame()
	{
		if (this.YourTurnGame() || this.TheirTurnGame())
		{
			if (this.Matchup == MatchType.Simulation)
			{
				return true;
			}
		}

		return false;
	}

	public bool ActivePlayoffGame()
	{
		if (this.YourTurnGame() || this.TheirTurnGame())
		{
			if (this.Matchup == MatchType.PlayoffSimulation)
			{
				return true;
			}
		}

		return false;
	}

	public bool ActiveTournamentGame()
	{
		if (this.YourTurnGame() || this.TheirTurnGame())
		{
			if (this.Matchup == MatchType.TournamentSimulation)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// A null strLeagueID accepts any league game; otherwise CompetitionID must match exactly.
	/// </summary>
	public bool ActiveLeagueGame(string strLeagueID = null)
	{
		if (this.YourTurnGame() || this.TheirTurnGame())
		{
			if (this.Matchup == MatchType.LeagueSimulation)
			{
				if( strLeagueID == null || strLeagueID == this.CompetitionID )
				{
					return true;
				}

				return false;
			}
		}

		return false;
	}

	public bool ActivePrimeEventGame( string strEventID = null )
	{
		if( this.YourTurnGame() || this.TheirTurnGame() )
		{
			if(this.Matchup == MatchType.PrimeEventSimulation)
			{
				if( strEventID == null || strEventID == this.CompetitionID )
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		return false;
	}

	public bool IsRematchAllowed()
	{
		if(this.Matchup == MatchType.Simulation ||
			this.Matchup == MatchType.RandomOpponent ||
			this.Matchup == MatchType.Rematch)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Uses string equality, so a game with no WinnerID matches a null ID.
	/// </summary>
	public bool Won( string ID )
	{
		if( this.WinnerID == ID )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns the post-game update flag of the stored user's side: Home when the stored user's ID
	/// equals HomeTeamUserID, Visiting in every other case.
	/// </summary>
	public bool ClaimedReward( string ID )
	{
		if(AppManager.Instance.StorageManager.UserData.ID.Equals(this.HomeTeamUserID))
		{
			return this.HomeTeamUserDataPostGameUpdate;
		}
		else
		{
			return this.VisitingTeamUserDataPostGameUpdate;
		}
	}

	/// <summary>
	/// Any myID other than HomeTeamUserID, including one on neither team, yields HomeTeamUserID.
	/// </summary>
	public string OpponentID( string myID )
	{
		if( myID == this.HomeTeamUserID )
		{
			return this.VisitingTeamUserID;
		}
		else
		{
			return this.HomeTeamUserID;
		}
	}
}
