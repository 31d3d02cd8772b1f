/*
 * Sends three buttons to ShellManager's compete actions: tournaments, leagues and daily.
 */
using UnityEngine;

public class EliteDraftGetItem : MonoBehaviour
{
    #region Public Properties
    public Transform LeaderboardHelpLocation;
    public Transform TournamentHelpLocation;
    public Transform LeagueHelpLocation;
    #endregion Public Properties

    #region Handling Button Callbacks

    private void TournamentsPressed()
    {
        ShellManager.Instance.CompeteTournamentsPressed();
    }

    private void LeaguesPressed()
    {
        ShellManager.Instance.CompeteLeaguesPressed();
    }

    /// <summary>
    /// The leaderboards button opens the daily competition.
    /// </summary>
    private void LeaderboardsPressed()
    {
        ShellManager.Instance.CompeteDailyPressed();
    }

    #endregion Handling Button callbacks
}
