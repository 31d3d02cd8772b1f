/*
 * Fills one scoreboard row from a league user's record: the name, wins and losses as "3 - 1", and
 * the percentage and games-back text as given. The highlight flag toggles HighlightRoot, and any
 * missing label is skipped.
 */
using UnityEngine;

public class LeagueStandingItem : MonoBehaviour
{
	public UILabel TeamNameLabel;
	public UILabel WinsLossesLabel;
	public UILabel PercentageLabel;
	public UILabel GamesBehindLabel;
	
	public GameObject HighlightRoot;
	
	public void Set(LeagueScoreboardUser scoreboardUser, bool highlight) {
		if (TeamNameLabel != null) {
			TeamNameLabel.text = scoreboardUser.Name;
		}
		if (WinsLossesLabel != null) {
			WinsLossesLabel.text = string.Format("{0} - {1}", scoreboardUser.iWins, scoreboardUser.iLosses);
		}
		if (PercentageLabel != null) {
			PercentageLabel.text = scoreboardUser.PctToDisplay;
		}
		if (GamesBehindLabel != null) {
			GamesBehindLabel.text = scoreboardUser.GamesBack;
		}		
		
		if (HighlightRoot != null) {
			if (highlight) {
				HighlightRoot.SetActive(true);
			} else {
				HighlightRoot.SetActive(false);
			}
		}
	}
}
