/*
 * Builds a single-column team stats table comparing the for and against stat sets from user data.
 * It has four sections: averages, batting, pitching and fielding. Refresh clears the table and
 * rebuilds it on every entry, appending headers, stat rows and spacers in order. Section headers
 * and spacers always appear, but stat rows appear only when both stat sets exist.
 */
using UnityEngine;


public class StatsTeamMenu : ShellMenu
{
	public UIVTable table;
	public GameObject statsTeamRowItem;
	public GameObject statsTeamRowHeaderItem;
	public GameObject statsSpacerItem;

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
		table.Clear();
		AddHeaderItem(Zenmetor.Localization.Strings.GetString("AVERAGES"), Zenmetor.Localization.Strings.GetString("FOR"), Zenmetor.Localization.Strings.GetString("AGAINST") );
		Stats statsFor = AppManager.Instance.StorageManager.UserData.ForTeamStats;
		Stats statsAgainst = AppManager.Instance.StorageManager.UserData.AgainstTeamStats;

		string col1;
		string col2;
		string text;

		// Each array lists one section's stats in display order. Each row shows the abbreviation
		// and that stat from the for and against sets.
		EStats[] statArray0 = new EStats[] {
			EStats.BattingAverage, 
			EStats.OnBasePercentage, 
			EStats.SluggingPercentage, 
			EStats.OnBasePlusSlugging, 
			EStats.AtBatsPerHR,
			EStats.BattingAverageVsLHP,
			EStats.BattingAverageVsRHP,
			EStats.StolenBasePercentage,
			EStats.EarnedRunAverage,
			EStats.Whip,
			EStats.PitchingStrikeoutToWalkRatio,
			EStats.PitchingStrikeoutsPer9Innings};
			
		EStats[] statArray1 = new EStats[] {EStats.GamesPlayed, 
			EStats.AtBats,
			EStats.Runs, 
			EStats.Hits, 
			EStats.Doubles, 
			EStats.Triples, 
			EStats.HomeRuns, 
			EStats.TotalBases, 
			EStats.RBIs,
			EStats.Walks,
			EStats.StolenBases,
			EStats.CaughtStealing,
			EStats.SacrificeFlies,
			EStats.SacrificeBunts,
			EStats.HitByPitches};

		EStats[] statArray2 = new EStats[] {EStats.InningsPitched,
			EStats.EarnedRuns,
			EStats.PitchingHitsAllowed,
			EStats.PitchingWalks,
			EStats.PitchingStrikeouts,
			EStats.PitchingHitByPitches,
			EStats.Saves,
			EStats.BlownSaves,
			EStats.SavePercentage,
			EStats.Holds,
			EStats.QualityStarts,
			EStats.CompleteGames,
			EStats.Shutouts};
			
		EStats[] statArray3 = new EStats[] {EStats.Errors,
			EStats.OutfieldAssists };

		// Both sets are required because each row reads one column from each of them.
		if (statsFor != null && statsAgainst != null)
		{
			int statArray0Length = statArray0.Length;
			for (int i = 0; i < statArray0Length; i++)
			{
				text = BaseballStatFormat.GetStatAbbreviation(statArray0[i]);
				col1 = BaseballStatFormat.GetFormattedTeamStat(statArray0[i], statsFor);
				col2 = BaseballStatFormat.GetFormattedTeamStat(statArray0[i], statsAgainst);
				AddRowItem(text, col1, col2);
			}
		}
		
		AddSpacerRowItem();
		AddHeaderItem(Zenmetor.Localization.Strings.GetString("BATTING"), Zenmetor.Localization.Strings.GetString("FOR"), Zenmetor.Localization.Strings.GetString("AGAINST") );

		if (statsFor != null && statsAgainst != null)
		{
			int statArray1Length = statArray1.Length;
			for (int i = 0; i < statArray1Length; i++)
			{
				text = BaseballStatFormat.GetStatAbbreviation(statArray1[i]);
				col1 = BaseballStatFormat.GetFormattedTeamStat(statArray1[i], statsFor);
				col2 = BaseballStatFormat.GetFormattedTeamStat(statArray1[i], statsAgainst);
				AddRowItem(text, col1, col2);

				// A strikeout row is inserted right after Walks, with its sources swapped. The For
				// column reads PitchingStrikeouts from the against set, and the Against column
				// reads it from the for set.
				if (statArray1[i] == EStats.Walks) // add Ks after Walks
				{
					text = BaseballStatFormat.GetStatAbbreviation(EStats.PitchingStrikeouts);
					col1 = BaseballStatFormat.GetFormattedTeamStat(EStats.PitchingStrikeouts, statsAgainst);
					col2 = BaseballStatFormat.GetFormattedTeamStat( EStats.PitchingStrikeouts, statsFor );
					AddRowItem(text, col1, col2);
				}
			}
		}
		
		AddSpacerRowItem();
		AddHeaderItem(Zenmetor.Localization.Strings.GetString("PITCHING"), Zenmetor.Localization.Strings.GetString("FOR"), Zenmetor.Localization.Strings.GetString("AGAINST") );

		if (statsFor != null && statsAgainst != null)
		{
			int statArray2Length = statArray2.Length;
			for (int i = 0; i < statArray2Length; i++)
			{
				text = BaseballStatFormat.GetStatAbbreviation(statArray2[i]);
				col1 = BaseballStatFormat.GetFormattedTeamStat(statArray2[i], statsFor);
				col2 = BaseballStatFormat.GetFormattedTeamStat(statArray2[i], statsAgainst);
				AddRowItem(text, col1, col2);
			}
		}
		
		AddSpacerRowItem();
		AddHeaderItem(Zenmetor.Localization.Strings.GetString("FIELDING"), Zenmetor.Localization.Strings.GetString("FOR"), Zenmetor.Localization.Strings.GetString("AGAINST") );
		
		if (statsFor != null && statsAgainst != null)
		{
			int statArray3Length = statArray3.Length;
			for (int i = 0; i < statArray3Length; i++)
			{
				text = BaseballStatFormat.GetStatAbbreviation(statArray3[i]);
				col1 = BaseballStatFormat.GetFormattedTeamStat ( statArray3[i], statsFor );
				col2 = BaseballStatFormat.GetFormattedTeamStat ( statArray3[i], statsAgainst );

				AddRowItem(text, col1, col2);
			}
		}
	}
	
	/// <summary>
	/// Each Add method instantiates its prefab and appends it to the table, so the order of calls
	/// is the order of rows.
	/// </summary>
	private void AddRowItem(string text, string col1, string col2)
	{
		GameObject obj = (GameObject) Instantiate(statsTeamRowItem);
		if (obj != null)
		{
			StatsTeamRowItem statsItem = obj.GetComponent<StatsTeamRowItem>();
			statsItem.Set(text, col1, col2);
			table.AddItem(obj);
		}
	}

	private void AddHeaderItem(string text, string col1, string col2)
	{
		GameObject obj = (GameObject) Instantiate(statsTeamRowHeaderItem);
		if (obj != null)
		{
			StatsTeamRowHeader statsItem = obj.GetComponent<StatsTeamRowHeader>();
			statsItem.Set(text, col1, col2);
			table.AddItem(obj);
		}
	}
	
	/// <summary>
	/// An empty prefab row that separates sections; it is added before every header except the
	/// first.
	/// </summary>
	private void AddSpacerRowItem()
	{
		GameObject obj = (GameObject) Instantiate(statsSpacerItem);
		if (obj != null)
		{
			table.AddItem(obj);
		}
	}
}
