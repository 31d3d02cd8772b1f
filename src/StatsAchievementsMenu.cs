/*
 * Builds the achievements list in a vertical table. It starts with a collect-all row when rewards
 * are waiting, then adds a header and the achievements for each of the Beginner, Advanced and
 * Expert categories, ordered by ascending iSortIndex. Refresh discards and rebuilds every row.
 * Init runs it once after preparing the table, and OnEnter runs it again only while the
 * collect-achievements help is still needed. A single help pointer object is created on first need
 * and then moved onto each new collect-all row.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatsAchievementsMenu : ShellMenu
{
   public GameObject achievementItemPrefab;
   public GameObject achCollectAllItemPrefab;
   public GameObject draftPicksHeaderPrefab;
   public GameObject helpItem;
   public UIVTable table;
   
   public override void Init ()
   {
      base.Init();

      // The table must be initialized before Refresh adds rows to it.
      table.Init();

      Refresh();
   }
   
   public override void OnEnter ()
   {
      base.OnEnter();

      // Otherwise the rows built earlier are kept as they are.
      if (AppManager.Instance.StorageManager.UserData.DoesUserNeedCollectAchievementsHelp())
         Refresh();
   }

   public override void OnExit ()
   {
      base.OnExit();
   }

   void Update()
   {
   }
   
	public override void Refresh ()
	{
      // Removes the old rows and scrolls back to the top before rebuilding.
      table.Clear();
      table.SetScrollY(0f);

      List<Achievement> achievements = Achievements.Items;

      List<Achievement> beginnerAchievements = new List<Achievement>();
      List<Achievement> advancedAchievements = new List<Achievement>();
      List<Achievement> expertAchievements = new List<Achievement>();

      // The help pointer is hidden up front and shown again only by AddCollectAllButton when help
      // is enabled.
      if (helpItem != null)
         helpItem.SetActive(false);

      bool bUncollected = Achievements.HowManyDoesUserHaveUncollected() > 0;
      bool bEnableHelp = AppManager.Instance.StorageManager.UserData.DoesUserNeedCollectAchievementsHelp();

      // Achievements whose category is none of the three are not listed.
      for (int i = 0, len = achievements.Count; i < len; i++)
      {
         Achievement ach = achievements[i];
         if (ach.sortCategory == EAchSortCategory.Beginner)
            beginnerAchievements.Add(ach);
         else if (ach.sortCategory == EAchSortCategory.Advanced)
            advancedAchievements.Add(ach);
         else if (ach.sortCategory == EAchSortCategory.Expert)
            expertAchievements.Add(ach);
      }

      if (bUncollected)
         AddCollectAllButton(bEnableHelp);

      if (beginnerAchievements.Count > 0)
      {
         AddHeader(Zenmetor.Localization.Strings.GetString("BEGINNER"));

         int count = beginnerAchievements.Count;
         int i;
         // Exchange sort by ascending iSortIndex: each outer pass puts the smallest remaining
         // index at position i. Example: 3, 1, 2 becomes 1, 3, 2 after comparing 3 with 1, then 1,
         // 2, 3 on the next pass.
         for (i = 0; i < count - 1; i++)
         {
            for (int j = i + 1; j < count; j++)
            {
               if (beginnerAchievements[i].iSortIndex > beginnerAchievements[j].iSortIndex)
               {
                  Achievement temp = beginnerAchievements[i];
                  beginnerAchievements[i] = beginnerAchievements[j];
                  beginnerAchievements[j] = temp;
               }
            }
         }

         for (i = 0; i < count; i++)
            AddAchievementItem(beginnerAchievements[i]);
      }

      if (advancedAchievements.Count > 0)
      {
         AddHeader(Zenmetor.Localization.Strings.GetString("ADVANCED"));

         int count = advancedAchievements.Count;
         int i;
         // Same ascending iSortIndex sort as the beginner block, applied to the advanced list.
         for (i = 0; i < count - 1; i++)
         {
            for (int j = i + 1; j < count; j++)
            {
               if (advancedAchievements[i].iSortIndex > advancedAchievements[j].iSortIndex)
               {
                  Achievement temp = advancedAchievements[i];
                  advancedAchievements[i] = advancedAchievements[j];
                  advancedAchievements[j] = temp;
               }
            }
         }

         for (i = 0; i < count; i++)
            AddAchievementItem(advancedAchievements[i]);
      }

      if (expertAchievements.Count > 0)
      {
         AddHeader(Zenmetor.Localization.Strings.GetString("EXPERT"));

         int count = expertAchievements.Count;
         int i;
         for (i = 0; i < count - 1; i++)
         {
            for (int j = i + 1; j < count; j++)
            {
               if (expertAchievements[i].iSortIndex > expertAchievements[j].iSortIndex)
               {
                  Achievement temp = expertAchievements[i];
                  expertAchievements[i] = expertAchievements[j];
                  expertAchievements[j] = temp;
               }
            }
         }

         for (i = 0; i < count; i++)
            AddAchievementItem(expertAchievements[i]);
      }
	}

   private void AddAchievementItem(Achievement ach)
   {
      // Each row is a new prefab instance filled by AchievementItem.Set before it is added to the
      // table, with its events forwarded to the table object.
      GameObject go = (GameObject)Instantiate(achievementItemPrefab);
      if (go != null)
      {
         AchievementItem achItem = go.GetComponent<AchievementItem>();
         achItem.Set(ach);
         table.AddItem(go);
         SetForwardEventsTarget(go, table.gameObject);
      }
   }

   private void AddHeader(string title)
   {
      GameObject go = (GameObject)Instantiate(draftPicksHeaderPrefab);
      if (go != null)
      {
         table.AddItem(go);
         DraftPicksHeader header = go.GetComponent<DraftPicksHeader>();
         header.Set(title);
         SetForwardEventsTarget(go, table.gameObject);
      }
   }

   private void AddCollectAllButton(bool bEnableHelp)
   {
      GameObject go = (GameObject)Instantiate(achCollectAllItemPrefab);
      if (go != null)
      {
         AchievementCollectAllItem badgeButton = go.GetComponent<AchievementCollectAllItem>();
         // The button shows the uncollected count, queried again here rather than passed in.
         badgeButton.Set(Achievements.HowManyDoesUserHaveUncollected());
         if (bEnableHelp)
         {
            // The help pointer is created through the shell once. Later, it is reparented to each
            // new button's anchor with a zero local offset so it sits exactly on that anchor.
            if (helpItem == null)
               helpItem = ShellManager.Instance.SetupHelpItem(badgeButton.HelpCollectLocation);
            else
            {
               helpItem.transform.parent = badgeButton.HelpCollectLocation; 
               helpItem.transform.localPosition = Vector3.zero;
            }
            helpItem.SetActive(true);
         }

         table.AddItem(go);
         SetForwardEventsTarget(go, table.gameObject);
      }
   }
}
