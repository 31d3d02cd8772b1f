/*
 * Base for leaderboard actions that builds board names from a type, scope and recency, using
 * Telbeto's UTC time for date-stamped boards. A name is the type and an underscore, followed by
 * GLOBAL_ALLTIME or by the upper-cased scope plus the start date of the current or previous day or
 * week.
 */
using System;
using System.Globalization;
using UnityEngine;
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;

public abstract class BaseLeaderboardAction : GameAction
{
	protected BaseLeaderboardAction(){}
		
	protected string LeaderboardName( ELeaderboardType leaderboardType, ELeaderboardScope leaderboardScope, ELeaderboardRecency leaderboardRecency )
	{
		string leaderboard = leaderboardType.ToString() + "_";
		if( leaderboardScope == ELeaderboardScope.AllTime )
		{
			// All-time boards ignore recency, e.g. Wins_GLOBAL_ALLTIME.
			leaderboard += "GLOBAL_ALLTIME";
		}
		else if( leaderboardScope == ELeaderboardScope.Daily )
		{
			leaderboard += leaderboardScope.ToString().ToUpperInvariant() + "_" + DayDateString( leaderboardRecency );
		}
		else if( leaderboardScope == ELeaderboardScope.Weekly )
		{
			leaderboard += leaderboardScope.ToString().ToUpper() + "_" + WeekDateString( leaderboardRecency );
		}
		
		return leaderboard;
	}

	protected string WeekDateString( ELeaderboardRecency leaderboardRecency )
	{
		CultureInfo ci = CultureInfo.GetCultureInfo( "en-US" );
		// The week starts on the en-US first day of the week, Sunday, whatever the device culture.
		DayOfWeek beginDayOfWeek = ci.DateTimeFormat.FirstDayOfWeek;
		
		DateTime beginDay;
		if( leaderboardRecency == ELeaderboardRecency.Previous )
		{
			beginDay = Telbeto.Instance.GetUtcTime().Value.AddDays( -7 );
		}
		else
		{
			beginDay = Telbeto.Instance.GetUtcTime().Value;
		}
		
		// Steps back one day at a time, at most six steps; for example, a Wednesday moves back
		// three days to Sunday.
		while( beginDay.DayOfWeek != beginDayOfWeek )
		{
			beginDay = beginDay.AddDays( -1 );
		}
		
		// The invariant culture with M/d/yyyy keeps names identical across device locales, with no
		// leading zeros.
		return beginDay.ToString ( "M/d/yyyy", CultureInfo.InvariantCulture );
	}
	
	protected string DayDateString( ELeaderboardRecency leaderboardRecency )
	{
		if( leaderboardRecency == ELeaderboardRecency.Previous )
		{
			// Previous means the UTC day before the current one.
			return Telbeto.Instance.GetUtcTime().Value.AddDays( -1 ).ToString ( "M/d/yyyy", CultureInfo.InvariantCulture );
		}
		else
		{
			return Telbeto.Instance.GetUtcTime().Value.ToString ( "M/d/yyyy", CultureInfo.InvariantCulture );
		}
	}
}
