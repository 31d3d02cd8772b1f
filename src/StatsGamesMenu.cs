/*
 * Shows win-loss records in a vertical table. It adds an overall header and an All-Time row, a
 * spacer, then a header and one row per opponent. Opponents are listed by games played, most
 * first, and the entry named with the localized Others text is held back and added last. Wins,
 * losses, winning percentage and streak text come from the stored user stats through
 * BaseballStatFormat.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatsGamesMenu : ShellMenu
{
   public UIVTable table;
   public GameObject statsRowItem;
   public GameObject statsRowHeaderItem;
   public GameObject statsSpacerItem;

   public override void Init ()
   {
   }
   
   public override void OnEnter ()
   {
      // Each entry into the menu rebuilds the table from the stored stats.
      Refresh();
   }

   public override void OnExit ()
   {
   }
   
	public override void Refresh ()
	{
      table.Clear();

      UserStatData userStatData = AppManager.Instance.StorageManager.UserData.UserStatData;

      AddOverallHeaderItem(Zenmetor.Localization.Strings.GetString("OVERALL"), Zenmetor.Localization.Strings.GetString("WON"), Zenmetor.Localization.Strings.GetString("LOST"), Zenmetor.Localization.Strings.GetString("PCT"), Zenmetor.Localization.Strings.GetString("STRK"));

      string col1, col2, col3, col4;
      int numWins = userStatData.OverallWins;
      int numLosses = userStatData.OverallLosses;

      col1 = numWins.ToString();
      col2 = numLosses.ToString();
      col3 = BaseballStatFormat.GetWinningPercentage(numWins, numLosses);

      int streak = userStatData.OverallStreak;
      col4 = BaseballStatFormat.GetStreak(streak);
      AddRowItem(Zenmetor.Localization.Strings.GetString("All-Time"), col1, col2, col3, col4);

      AddSpacerRowItem();

      AddOverallHeaderItem(Zenmetor.Localization.Strings.GetString("OPPONENTS"), Zenmetor.Localization.Strings.GetString("WON"), Zenmetor.Localization.Strings.GetString("LOST"), Zenmetor.Localization.Strings.GetString("PCT"), Zenmetor.Localization.Strings.GetString("STRK"));

      // With no head-to-head list, only the overall section and the opponents header are shown.
      if (userStatData.HeadToHeadStats != null)
      {
         // need to sort with others last
         int i;
         int numEntries = userStatData.HeadToHeadStats.Count;
         int numGames;

         int maxGames = 0;
         int othersGroup = -1;

         List<int> gamesPlayed = new List<int>();

         // The first pass records each opponent's game count and the largest count.
         for (i = 0; i < numEntries; i++)
         {
            HeadToHeadStat headToHeadStat = userStatData.HeadToHeadStats [i];
            numGames = headToHeadStat.Wins + headToHeadStat.Losses;
            gamesPlayed.Add(numGames);
            if (numGames > maxGames)
               maxGames = numGames;
         }

         // Counts down from the largest count and adds every entry with that count, so ties keep
         // list order. Example: games 3, 5, 3 add entries 1, 0, 2 in that order. Entries with zero
         // games are never shown.
         for (numGames = maxGames; numGames > 0; numGames--)
         {
            for (i = 0; i < numEntries; i++)
            {
               if (gamesPlayed[i] == numGames)
               {
                  HeadToHeadStat headToHeadStat = userStatData.HeadToHeadStats [i];
                  // The opponent name is compared with the localized Others text, so an entry
                  // moves last only when its stored name matches that text exactly.
                  if (headToHeadStat.OpponentName.Equals(Zenmetor.Localization.Strings.GetString("Others")))
                  {
                     othersGroup = i;
                  }
                  else
                  {
                     SetRowItem(headToHeadStat);
                  }
               }
            }
         }

         // The held-back Others row is added after all named opponents.
         if (othersGroup > -1)
         {
            HeadToHeadStat headToHeadStat = userStatData.HeadToHeadStats [othersGroup];
            SetRowItem(headToHeadStat);
         }
      }
	}

   /// <summary>
   /// Formats one opponent row the same way as the All-Time row.
   /// </summary>
   private void SetRowItem(HeadToHeadStat headToHeadStat)
   {
      string col3 = BaseballStatFormat.GetWinningPercentage(headToHeadStat.Wins, headToHeadStat.Losses);
      string col4 = BaseballStatFormat.GetStreak(headToHeadStat.Streak);
      AddRowItem(headToHeadStat.OpponentName, headToHeadStat.Wins.ToString(), headToHeadStat.Losses.ToString(), col3, col4);
   }

	private void AddRowItem(string text, string col1, string col2, string col3, string col4)
   {
      GameObject go = (GameObject)Instantiate(statsRowItem);
      if (go != null)
      {
         StatsRowItem item = go.GetComponent<StatsRowItem>();
         item.Set( text, col1, col2, col3, col4);
         table.AddItem(go);
      }
   }

   private void AddOverallHeaderItem(string text, string col1, string col2, string col3, string col4)
   {
      GameObject go = (GameObject)Instantiate(statsRowHeaderItem);
      if (go != null)
      {
         StatsRowHeader item = go.GetComponent<StatsRowHeader>();
         item.Set( text, col1, col2, col3, col4);
         table.AddItem(go);
      }
   }

   private void AddSpacerRowItem()
   {
      GameObject go = (GameObject)Instantiate(statsSpacerItem);
      if (go != null)
      {
         table.AddItem(go);
      }
   }
}
