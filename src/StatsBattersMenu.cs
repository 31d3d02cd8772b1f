/*
 * Shows per-player batting stats as two linked tables. The left table holds a header and one name
 * per player, and the right table holds one column per stat in a fixed order. Refresh rebuilds
 * both, lists only players with at least one at-bat, and orders them by the current sort column.
 * Tapping a right header sends its column index to SetSortColumn through a button message.
 * SetSortColumn updates the sort column and direction, remembers the table selection and calls
 * Refresh again.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatsBattersMenu : ShellMenu
{
   public UIXTable LeftTable;
   public UIXTable RightTable;

   public GameObject statsPlayerLeftRowHeaderItem;
   public GameObject statsPlayerRightRowHeaderItem;
   public GameObject statsPlayerLeftRowItem;
   public GameObject statsPlayerRightRowItem;

   /// <summary>
   /// Index into the stats array built in Refresh, so 1 is AtBats; with -1 the sort falls back to
   /// AtBats.
   /// </summary>
   private int _sortColumn = 1; // AtBats
   /// <summary>
   /// Previous sort column, compared in SetSortColumn to tell whether a tap repeats the same
   /// header.
   /// </summary>
   private int _lastSortColumn = -1; // None
   private bool _bSortDescending = true;

   /// <summary>
   /// Selection read from RightTable before a rebuild and restored after the columns are recreated;
   /// -1 means none.
   /// </summary>
   private int selectedColumn = -1;
   private int selection = -1;

   public override void Init ()
   {
   }

   public override void OnEnter ()
   {
      Refresh();
   }

   public override void OnExit ()
   {
   }
   
   public override void Refresh ()
   {
      // Right entries are sortable but we generate them with a simple, row-column structure 
      EStats [] stats = new EStats[]{EStats.GamesPlayed, EStats.AtBats, EStats.BattingAverage, EStats.OnBasePercentage, EStats.SluggingPercentage, EStats.OnBasePlusSlugging, EStats.Runs, EStats.Hits, EStats.Doubles, EStats.Triples, EStats.HomeRuns, EStats.AtBatsPerHR, EStats.RBIs, EStats.TotalBases, EStats.Walks, EStats.StolenBases, EStats.CaughtStealing, EStats.StolenBasePercentage, EStats.SacrificeFlies, EStats.SacrificeBunts, EStats.HitByPitches, EStats.AtBatsVsLHP, EStats.HitsVsLHP, EStats.BattingAverageVsLHP, EStats.AtBatsVsRHP, EStats.HitsVsRHP, EStats.BattingAverageVsRHP};

      int x;
      int numColumns = stats.Length;

      LeftTable.Clear();
        LeftTable.AddColumn();
      RightTable.Clear();

      List <string> rightHeaderItems = new List<string>();
      for (x = 0; x < numColumns; x++)
      {
         rightHeaderItems.Add (BaseballStatFormat.GetStatAbbreviation(stats[x]));
      }

      // header
      for (x = 0; x < rightHeaderItems.Count; x++ ) 
      {
         RightTable.AddColumn(); 
      }
      // Restores the selection captured in SetSortColumn once the columns exist again.
      if( (selectedColumn != -1) && (selection != -1) ) 
      { 
         RightTable.SetSelection( selectedColumn, selection, false );
      }
      
      // ----------

      EStats statSortOn = EStats.AtBats;
      if (_sortColumn != -1)
      {
         statSortOn = stats[_sortColumn];
      }

      // We have the header and left side columns are spread between 2 different tables now, and set the header for each
      AddLeftHeaderItem(Zenmetor.Localization.Strings.GetString("BATTING"));
      AddRightHeaderItems(rightHeaderItems);

      DictionaryOfStats userPlayerStats = AppManager.Instance.StorageManager.UserData.PlayerStats;
      
      PlayerData player;
      List<string> sortedKeys = new List<string>();
      List<float> valuesSortedOn = new List<float>();

      // Players with no at-bats are skipped. The sort value is the formatted stat text parsed back
      // into a float, so the ordering follows the value as displayed.
      foreach(string id in userPlayerStats.Items.Keys)
      {
         int atBats = userPlayerStats.Get(id, EStats.AtBats);
         if (atBats > 0)
         {
            sortedKeys.Add(id);
            valuesSortedOn.Add(float.Parse(BaseballStatFormat.GetFormattedPlayerStat(id, statSortOn, userPlayerStats)));
         }
      }

      // From here numColumns counts player rows, not stat columns.
      numColumns = sortedKeys.Count;

      // sort
      for (x = 0; x < numColumns - 1; x++)
      {
         // Exchange sort that moves keys and values together. Descending example: 0.250, 0.300,
         // 0.280 becomes 0.300, 0.250, 0.280, then 0.300, 0.280, 0.250.
         for (int y = x + 1; y < numColumns; y++)
         {
            bool swap = false;
            if (_bSortDescending)
            {
               if (valuesSortedOn[y] > valuesSortedOn[x])
               {
                  swap = true;
               }
            }
            else
            {
               if (valuesSortedOn[y] < valuesSortedOn[x])
               {
                  swap = true;
               }
            }
            if (swap)
            {
               string tempKey = sortedKeys[y];
               sortedKeys[y] = sortedKeys[x];
               sortedKeys[x] = tempKey;

               float tempValueSortedOn = valuesSortedOn[y];
               valuesSortedOn[y] = valuesSortedOn[x];
               valuesSortedOn[x] = tempValueSortedOn;
            }
         }
      }

      // rows

      for (x = 0; x < numColumns; x++)
      {
         // The left label is the first character of Firstname, a period and Lastname, built
         // through a localized format.
         player = AppManager.Instance.StorageManager.PlayerDataList.getByID(sortedKeys[x]);

         string sLeftColumnInfo = string.Format(Zenmetor.Localization.Strings.GetString("{0}. {1}"), player.Firstname[0], player.Lastname);
         AddLeftItem( sLeftColumnInfo );
         
         List<string> rightItems = new List<string>();
         int numItems = stats.Length;
         // One cell per stat, in the same order as the headers, so each cell lands in its stat's
         // column index.
         for (int y = 0; y < numItems; y++)
         {
            sLeftColumnInfo = BaseballStatFormat.GetFormattedPlayerStat(sortedKeys[x], stats[y], userPlayerStats);            
            rightItems.Add(sLeftColumnInfo);
         }

         AddRightItems(rightItems);
      }
	}

   private void AddRightHeaderItems(List<string> headerItems)
   {
      int column = 0;
      foreach(string item in headerItems)
      {
         GameObject go = (GameObject)Instantiate(statsPlayerRightRowHeaderItem);
         if (go != null)
         {
            // The header button calls SetSortColumn by name with its column index, so renaming
            // that method breaks the link.
            UIButtonMessageWithParam table = go.GetComponent<UIButtonMessageWithParam>();
            if (table != null)
            {
               table.target = gameObject;
               table.functionName = "SetSortColumn";
               table.userParam = column;
            }

            StatsPlayersRightRowHeaderItem actual = go.GetComponent<StatsPlayersRightRowHeaderItem>();
            // The header whose index equals _sortColumn is drawn as selected.
            actual.Set(item, column == _sortColumn );
            RightTable.AddItem(go, column, null);
            column++;
            SetForwardEventsTarget( go, RightTable.gameObject);
         }
      }
   }

   /// <summary>
   /// Picking a new column sorts it descending, and picking the same column again flips the
   /// direction. Example: with column 1 active, tapping 2 gives column 2 descending, and tapping 2
   /// again gives ascending.
   /// </summary>
   private void SetSortColumn(object param) 
   {
      _lastSortColumn = _sortColumn;
      _sortColumn = (int)param;
      if (_sortColumn != _lastSortColumn)
      {
         _bSortDescending = true;
      }
      else
      {
         _bSortDescending = !_bSortDescending;
      }
      // Used for setting the title to highlight the selected column
      RightTable.GetSelection( ref selectedColumn, ref selection );
      Refresh(); 
   }

   private void AddLeftHeaderItem(string text)
   {
      GameObject go = (GameObject)Instantiate(statsPlayerLeftRowHeaderItem);
      if (go != null)
      {
         StatsPlayersLeftRowHeaderItem actual = go.GetComponent<StatsPlayersLeftRowHeaderItem>();
         actual.Set(text);
         // All left items go into the single column added in Refresh.
         LeftTable.AddItem(go, 0, null);
      }
   }
   
   private void AddLeftItem(string text)
   {
      GameObject go = (GameObject)Instantiate(statsPlayerLeftRowItem);
      if (go != null)
      {
         StatsPlayersLeftRowItem item = go.GetComponent<StatsPlayersLeftRowItem>();
         item.Set(text);
         LeftTable.AddItem(go, 0, null);
      }
   }

   private void AddRightItems(List<string> headerItems)
   {
      int column = 0;
      foreach(string item in headerItems)
      {
         GameObject go = (GameObject)Instantiate(statsPlayerRightRowItem);
         if (go != null)
         {
            StatsPlayersRightRowItem actual = go.GetComponent<StatsPlayersRightRowItem>();
            // Cells in the sorted column are highlighted to match their header.
            actual.Set(item, column == _sortColumn );
            RightTable.AddItem(go, column, null);
            column++;
         }
      }
   }
}
