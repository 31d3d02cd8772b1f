/*
 * Builds a two-table pitching leaderboard. The left table holds player names, and the right grid
 * holds 22 stat columns, with one row for each player whose outs pitched are above zero. Refresh
 * rebuilds both tables from scratch. Tapping a right header reaches SetSortColumn through a button
 * message; it resets or flips the sort direction, saves the table selection and rebuilds. Rows are
 * ordered by the chosen column's formatted stat, parsed back to a number.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatsPitchersMenu : ShellMenu
{
	public UIXTable LeftTable;
	public UIXTable RightTable;
	public GameObject statsPlayerLeftRowHeaderItem;
	public GameObject statsPlayerRightRowHeaderItem;
	public GameObject statsPlayerLeftRowItem;
	public GameObject statsPlayerRightRowItem;

	
	/// <summary>
	/// _sortColumn indexes referenceStats, so the default 1 sorts by innings pitched, and -1 means
	/// sort by OutsPitched. _lastSortColumn lets a repeat tap on the same column flip the
	/// direction.
	/// </summary>
	private int	_sortColumn = 1;
	private int	_lastSortColumn = -1;
	private bool _bSortDescending = true;
	/// <summary>
	/// Table selection saved by SetSortColumn and reapplied during the rebuild. A value of -1 means
	/// nothing is saved.
	/// </summary>
	private int selectedColumn = -1;
	private int selection = -1;
	
	public override void Init()
	{
	}
	
	public override void OnEnter()
	{
		Refresh();
	}

	public override void OnExit()
	{
	}

	public override void Refresh()
	{
		// This order sets both the header order and each row's cell order, and _sortColumn indexes
		// into it. Reordering the list changes which stat a saved sort column points at.
		EStats[] referenceStats = new EStats[] { EStats.GamesPlayed,
				EStats.InningsPitched,
				EStats.Wins,
				EStats.Losses,
				EStats.Saves,
				EStats.EarnedRunAverage,
				EStats.PitchingHitsAllowed,
				EStats.EarnedRuns,
				EStats.PitchingWalks,
				EStats.PitchingStrikeouts,
				EStats.PitchingStrikeoutToWalkRatio,
				EStats.PitchingStrikeoutsPer9Innings,
				EStats.PitchingHitByPitches,
				EStats.BattingAverageAgainst,
				EStats.Whip,
				EStats.GamesStarted,
				EStats.QualityStarts,
				EStats.CompleteGames,
				EStats.Shutouts,
				EStats.Holds,
				EStats.BlownSaves,
				EStats.SavePercentage};
		
		// The left table gets its single column now. The right table gets one column per stat once
		// the headers are built.
		LeftTable.Clear();
		LeftTable.AddColumn();
		RightTable.Clear();

		List<string> headerItems = new List<string>();
		string anItemString;
		int i;
		EStats sortStat = EStats.OutsPitched; // out of the way stat

		// An index of -1 keeps OutsPitched as the sort key, which isn't one of the shown columns.
		if (_sortColumn != -1)
		{
			sortStat = referenceStats[_sortColumn];
		}
		
		DictionaryOfStats playerStatsDictionary = AppManager.Instance.StorageManager.UserData.PlayerStats;

		{
			headerItems = new List<string>();
			int referenceStatsLength = referenceStats.Length;

			for (i = 0; i < referenceStatsLength; i++)
			{
				headerItems.Add(BaseballStatFormat.GetStatAbbreviation(referenceStats[i]));
			}
		}
		
		for(i = 0; i < headerItems.Count; i++)
		{
			RightTable.AddColumn();
		}
		
		// Applied only after the right table's columns exist, so the saved column index is valid
		// again.
		if(selectedColumn != -1 && selection != -1)
		{
			RightTable.SetSelection(selectedColumn, selection, false);
		}

		AddLeftHeaderItem(Zenmetor.Localization.Strings.GetString("PITCHING"));
		AddRightHeaderItems(headerItems);

		// add sorted player ids to right table
		{
			int outsPitched;
			PlayerData playerData;
			
			List<string> keyItemStrings = new List<string>();
			List<float> sortedFloats = new List<float>();

			// Only players with outs pitched above zero are listed. Each key is the formatted stat
			// passed through float.Parse, which throws on text it can't read, so any sortable stat
			// must format as a plain number.
			foreach (string playerID in playerStatsDictionary.Items.Keys)
			{
				outsPitched = playerStatsDictionary.Get(playerID, EStats.OutsPitched);
				if (outsPitched > 0)
				{
					keyItemStrings.Add (playerID);	// left table contents only includes those with pitching stats meaning they are pitchers
				
					sortedFloats.Add(float.Parse(BaseballStatFormat.GetFormattedPlayerStat(playerID, sortStat, playerStatsDictionary)));
				}
			}
			
			int keyItemStringsCount = keyItemStrings.Count;
			// An exchange sort that keeps names and keys in step; position i ends holding the
			// largest remaining key when descending, or the smallest when ascending. Example with
			// descending keys [2.5, 4.0, 3.1]: at i=0, 4.0 swaps in, giving [4.0, 2.5, 3.1]; at
			// i=1, 3.1 swaps in, giving [4.0, 3.1, 2.5]. Equal keys never swap.
			for (i = 0; i < keyItemStringsCount - 1; i++)
			{
				for (int j = i + 1; j < keyItemStringsCount; j++)
				{
					bool bSwap = false;
					
					if (_bSortDescending == true)
					{
						if (sortedFloats[j] > sortedFloats[i])
						{
							bSwap = true;
						}
					}
					else
					{
						if (sortedFloats[j] < sortedFloats[i])
						{
							bSwap = true;
						}
					}
					
					if (bSwap == true)
					{
						string tempItemString = keyItemStrings[j];
						keyItemStrings[j] = keyItemStrings[i];
						keyItemStrings[i] = tempItemString;
						
						float tempFloat = sortedFloats[j];
						sortedFloats[j] = sortedFloats[i];
						sortedFloats[i] = tempFloat;
					}
				}
			}
			
			for (i = 0; i < keyItemStringsCount; i++)
			{
				playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(keyItemStrings[i]);
				
				// The name is the first character of Firstname plus Lastname, put through the
				// localized pattern.
				anItemString = string.Format(Zenmetor.Localization.Strings.GetString("{0}. {1}"), playerData.Firstname[0], (playerData.Lastname) );
				
				AddLeftItem(anItemString);
				
				List<string> rightItems = new List<string>();
				int referenceStatsLength = referenceStats.Length;
				
				// Cells are formatted in referenceStats order, so each one lands under the header
				// for the same stat.
				for (int j = 0; j < referenceStatsLength; j++)
				{
					anItemString = BaseballStatFormat.GetFormattedPlayerStat(keyItemStrings[i], referenceStats[j], playerStatsDictionary);
					rightItems.Add(anItemString);
				}
				AddRightItems(rightItems);
			}
		}
	}
	
	/// <summary>
	/// The index i is both the table column and the parameter sent to SetSortColumn, so it must
	/// match the position in referenceStats. Header taps are also forwarded to the right table.
	/// </summary>
	private void AddRightHeaderItems(List<string> headerItems)
	{
		int i = 0;
		foreach (string headerItem in headerItems)
		{
			GameObject obj = (GameObject) Instantiate(statsPlayerRightRowHeaderItem);
			if (obj != null)
			{
				UIButtonMessageWithParam uiButtonMsg = obj.GetComponent<UIButtonMessageWithParam>();
				if (uiButtonMsg != null)
				{
					uiButtonMsg.target = gameObject;	
					uiButtonMsg.functionName = "SetSortColumn";
					uiButtonMsg.userParam = i;
				}
				
				StatsPlayersRightRowHeaderItem statsItem = obj.GetComponent<StatsPlayersRightRowHeaderItem>();
				statsItem.Set(headerItem, (i == _sortColumn ));
				
				RightTable.AddItem(obj, i);
				i++;
				
				SetForwardEventsTarget(obj, RightTable.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Receives the boxed column index from the header's button message. A different column starts
	/// descending, and the same column again toggles. Example: on column 1 descending, tapping 1
	/// gives ascending, and then tapping 5 gives descending on column 5.
	/// </summary>
	private void SetSortColumn (object param)
	{
		_lastSortColumn = _sortColumn;
		_sortColumn = (int) param;
		if (_sortColumn != _lastSortColumn)
		{
			_bSortDescending = true;
		}
		else
		{
			_bSortDescending = !_bSortDescending;
		}

		// The selection is read before Refresh clears the table, then reapplied during the
		// rebuild.
		RightTable.GetSelection(ref selectedColumn, ref selection); // save

		Refresh();
	}
	
	/// <summary>
	/// Left-table items all go into column 0, with the header first because it is added before any
	/// rows.
	/// </summary>
	private void AddLeftHeaderItem (string text)
	{
		GameObject obj = (GameObject) Instantiate(statsPlayerLeftRowHeaderItem);
		if (obj != null)
		{
			StatsPlayersLeftRowHeaderItem statsItem = obj.GetComponent<StatsPlayersLeftRowHeaderItem>();
			statsItem.Set(text);
			LeftTable.AddItem(obj, 0);
		}
	}

	private void  AddLeftItem(string text)
	{
		GameObject obj = (GameObject) Instantiate(statsPlayerLeftRowItem);
		if (obj != null)
		{
			StatsPlayersLeftRowItem statsItem = obj.GetComponent<StatsPlayersLeftRowItem>();
			statsItem.Set(text);
			LeftTable.AddItem(obj, 0);
		}
	}

	/// <summary>
	/// Uses the same column indexing as the headers, and highlights the cell in the current sort
	/// column.
	/// </summary>
	private void AddRightItems(List<string> headerItems)
	{
		int i = 0;
		foreach (string headerItem in headerItems)
		{
			GameObject obj = (GameObject) Instantiate(statsPlayerRightRowItem);
			if (obj != null)
			{
				StatsPlayersRightRowItem statsItem = obj.GetComponent<StatsPlayersRightRowItem>();
				statsItem.Set(headerItem, (i == _sortColumn ));
				
				RightTable.AddItem(obj, i);
				i++;
			}
		}
	}
}
