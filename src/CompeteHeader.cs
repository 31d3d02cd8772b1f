/*
 * Relays each compete tab button to the matching ShellManager compete handler and keeps no state
 * of its own.
 */
using UnityEngine;

public class CompeteHeader : ShellHeader
{
	void PrimePressed()
	{
		ShellManager.Instance.CompetePrimePressed();
	}
	
	void LeaguesPressed()
	{
		ShellManager.Instance.CompeteLeaguesPressed();
	}
	
	void TournamentsPressed()
	{
		ShellManager.Instance.CompeteTournamentsPressed();
	}
	
	void DailyPressed()
	{
		ShellManager.Instance.CompeteDailyPressed();
	}
	
	void WeeklyPressed()
	{
		ShellManager.Instance.CompeteWeeklyPressed();
	}

	void AllTimePressed()
	{
		ShellManager.Instance.CompeteAllTimePressed();
	}	
}
