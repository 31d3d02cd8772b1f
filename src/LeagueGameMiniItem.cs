/*
 * Fills a league game row's team, result and score labels, skipping any label that is not
 * assigned.
 */
using UnityEngine;

public class LeagueGameMiniItem : MonoBehaviour
{
	public UILabel teamNameLabel;
	public UILabel resultLabel;
	public UILabel scoreLabel;
	
	public void Set(string teamName, string result, string score)
	{
		if (teamNameLabel != null)
		{
			teamNameLabel.text = teamName;
		}
		
		if (resultLabel != null)
		{
			resultLabel.text = result;
		}
		
		if (scoreLabel != null)
		{
			scoreLabel.text = score;
		}
    }
}
