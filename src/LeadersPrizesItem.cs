/*
 * Rebuilds a titled row of prize cells from a list of leaderboard rewards. Set clears the table
 * and resets the column counter. AddPrizeItem then clones the prefab for each reward into a new
 * column at row 0 and labels it with that reward's place range.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenmetor.Localization;

public class LeadersPrizesItem : MonoBehaviour 
{
	public UILabel TitleLabel;
	public UIXTable Table;
	public GameObject LeadersPrizeItem;
	
	private int currentColumn;
	
	public void Set(string title, List<LeaderboardReward> Items)
	{
		if (TitleLabel != null)
		{
			TitleLabel.text = title;
		}
		
		if (Table != null)
		{
			Table.Clear();
		}
		
		// Reset here so the first cell of each rebuild lands in column 0 of the cleared table.
		currentColumn = 0;
		if (Items != null)
		{
			foreach (LeaderboardReward leaderboardReward in Items)
			{
				AddPrizeItem(leaderboardReward);
			}
		}
	}
	
	void AddPrizeItem(LeaderboardReward reward)
	{
		GameObject newCell = (GameObject) Instantiate(LeadersPrizeItem);
		if (newCell != null)
		{
			Table.AddColumn();
			Table.InsertItem(newCell, currentColumn, 0);
			currentColumn++;
			LeadersPrizeItem leadersPrizeItem = newCell.GetComponent<LeadersPrizeItem>();
			if (leadersPrizeItem != null)
			{
				// A reward for places 1 to 10 is labelled "1 - 10".
				string s = reward.MinPlace + " - " + reward.MaxPlace;
				leadersPrizeItem.Set(s, reward.Items);
			}
		}
	}
	
}
