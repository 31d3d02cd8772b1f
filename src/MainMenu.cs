/*
 * Builds and keeps in step the scrolling list of rows on the main menu, and reschedules event
 * notifications each time the menu is entered. OnEnter reschedules the prime event, item sale and
 * tiered spender notifications, decides whether the daily challenge task list starts expanded, and
 * then calls Refresh. Refresh walks a running list position from top to bottom; for each kind of
 * row it either places the row at that position through a matching Add method or drops it through
 * a Remove method, and every row sits in the table under a string key. Game rows are reused from a
 * pool of hidden GameInProgressItem objects. The game IDs placed in one pass are kept in
 * currentGameItemIDs, so the next pass can detach rows for games that disappeared or were not
 * shown. Button callbacks start games, purchases, rematches, nudges and reward collection, and
 * several of them refresh the list again, directly or through the shell manager, when their
 * asynchronous results come back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenmetor;
using Zenmetor.Localization;

using Zenmetor.Plugins.AInAppPurchase;

/// <summary>
/// Overrides the ShellMenu lifecycle methods Init, OnEnter, Refresh, OnExit and SetupMiscVariables.
/// The table field is the only list these methods edit, and each row in it is found, moved or
/// removed by its string key.
/// </summary>
public class MainMenu : ShellMenu
{
    private const float MAX_THRESHOLD_INNINGS_PLAYED_TO_STILL_SHOW_TUTORIAL = 15f; // only on rare edge cases such as a failed Gift Ownership Transfer will this be needed

    /// <summary>
    /// String keys for the fixed rows in the table. Game rows use their game ID, per-league rows
    /// their league ID, and header rows their localized title. These constants must therefore
    /// differ from one another and from those other keys, or Find would return the wrong row.
    /// </summary>
    private const string SETTINGUP_ITEM_ID = "GAME_SETUP";
    private const string SETTINGUP_PLAYOFF_ITEM_ID = "PLAYOFF_SETUP";
    private const string SETTINGUP_TOURNAMENT_ITEM_ID = "TOURNAMENT_SETUP";
    private const string SETTINGUP_LEAGUE_ITEM_ID = "LEAGUE_SETUP";
    private const string TUTORIAL_ITEM_ID = "TUTORIAL";
    private const string MATCHME_ITEM_ID = "MATCHME";
    private const string PLAYOFF_GAME_ITEM_ID = "PLAYOFF_GAME";
    private const string WAITING_ITEM_ID = "WAITING";
    private const string MORESTUFF_ITEM_ID = "MORESTUFF";
    private const string PROGRESSION_ITEM_ID = "PROGRESSION";
    private const string PROGRESSION_ITEM_PLAYOFFS_ID = "PROGRESSION_PLAYOFFS";
    private const string FINDAFRIEND_ITEM_ID = "FIND_A_FRIEND";
    private const string STARTER_PACK_ID = "STARTER_PACK";
    private const string WHALE_PACK_ID = "WHALE_PACK";
    private const string START_BONUS_GAME_ITEM_ID = "START_BONUS_GAME";
    private const string CURRENCY_ITEM_ID = "CURRENCY_PACK";
    private const string DRAFTPICK_ITEM_ID = "DRAFT_PICK";
    private const string PLAYER_PACK_ITEM_ID = "PLAYERS_PACK";
    private const string UPGRADE_ITEM_ID = "UPGRADE_ITEM";
    private const string POSITIONAL_DRAFT_ITEM_ID = "POSITIONAL_DRAFT_ITEM";
    private const string PLAYERS_PACK_ITEM_ID = "PLAYERS_PACK_ITEM";
    /// <summary>
    /// Each sale group (draft pick, positional pick, upgrade) has its own top and bottom bracket
    /// key. This lets two or three groups show their brackets in the same pass without competing
    /// for one row.
    /// </summary>
    private const string SALE_DRAFTPICK_TOP_BRACKET_ID = "SALE_DRAFTPICK_TOP_BRACKET_ITEM";
    private const string SALE_DRAFTPICK_BOTTOM_BRACKET_ID = "SALE_DRAFTPICK_BOTTOM_BRACKET_ITEM";
    private const string SALE_POSITIONAL_DRAFTPICK_TOP_BRACKET_ID = "SALE_POSITIONAL_DRAFTPICK_TOP_BRACKET_ITEM";
    private const string SALE_POSITIONAL_DRAFTPICK_BOTTOM_BRACKET_ID = "SALE_POSITIONAL_DRAFTPICK_BOTTOM_BRACKET_ITEM";
    private const string SALE_UPGRADE_TOP_BRACKET_ID = "SALE_UPGRADE_TOP_BRACKET_ITEM";
    private const string SALE_UPGRADE_BOTTOM_BRACKET_ID = "SALE_UPGRADE_BOTTOM_BRACKET_ITEM";
    private const string FAN_REWARDS_ITEM_ID = "FAN_REWARDS_ITEM";
    private const string BRACKET_TOURNAMENT_ITEM_ID = "BRACKET_TOURNAMENT_ITEM";
    private const string LOGIN_STREAK_TIMER_ID = "LOGIN_STREAK_TIMER_ITEM";
    private const string VIEW_LEAGUES_ITEM_ID = "VIEW_LEAGUES_ITEM_ITEM";
    private const string PRIME_EVENT_ITEM_ID = "PRIME_EVENT_ITEM_ITEM";
    private const string DAILY_CHALLENGE_ITEM_ID = "DAILY_CHALLENGE_ITEM_ITEM";
    private const string DAILY_CHALLENGE_TASK_ITEM_ID = "DAILY_CHALLENGE_TASK_ITEM_ITEM";
    private const string WELCOME_CODE_ITEM_ID = "WELCOME_CODE_ITEM";

    /// <summary>
    /// Row container for the whole menu. Find reports a row's current index by key.
    /// RemoveItemKeepInstance detaches a row and hands back its GameObject so it can be reinserted
    /// elsewhere. RemoveItem drops the row by key.
    /// </summary>
    public UIVTable table;
    public GameObject progressionPrefab;
    public GameObject progressionNewPrefab;
    public GameObject gameInProgressPrefab;
    public GameObject newGamePrefab;
    public GameObject matchMePrefab;
    public GameObject startBonusGamePrefab;
    public GameObject startPlayoffPrefab;
    /// <summary>
    /// Prefab for the YOUR TURN, THEIR TURN and HISTORY header rows built in AddHeader.
    /// </summary>
    public GameObject TurnHeader;
    /// <summary>
    /// Shared by the Searching row and the four Setting Up rows. Each of them sets its own label
    /// through NewGameItem.Set when it is created.
    /// </summary>
    public GameObject waitingForTheOpponentPrefab;
    public GameObject moreStuffPrefab;
    public GameObject findAFriendPrefab;
    public GameObject starterPackPrefab;
    public GameObject whalePackPrefab;
    public GameObject hcPackPrefab;
    public GameObject draftPickPrefab;
    public GameObject playerPackPrefab;
    public GameObject upgradePrefab;
    public GameObject positionalDraftPrefab;
    public GameObject playersPackPrefab;
    /// <summary>
    /// Prefab for the bracket tournament row, kept under BRACKET_TOURNAMENT_ITEM_ID.
    /// </summary>
    public GameObject gameSinglePlayerTournamentItemPrefab;
    public GameObject loginStreakTimerItemPrefab;
    /// <summary>
    /// Used both for the single View Leagues row and for each per-league row built in
    /// AddLeagueButtonForGame. GameLeagueItem.Set receives true as its second argument for the
    /// first use and false for the second.
    /// </summary>
    public GameObject viewLeaguesPrefab;
    public GameObject primeEventItemPrefab;
    public GameObject dailyChallengeItemPrefab;
    public GameObject dailyChallengeTaskListPrefab;

    /// <summary>
    /// Overwritten by whichever setting-up, tutorial or searching row was created last, because all
    /// of them store their NewGameItem here.
    /// </summary>
    private NewGameItem _newGameItem;
    private NewGameItem _newPlayoffGameItem;
    /// <summary>
    /// Written by both the league and the tournament setting-up rows, so it holds the component of
    /// whichever of the two was created last.
    /// </summary>
    private NewGameItem _newTournamentGameItem;
    private MatchMeItem _matchMeItem;
    private QuickStartBonusGameItem _quickStartBonusGameItem;
    /// <summary>
    /// Hidden in Refresh while the tutorial has not been tried, and shown again in every other
    /// refresh.
    /// </summary>
    public GameObject startGameButton;
    private StartPlayoffItem _startPlayoffGameItem;
    private ProgressionItem _progressionItem;
    private ProgressionNewItem _progressionNewItem;
    private PacksAndFreeGoldItem _getMoreItem;
    private WhalePackItem _whalePackInstance;
    private FBFindAFriendItem _findAFriendItem;
    /// <summary>
    /// The last game handed to LoadGameForGameplay from a Play or Info press or from a started sim
    /// game.
    /// </summary>
    private GameMetaData currentMetaData;
    /// <summary>
    /// Game IDs placed as rows during the most recent Refresh, in list order. Refresh copies this
    /// list before rebuilding it, so it can detach the rows whose IDs were not placed again.
    /// </summary>
    private List<string> currentGameItemIDs = new List<string>();
    private Queue<GameInProgressItem> gameInProgressItemsPool = new Queue<GameInProgressItem>(); //pool of GameInProgressItem GameObjects
    /// <summary>
    /// History rows whose Rematch button RematchGamePressed switched to its in-progress state.
    /// While a row's game is in this list, the history pass forces that row's rematch button off.
    /// </summary>
    private List<GameInProgressItem> _rematchItems = new List<GameInProgressItem>();
    /// <summary>
    /// Opponent IDs whose rematch request returned in OnRematch. CleanupDirtyGameInProgressItems
    /// removes an entry, and the cached rematch rows for that opponent, once a new game row against
    /// them is added.
    /// </summary>
    private List<string> _rematchedOpponents = new List<string>();

    /// <summary>
    /// True hides the daily challenge task row beneath its header. Init sets it true. OnEnter can
    /// set it false, SetupMiscVariables sets it false, and the header's toggle writes it through
    /// DailyChallengeListToggle.
    /// </summary>
    private bool dailyChallengeCollapsed = false;
    private DailyChallengeHeaderItem _dailyChallengeItem;

    /// <summary>
    /// Anchor passed to SetupHelpItem in Init. The help object that call returns is shown or hidden
    /// at the end of every Refresh.
    /// </summary>
    public Transform StartNewGameButtonHelpLocation;

    private GameObject helpItem;

    public GameObject saleTopBracketPrefab;
    public GameObject saleBottomBracketPrefab;

    private BuyHardCurrencyItem _iapItemInstance;
    private DraftPickNewItem _draftPickItemInstance;
    private PlayerPackItem _playerPackItemInstance;
    private UpgradeItem _upgradeItemInstance;
    private PositionDraftItem _positionDraftItemInstance;
    private GameSinglePlayerTournamentItem _gameSinglePlayerTournamentItemInstance;
    private PrimeEventItem _primeEventItem;
    
    /// <summary>
    /// Hold the components of the most recently created top and bottom sale bracket rows.
    /// AddSaleTopBracket and AddSaleBottomBracket call Set through these references when the keyed
    /// bracket row already exists.
    /// </summary>
    private SaleTopItem _saleTopItemInstance;
    private SaleBottomItem _saleBottomItemInstance;

    /// <summary>
    /// The row whose nudge request is still pending. OnNudge restores that row and clears this
    /// reference, so only one pending nudge is tracked at a time.
    /// </summary>
    private GameInProgressItem _nudgeItem;

    /// <summary>
    /// Set by CollectDailyChallengeReward and read by OnDailyChallengeRewardCollected. Starting a
    /// second collection before the first callback arrives replaces both this value and the reward
    /// below.
    /// </summary>
    private UserDailyChallengeEventData challengeToCollect = null;
    private RewardData dailyChallengeRewardToCollect = null;

    // Called the first time this menu is shown
    public override void Init()
    {
        // Runs once, before the first OnEnter. The help object is created from its anchor here,
        // the task list starts collapsed, and the table is initialised before any Refresh adds
        // rows to it.
        helpItem = ShellManager.Instance.SetupHelpItem(StartNewGameButtonHelpLocation);
        dailyChallengeCollapsed = true;
        table.Init();
    }

    //Whenever we enter the main menu we'll want to schedule any active local notifications
    public override void OnEnter()
    {
        // The order matters: the base class enters first, notifications are rescheduled next, the
        // collapsed state is decided after that, and Refresh runs last so it reads the decided
        // state.
        base.OnEnter();

        //Turn off Premium Mask if it exists
        ShellManager.Instance.TurnOffMask();

        // Runs on every entry, so each visit cancels and rebuilds the three sets of scheduled
        // event notifications.
        ScheduleLocalNotifications();


        // Expands the task list when any of the three challenges is complete but its reward is not
        // collected yet. Nothing here sets the flag back to true. With a challenge count other
        // than three, the current state is kept as it is.
        if (AppManager.Instance.StorageManager.UserData.UserDailyChallengeData != null &&
            AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items != null && AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items.Count == 3)
        {
            for (int i = 0; i < AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items.Count; i++)
            {
                if (AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items[i].Complete
                    && !AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items[i].RewardCollected)
                {
                    dailyChallengeCollapsed = false;
                }
            }
        }

        // Refresh runs after the collapsed flag is settled, so an expanded list shows its task row
        // on this same entry.
        Refresh();
    }


    /// <summary>
    /// Replaces every scheduled prime event start and end notification with new ones for the events
    /// the configuration returns between now and now plus DaysAheadToScheduleStaticEvents days. For
    /// example, with 7 days configured and the current time at noon on a Monday, the window ends at
    /// noon the following Monday. The whole pass is skipped while DivisionRank is 0, and in that
    /// case notifications already scheduled are left in place.
    /// </summary>
    private void SchedulePrimeEventNotifications()
    {
        //don't schedule prime event local notes unless they are playing a game
        if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank > 0)
        {
            // The window uses the storage manager's clock, but the end-notice check below compares
            // against DateTime.UtcNow.
            DateTime currentTime = AppManager.Instance.StorageManager.CurrentDateTime();
            double daysAheadToSchedule = AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.DaysAheadToScheduleStaticEvents;

            // This lookup runs before the try block, so an exception thrown by it is not caught by
            // the handler below.
            List<PrimeEventConfig> primeEventsToScheduleFor = AppManager.Instance.StorageManager.Configuration.PrimeEventsList.GetEventConfigsBetween(currentTime, currentTime.AddDays(daysAheadToSchedule));

            // Both notification types are cancelled before any scheduling, so each entry to the
            // menu starts these two types from empty. A parse failure keeps those cancellations,
            // along with the notifications already scheduled for events earlier in the list.
            try
            {
                //cancel all outstanding scheduled prime event local notifications
                AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.CancelAllScheduledLocalNotificationsOfType(LocalNotificationCreationData.LocalNotificationType.PrimeEventStart);
                AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.CancelAllScheduledLocalNotificationsOfType(LocalNotificationCreationData.LocalNotificationType.PrimeEventEnd);

                //schedule new prime event starts and ends
                foreach (PrimeEventConfig primeEventConfigItem in primeEventsToScheduleFor)
                {
                    //begin notification
                    DateTime primeEventStartDate = DateTime.Parse(primeEventConfigItem.EventStartDateProxy, System.Globalization.CultureInfo.InvariantCulture);

                    // The start notification is scheduled without checking whether its time has
                    // already passed. The event config is passed along with it.
                    AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.ScheduleLocalNotification(
                        LocalNotificationCreationData.LocalNotificationType.PrimeEventStart,
                        primeEventStartDate,
                        primeEventConfigItem);

                    //ending notification
                    DateTime primeEventEndDate = DateTime.Parse(primeEventConfigItem.EventEndDateProxy, System.Globalization.CultureInfo.InvariantCulture);
                    // The end notice is set two hours before the event ends. For example, an event
                    // ending at 20:00 gets its notice at 18:00.
                    DateTime ending_notification_time = primeEventEndDate.Subtract(new TimeSpan(2, 0, 0));
                    // The notice is skipped unless that moment is later than DateTime.UtcNow, so
                    // an event that ends within two hours gets no end notice.
                    if (ending_notification_time.CompareTo(DateTime.UtcNow) > 0)
                    {
                        AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.ScheduleLocalNotification(
                            LocalNotificationCreationData.LocalNotificationType.PrimeEventEnd,
                            ending_notification_time,
                            primeEventConfigItem);
                    }
                }
            }
            catch (Exception)
            {
                // Dates are parsed with the invariant culture. A proxy string that cannot be
                // parsed throws and lands here, which ends the loop at the first bad event.
                Debug.LogWarning("Could not Parse Prime Event EventStartDateProxy/EventEndDateProxy");
                //something went wrong with parsing a date
            }
        }
    }

    /// <summary>
    /// Uses the same cancel-then-schedule pass as the prime event method, applied to item sales. It
    /// runs at any division rank and skips null entries in the returned list.
    /// </summary>
    private void ScheduleItemSaleNotifications()
    {
        DateTime currentTime = AppManager.Instance.StorageManager.CurrentDateTime();
        double daysAheadToSchedule = AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.DaysAheadToScheduleStaticEvents;

        // As with prime events, the sale lookup sits outside the try block.
        List<ItemSale> ItemSaleToScheduleFor = AppManager.Instance.StorageManager.Configuration.ItemSales.GetSalesBetween(currentTime, currentTime.AddDays(daysAheadToSchedule));

        try
        {
            //cancel all outstanding scheduled ItemSale local notifications
            AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.CancelAllScheduledLocalNotificationsOfType(LocalNotificationCreationData.LocalNotificationType.ItemSaleStart);
            AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.CancelAllScheduledLocalNotificationsOfType(LocalNotificationCreationData.LocalNotificationType.ItemSaleEnd);

            //schedule new ItemSale starts and ends
            foreach (ItemSale itemSaleConfigItem in ItemSaleToScheduleFor)
            {
                if (itemSaleConfigItem != null)
                {
                    // Sale start notices are scheduled even for sales that are already running.
                    DateTime dtSaleStartDate = DateTime.Parse(itemSaleConfigItem.SaleStartDateProxy, System.Globalization.CultureInfo.InvariantCulture);

                    AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.ScheduleLocalNotification(
                        LocalNotificationCreationData.LocalNotificationType.ItemSaleStart,
                        dtSaleStartDate,
                        itemSaleConfigItem);

                    //ending notification
                    DateTime dtEventEndDate = DateTime.Parse(itemSaleConfigItem.SaleEndDateProxy, System.Globalization.CultureInfo.InvariantCulture);
                    // The end notice comes two hours before the sale ends, and only if that moment
                    // is still later than UtcNow.
                    DateTime ending_notification_time = dtEventEndDate.Subtract(new TimeSpan(2, 0, 0));
                    if (ending_notification_time.CompareTo(DateTime.UtcNow) > 0)
                    {
                        AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.ScheduleLocalNotification(
                            LocalNotificationCreationData.LocalNotificationType.ItemSaleEnd,
                            ending_notification_time,
                            itemSaleConfigItem);
                    }
                }
            }
        }
        catch (Exception)
        {
            Debug.LogWarning("Could not Parse ItemSale SaleStartDateProxy/SaleEndDateProxy");
            //something went wrong with parsing a date
        }
    }

    /// <summary>
    /// Uses the cancel-then-schedule pass for tiered spender events. Like the prime event method,
    /// it runs only while DivisionRank is above 0.
    /// </summary>
    private void ScheduleTieredSpenderNotifications()
    {
        //don't schedule tiered spender local notes unless they are playing a game
        if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank > 0)
        {
            DateTime currentTime = AppManager.Instance.StorageManager.CurrentDateTime();
            double daysAheadToSchedule = AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.DaysAheadToScheduleStaticEvents;

            // The events in the window are fetched before the try block, so only cancelling,
            // parsing and scheduling are covered by the handler.
            List<TieredSpenderEvent> tsEventsToScheduleFor = AppManager.Instance.StorageManager.Configuration.TieredSpenderEvents.GetEventConfigsBetween(currentTime, currentTime.AddDays(daysAheadToSchedule));

            try
            {
                //cancel all outstanding scheduled tiered spender local notifications
                AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.CancelAllScheduledLocalNotificationsOfType(LocalNotificationCreationData.LocalNotificationType.TieredSpenderStart);
                AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.CancelAllScheduledLocalNotificationsOfType(LocalNotificationCreationData.LocalNotificationType.TieredSpenderEnd);

                //schedule new tiered spender starts and ends
                foreach (TieredSpenderEvent tsEventConfigItem in tsEventsToScheduleFor)
                {
                    if (tsEventConfigItem.PersonalEvent == false && tsEventConfigItem.AndroidPersonalEvent == false) // only send out local notifications for non-personal timed events
                    {
                        //begin notification
                        DateTime tsEventStartDate = DateTime.Parse(tsEventConfigItem.EventStartDateProxy, System.Globalization.CultureInfo.InvariantCulture);

                        AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.ScheduleLocalNotification(
                            LocalNotificationCreationData.LocalNotificationType.TieredSpenderStart,
                            tsEventStartDate,
                            tsEventConfigItem);

                        //ending notification
                        DateTime tsEventEndDate = DateTime.Parse(tsEventConfigItem.EventEndDateProxy, System.Globalization.CultureInfo.InvariantCulture);
                        DateTime ending_notification_time = tsEventEndDate.Subtract(new TimeSpan(2, 0, 0));
                        if (ending_notification_time.CompareTo(DateTime.UtcNow) > 0)
                        {
                            AppManager.Instance.StorageManager.Configuration.LocalNotificationConfig.LocalNotificationScheduler.ScheduleLocalNotification(
                                LocalNotificationCreationData.LocalNotificationType.TieredSpenderEnd,
                                ending_notification_time,
                                tsEventConfigItem);
                        }
                    }
                }
            }
            catch (Exception)
            {
                Debug.LogWarning("Could not TieredSpender EventStartDateProxy/EventEndDateProxy");
                //something went wrong with parsing a date
            }
        }
    }

    /// <summary>
    /// The three passes can run in any order, because each one cancels and schedules only its own
    /// two notification types.
    /// </summary>
    private void ScheduleLocalNotifications()
    {
        SchedulePrimeEventNotifications();
        ScheduleItemSaleNotifications();
        ScheduleTieredSpenderNotifications();
    }

    /// <summary>
    /// Only the table row is removed. _gameSinglePlayerTournamentItemInstance keeps its reference
    /// until AddBracketTournamentButton creates a new row and overwrites it.
    /// </summary>
    private void RemoveBracketTournamentButton()
    {
        table.RemoveItem(BRACKET_TOURNAMENT_ITEM_ID);
    }

    /// <summary>
    /// Uses the placement pattern shared by most Add methods here. If a row with the key exists, it
    /// is detached and reinserted only when its index differs from listPosition. If not, a new
    /// instance is made from the prefab, inserted at listPosition and has its events forwarded to
    /// the table. The press handler is reattached on every call. Refresh can call this twice in one
    /// pass, but the second call runs only when no event row was placed earlier.
    /// </summary>
    private void AddBracketTournamentButton(int listPosition)
    {
        int iCurPosition = 0;

        // Find fills iCurPosition with the row's current index and returns false when no row has
        // this key.
        if (table.Find(BRACKET_TOURNAMENT_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                // The detached GameObject is handed back, so the same instance, with its current
                // state, goes back in at the new index instead of a fresh copy.
                GameObject itemToMove = table.RemoveItemKeepInstance(BRACKET_TOURNAMENT_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, BRACKET_TOURNAMENT_ITEM_ID);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(gameSinglePlayerTournamentItemPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, BRACKET_TOURNAMENT_ITEM_ID);

                _gameSinglePlayerTournamentItemInstance = item.GetComponent<GameSinglePlayerTournamentItem>();

                // Event forwarding is set only for new instances. A moved row keeps the forwarding
                // target it was given when it was created.
                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }

        if (_gameSinglePlayerTournamentItemInstance != null)
        {
            _gameSinglePlayerTournamentItemInstance.Set(GameSinglePlayerTournamentItemPressed);
        }
    }

    /// <summary>
    /// A single placeholder row, shown when no league needs its own button. GameLeagueItem.Set
    /// receives a null league ID, true and no callbacks, and it runs only when the row is first
    /// created.
    /// </summary>
    private void AddViewLeaguesButton(int listPosition)
    {
        int iCurPosition = 0;

        if (table.Find(VIEW_LEAGUES_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(VIEW_LEAGUES_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, VIEW_LEAGUES_ITEM_ID);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(viewLeaguesPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, VIEW_LEAGUES_ITEM_ID);

                GameLeagueItem gameLeagueItem = item.GetComponent<GameLeagueItem>();

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);

                if (gameLeagueItem != null)
                {
                    // The placeholder gets no callbacks, so its press behaviour depends entirely
                    // on GameLeagueItem.
                    gameLeagueItem.Set(null, true, null, null);
                }
            }
        }
    }

    /// <summary>
    /// One row for each started, unfinished league whose home games are not all played. Rows are
    /// keyed by LeagueId, so rows for different leagues can exist side by side. The league ID and
    /// both callbacks are bound when the row is created or moved, but not when it is already at
    /// listPosition.
    /// </summary>
    private void AddLeagueButtonForGame(LeagueData leagueData, int listPosition)
    {
        int iCurPosition = 0;
        string itemId = leagueData.LeagueId;

        GameLeagueItem gameLeagueItem;

        if (table.Find(itemId, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(itemId);
                table.InsertItem(itemToMove, listPosition, itemId);

                // A moved row is rebound with the same ID and callbacks it received when it was
                // created.
                gameLeagueItem = itemToMove.GetComponent<GameLeagueItem>();

                if (gameLeagueItem != null)
                {
                    gameLeagueItem.Set(leagueData.LeagueId, false, OnNewLeagueGameReadyToGo, OnContinueExistingLeagueGame);
                }
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(viewLeaguesPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, itemId);

                gameLeagueItem = item.GetComponent<GameLeagueItem>();

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);

                if (gameLeagueItem != null)
                {
                    gameLeagueItem.Set(leagueData.LeagueId, false, OnNewLeagueGameReadyToGo, OnContinueExistingLeagueGame);
                }
            }
        }
    }

    private void RemoveViewLeaguesButton()
    {
        table.RemoveItem(VIEW_LEAGUES_ITEM_ID);
    }

    private void RemoveLoginStreakTimerItem()
    {
        table.RemoveItem(LOGIN_STREAK_TIMER_ID);
    }

    /// <summary>
    /// Set runs only when the row is first created. A row that is moved, or left where it is, keeps
    /// its earlier state.
    /// </summary>
    private void AddLoginStreakTimerItem(int listPosition)
    {
        int iCurPosition = 0;

        if (table.Find(LOGIN_STREAK_TIMER_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(LOGIN_STREAK_TIMER_ID);
                table.InsertItem(itemToMove, listPosition, LOGIN_STREAK_TIMER_ID);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(loginStreakTimerItemPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, LOGIN_STREAK_TIMER_ID);

                LoginStreakInfoItem timerItem = item.GetComponent<LoginStreakInfoItem>();
                ShellMenu.SetForwardEventsTarget(item, table.gameObject);

                if (timerItem != null)
                {
                    timerItem.Set();
                }
            }
        }
    }

    /// <summary>
    /// Handles a press on the bracket tournament row by branching on the status from
    /// BracketTournamentStatus. Depending on the status it collects rewards, loads or requests the
    /// current round's game, or shows the tournament info dialog.
    /// </summary>
    private void GameSinglePlayerTournamentItemPressed()
    {
        // The sound plays before the status is checked, so every press gives feedback, including a
        // press that does nothing after it.
        AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero);

        EBracketTournamentStatus status = BracketTournamentStatus.GetBracketTournamentStatus();

        switch (status)
        {
            case EBracketTournamentStatus.NotInTournament:
            default:
                {
                    // this is not possible right now, because we are forcing players directly into tournament before getting here
                    ShellManager.Instance.ShowSinglePlayerTournamentInfoDialog();
                }
                break;

            case EBracketTournamentStatus.ReadyToCollectReward:
                {
                    // Collection is asynchronous. The rewards dialog and the menu refresh happen
                    // in BracketTournamentRewardCollectedCallback.
                    AppManager.Instance.StorageManager.UserData.BracketTournamentData.CollectRewards(BracketTournamentRewardCollectedCallback);
                }
                break;

            case EBracketTournamentStatus.NeedGameCreated:
            case EBracketTournamentStatus.GameInProgress:
                {
                    // The round is looked up by the stored RoundIndex. When the lookup returns
                    // null, the press has no effect beyond the sound.
                    BracketTournamentRoundData roundData = AppManager.Instance.StorageManager.UserData.BracketTournamentData.GetRoundDataFromIndex(AppManager.Instance.StorageManager.UserData.BracketTournamentData.RoundIndex);
                    if (roundData != null)
                    {
                        // Any GameID other than "-1" is looked up in the user's game list, and
                        // "-1" takes the request path in the else branch.
                        if (roundData.GameID != "-1")
                        {
                            // game already created, yay, get the game from the user and load it
                            GameMetaData tournamentGameMetaData = AppManager.Instance.StorageManager.UserData.GameList.Get(roundData.GameID);

                            if (tournamentGameMetaData != null)
                            {
                                ShellManager.Instance.LoadGameForGameplay(tournamentGameMetaData);
                            }
                            else
                            {
                                // game isn't on list for some reason, request a new one
                                NetworkPopupsManager.Instance.ShowNetworkProgress();
                                // request new game and load it
                                ShellManager.Instance.StartBracketTournamentGame(roundData, ShellManager.Instance.OnStartTournamentGame);
                            }
                        }
                        else
                        {
                            // ask the server to create a game for us
                            NetworkPopupsManager.Instance.ShowNetworkProgress();
                            ShellManager.Instance.StartBracketTournamentGame(roundData, ShellManager.Instance.OnStartTournamentGame);
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// A failed collection is dropped without a message; no dialog, refresh or retry follows. On
    /// success the dialog opens before the two refresh calls.
    /// </summary>
    private void BracketTournamentRewardCollectedCallback(bool bSuccess, RewardData[] rewards)
    {
        if (bSuccess)
        {
            ShellManager.Instance.ShowDialogGeneralRewardsAcquired(rewards);

            // let everyone know we have some rewards now , this refreshes main menu and compete screens
            ShellManager.Instance.RefreshMenusAfterRewardAwarded();

            // also refresh compete tournament no matter what because something is at the end of it's life
            ShellManager.Instance.RefreshCompeteTournamentsMenu();
        }
    }



    /// <summary>
    /// Header rows use their localized title as the table key. RemoveHeader must therefore be given
    /// the same localized string, and two headers with the same text would share one row.
    /// </summary>
    private void AddHeader(string title, int listPosition)
    {
        int iCurPosition = 0;

        if (table.Find(title, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(title);
                table.InsertItem(itemToMove, listPosition, title);
            }
        }
        else
        {
            // The title is passed to the header component only when the row is created. A moved
            // header keeps the text it was first given.
            GameObject item = (GameObject)(GameObject.Instantiate(TurnHeader));

            if (item != null)
            {
                table.InsertItem(item, listPosition, title);

                TurnHeader header = item.GetComponent<TurnHeader>();
                header.Set(title);

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }
    }

    private void RemoveHeader(string title)
    {
        table.RemoveItem(title);
    }

    /// <summary>
    /// Shows a Setting Up Game label in the shared waiting prefab. The label is set only when the
    /// row is created, and the row gets no button wiring here.
    /// </summary>
    private void AddSettingUpGame(int listPosition)
    {
        int iCurPosition = 0;

        if (table.Find(SETTINGUP_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(SETTINGUP_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, SETTINGUP_ITEM_ID);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(waitingForTheOpponentPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, SETTINGUP_ITEM_ID);

                _newGameItem = item.GetComponent<NewGameItem>();
                // The label goes through Strings.GetString, so the text shown follows the current
                // localization.
                _newGameItem.Set(Strings.GetString("Setting Up Game..."));

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }
    }

    private void RemoveSettingUpGame()
    {
        table.RemoveItem(SETTINGUP_ITEM_ID);
    }

    /// <summary>
    /// Works like AddSettingUpGame, with its own key and a playoff label, and stores its component
    /// in _newPlayoffGameItem.
    /// </summary>
    private void AddSettingUpPlayoffGame(int listPosition)
    {
        int iCurPosition = 0;

        if (table.Find(SETTINGUP_PLAYOFF_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(SETTINGUP_PLAYOFF_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, SETTINGUP_PLAYOFF_ITEM_ID);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(waitingForTheOpponentPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, SETTINGUP_PLAYOFF_ITEM_ID);

                _newPlayoffGameItem = item.GetComponent<NewGameItem>();
                _newPlayoffGameItem.Set(Strings.GetString("Setting Up Playoff Game..."));

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }
    }

    private void RemoveSettingUpPlayoffGame()
    {
        table.RemoveItem(SETTINGUP_PLAYOFF_ITEM_ID);
    }

    /// <summary>
    /// The league and tournament setting-up rows have separate keys but both write the same
    /// _newTournamentGameItem field.
    /// </summary>
    private void AddSettingUpLeagueGame(int listPosition)
    {
        int iCurPosition = 0;

        if (table.Find(SETTINGUP_LEAGUE_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(SETTINGUP_LEAGUE_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, SETTINGUP_LEAGUE_ITEM_ID);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(waitingForTheOpponentPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, SETTINGUP_LEAGUE_ITEM_ID);

                _newTournamentGameItem = item.GetComponent<NewGameItem>();
                _newTournamentGameItem.Set(Strings.GetString("Setting Up League Game..."));

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }
    }

    private void RemoveSettingUpLeagueGame()
    {
        table.RemoveItem(SETTINGUP_LEAGUE_ITEM_ID);
    }

    private void AddSettingUpTournamentGame(int listPosition)
    {
        int iCurPosition = 0;

        if (table.Find(SETTINGUP_TOURNAMENT_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(SETTINGUP_TOURNAMENT_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, SETTINGUP_TOURNAMENT_ITEM_ID);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(waitingForTheOpponentPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, SETTINGUP_TOURNAMENT_ITEM_ID);

                _newTournamentGameItem = item.GetComponent<NewGameItem>();
                _newTournamentGameItem.Set(Strings.GetString("Setting Up Tournament Game..."));

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }
    }

    private void RemoveSettingUpTournamentGame()
    {
        table.RemoveItem(SETTINGUP_TOURNAMENT_ITEM_ID);
    }

    /// <summary>
    /// Unlike most Add methods, this one pushes the latest primeEventData into the row on every
    /// call, so the display tracks state changes between refreshes. It does this through the cached
    /// _primeEventItem, which is the component of the row this method last created.
    /// </summary>
    private void AddPrimeEventItem(UserPrimeEventData primeEventData, int listPosition)
    {
        int iCurPosition = 0;

        if (table.Find(PRIME_EVENT_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(PRIME_EVENT_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, PRIME_EVENT_ITEM_ID);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(primeEventItemPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, PRIME_EVENT_ITEM_ID);

                _primeEventItem = item.GetComponent<PrimeEventItem>();

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }            
        }

        if (_primeEventItem != null)
        {
            // Runs for new, moved and unmoved rows alike.
            _primeEventItem.Set(primeEventData);
        }
    }

    private void RemovePrimeEventItem()
    {
        table.RemoveItem(PRIME_EVENT_ITEM_ID);
    }

    /// <summary>
    /// Header row for the daily challenges. When created, it receives the collapsed flag and the
    /// toggle callback. When moved, only its arrows are updated to match the flag. A row already in
    /// place is left alone.
    /// </summary>
    private void AddDailyChallengeItem(int listPosition)
    {
        int iCurPosition = 0;

        if (table.Find(DAILY_CHALLENGE_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(DAILY_CHALLENGE_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, DAILY_CHALLENGE_ITEM_ID);
                // A moved header may sit under a different neighbour than before, so its arrows
                // are brought in line with the current flag.
                if (_dailyChallengeItem != null)
                {
                    _dailyChallengeItem.UpdateArrows(dailyChallengeCollapsed);
                }
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(dailyChallengeItemPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, DAILY_CHALLENGE_ITEM_ID);

                _dailyChallengeItem = item.GetComponent<DailyChallengeHeaderItem>();

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);

                if (_dailyChallengeItem != null)
                {
                    _dailyChallengeItem.Set(dailyChallengeCollapsed, DailyChallengeListToggle);
                }
            }
        }
    }

    private void RemoveDailyChallengeItem()
    {
        table.RemoveItem(DAILY_CHALLENGE_ITEM_ID);
    }

    /// <summary>
    /// Called by the header row with the new collapsed state. The Refresh that follows adds or
    /// removes the task row beneath the header.
    /// </summary>
    private void DailyChallengeListToggle(bool state)
    {
        dailyChallengeCollapsed = state;
        Refresh();
    }

    /// <summary>
    /// _dailyChallengeTasksList is a local that is assigned only when a new instance is created, so
    /// Set is reached only for new rows. Refresh removes the task row just before calling this,
    /// which makes every call build a new row with the current challenge data.
    /// </summary>
    private void AddDailyChallengeTaskItem(DailyChallengeData[] dailyChallengeData, int listPosition)
    {
        DailyChallengeTaskItem _dailyChallengeTasksList = null;
        int iCurPosition = 0;

        if (table.Find(DAILY_CHALLENGE_TASK_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(DAILY_CHALLENGE_TASK_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, DAILY_CHALLENGE_TASK_ITEM_ID);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(dailyChallengeTaskListPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, DAILY_CHALLENGE_TASK_ITEM_ID);

                _dailyChallengeTasksList = item.GetComponent<DailyChallengeTaskItem>();
                
                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }

        if (_dailyChallengeTasksList != null)
        {
            _dailyChallengeTasksList.Set(dailyChallengeData, CollectDailyChallengeReward);
        }
    }

    /// <summary>
    /// Called by the task row with the challenge the user wants to claim. The user's matching
    /// challenge is found by ID, and nothing happens when it is missing or its reward is already
    /// collected. Only the first reward entry of the first reward group is awarded.
    /// </summary>
    void CollectDailyChallengeReward(DailyChallengeData data)
    {
        if (data != null)
        {
            // Kept in a field because the award callback needs it to mark the challenge as
            // collected.
            challengeToCollect = AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.GetChallengeByID(data.ID);

            if (challengeToCollect != null && !challengeToCollect.RewardCollected)
            {
                // Also kept in a field, so the callback can show the same reward in its dialog.
                this.dailyChallengeRewardToCollect = data.Rewards[0].RewardData[0];
                AppManager.Instance.StorageManager.AwardReward(dailyChallengeRewardToCollect, OnDailyChallengeRewardCollected);

                // Reported when the award request is made, before its outcome is known.
                GameAnalytics.ReportDailyChallengeRewardCollected(dailyChallengeRewardToCollect, data.ID);
            }
        }
    }

    /// <summary>
    /// On failure nothing changes, so the challenge stays collectable. On success the steps run in
    /// order: mark collected, show the reward dialog, refresh the menus, then save the user daily
    /// challenge data with no callback.
    /// </summary>
    private void OnDailyChallengeRewardCollected(bool success)
    {
        if (success)
        {
            // Marked before the refresh below rebuilds the rows.
            challengeToCollect.RewardCollected = true;

            ShellManager.Instance.ShowRewardDialog(dailyChallengeRewardToCollect);

            ShellManager.Instance.RefreshMenusAfterRewardAwarded();

            // Saving comes last, after the in-memory flag is set, so the saved data includes it.
            AppManager.Instance.StorageManager.SaveUserAttribute<UserDailyChallengeData>(AppManager.Instance.StorageManager.UserData.UserDailyChallengeData, null);
        }
    }

    private void RemoveDailyChallengeTaskItem()
    {
        table.RemoveItem(DAILY_CHALLENGE_TASK_ITEM_ID);
    }

    /// <summary>
    /// Offered only while HasTriedTutorial is false, right after Refresh has cleared the table. A
    /// new row is appended with AddItem instead of being inserted at listPosition, so it lands
    /// after the rows added earlier in that pass. Its button calls TutorialGameAction on this
    /// object by name.
    /// </summary>
    private void AddTutorialGameItem(int listPosition)
    {
        int iCurPosition = 0;

        if (table.Find(TUTORIAL_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(TUTORIAL_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, TUTORIAL_ITEM_ID);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(newGamePrefab));

            if (item != null)
            {
                // Because the table was just cleared, appending puts the row directly under the
                // rows added earlier in the same pass.
                table.AddItem(item, TUTORIAL_ITEM_ID);

                UIButtonMessageWithParam button = item.GetComponent<UIButtonMessageWithParam>();

                if (button != null)
                {
                    button.target = gameObject;
                    // The button looks up the handler by this exact name, so TutorialGameAction
                    // must keep it.
                    button.functionName = "TutorialGameAction";
                }

                _newGameItem = item.GetComponent<NewGameItem>();

                if (_newGameItem != null)
                {
                    _newGameItem.Set(Strings.GetString("Learn To Play"));
                }

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }
    }

    private void RemoveTutorialGameItem()
    {
        table.RemoveItem(TUTORIAL_ITEM_ID);
    }

    /// <summary>
    /// The Match Me row. Its press handler, MatchMeButtonPressed, is wired only when the row is
    /// created.
    /// </summary>
    private void AddBigStartGameItem(int listPosition)
    {
        int iCurPosition = 0;

        if (table.Find(MATCHME_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(MATCHME_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, MATCHME_ITEM_ID);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(matchMePrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, MATCHME_ITEM_ID);

                _matchMeItem = item.GetComponent<MatchMeItem>();

                if (_matchMeItem != null)
                {
                    // Only a new instance has its callback set. A moved row keeps the callback it
                    // already has.
                    _matchMeItem.Set(MatchMeButtonPressed);
                }

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }
    }

    // When there is another game available and you aren't waiting on anything to finish before getting there
    private void RemoveBigStartGameItem()
    {
        table.RemoveItem(MATCHME_ITEM_ID);
    }

    // New - start a bonus quick play game
    private void AddBigStartBonusGameItem(int listPosition)
    {
        // Bonus game row, wired to QuickStartBonusGameButtonPressed only when it is created.
        int iCurPosition = 0;

        if (table.Find(START_BONUS_GAME_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(START_BONUS_GAME_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, START_BONUS_GAME_ITEM_ID);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(startBonusGamePrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, START_BONUS_GAME_ITEM_ID);

                _quickStartBonusGameItem = item.GetComponent<QuickStartBonusGameItem>();

                if (_quickStartBonusGameItem != null)
                {
                    _quickStartBonusGameItem.Set(QuickStartBonusGameButtonPressed);
                }

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }
    }

    private void RemoveBigStartBonusGameItem()
    {
        table.RemoveItem(START_BONUS_GAME_ITEM_ID);
    }

    // Start a draft simulation game against strong opponent
    private void AddStartPlayoffGameItem(int listPosition)
    {
        // Playoff start row, wired to StartPlayoffGameButtonPressed only when it is created.
        int iCurPosition = 0;

        if (table.Find(PLAYOFF_GAME_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(PLAYOFF_GAME_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, PLAYOFF_GAME_ITEM_ID);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(startPlayoffPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, PLAYOFF_GAME_ITEM_ID);

                _startPlayoffGameItem = item.GetComponent<StartPlayoffItem>();

                if (_startPlayoffGameItem != null)
                {
                    _startPlayoffGameItem.Set(StartPlayoffGameButtonPressed);
                }

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }
    }

    private void RemoveStartPlayoffGameItem()
    {
        table.RemoveItem(PLAYOFF_GAME_ITEM_ID);
    }


    /// <summary>
    /// Binds the pack and WhalePackButtonPressed when the row is created. A row that already exists
    /// is only repositioned.
    /// </summary>
    private void AddSpecialtyPackItem(int listPosition, SpecialtyPack specialtyDivisionPack)
    {
        int iCurPosition = 0;

        if (table.Find(WHALE_PACK_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(WHALE_PACK_ID);
                table.InsertItem(itemToMove, listPosition, WHALE_PACK_ID);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(whalePackPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, WHALE_PACK_ID);

                _whalePackInstance = item.GetComponent<WhalePackItem>();
                // The component lookup result is used without a null check, so whalePackPrefab
                // must carry a WhalePackItem.
                _whalePackInstance.Set(specialtyDivisionPack, WhalePackButtonPressed);
            }
        }
    }

    private void RemoveSpecialtyPackItem()
    {
        table.RemoveItem(WHALE_PACK_ID);
    }

    /// <summary>
    /// Unlike the specialty row, the pack is rebound on every call, whether the row was created,
    /// moved or left in place. The displayed pack therefore follows the latest choice made in
    /// AddUpsellItems.
    /// </summary>
    private void AddCurrencyItem(int listPosition, CurrencyPack pack)
    {
        int iCurPosition = 0;

        if (table.Find(CURRENCY_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(CURRENCY_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, CURRENCY_ITEM_ID);
            }

            if (_iapItemInstance != null)
            {
                // Runs even when the row did not move, which keeps the pack current across
                // refreshes.
                _iapItemInstance.Set(pack, BuyHardCurrencyCallback);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(hcPackPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, CURRENCY_ITEM_ID);

                _iapItemInstance = item.GetComponent<BuyHardCurrencyItem>();
                _iapItemInstance.Set(pack, BuyHardCurrencyCallback);

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }
    }

    /// <summary>
    /// Press handler for the currency row. The click is reported first. The in-progress popup is
    /// skipped when IsBuildAmazon is true or no popup manager exists. The transaction then starts
    /// with the pack's AppleIAPProductID in every case.
    /// </summary>
    private void BuyHardCurrencyCallback(CurrencyPack pack)
    {
        GameAnalytics.ReportIAPPurchaseClicked(pack);
        AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero);

        if (!AJavaTools.Properties.IsBuildAmazon() && NetworkPopupsManager.Instance != null)
        {
            NetworkPopupsManager.Instance.ShowIAPInProgressPopup(Strings.GetString("Purchase In Progress"));
        }

        ADebug.Log("MRV - staring IAPStartTransaction");
        // The purchase result is handled by AppManager and not here, so nothing in this class
        // hides the popup shown above.
        AppManager.Instance.IAPStartTransaction(pack.AppleIAPProductID);
    }

    private void RemoveCurrencyItem()
    {
        table.RemoveItem(CURRENCY_ITEM_ID);
    }

    //Handle the extra spacing at the beginning of a group of sale items
    private int AddDraftPickItem(int listPosition, DraftPick draftPick)
    {
        // Places the draft pick row and returns how many list slots it used. The row is wrapped in
        // top and bottom sale brackets when the active sale covers draft picks, this pick is on
        // sale and the user owns none of it. For example, a qualifying sale takes 3 slots (top
        // bracket, row, bottom bracket); without one only the row is placed and any old brackets
        // are removed.
        ItemSale activeZale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
        // Counts the pick row itself. Each bracket that is placed adds one more.
        int iZaleItemSpots = 1;

        //we know we can display the item, but we don't know if it is for sale
        if (draftPick.EligibleToDisplay == true)
        {
            //show an order for draftpick on sale and they don't already own one
            if (activeZale != null && activeZale.DraftPick && draftPick.IsCurrentlyOnSale() && AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(draftPick) == 0)
            {
                // The localized format receives MaxPercentOff as {0}.
                AddSaleTopBracket(String.Format(Strings.GetString("DRAFT PICK SALE! UP TO {0}% OFF!"), activeZale.MaxPercentOff), SALE_DRAFTPICK_TOP_BRACKET_ID, listPosition);
                iZaleItemSpots += 1;
                // Pushes the pick row one slot below the top bracket.
                listPosition += 1;
            }
            else
            {
                // Removes a top bracket left over from an earlier refresh once the sale condition
                // no longer holds.
                table.RemoveItem(SALE_DRAFTPICK_TOP_BRACKET_ID);
            }

            //normal - no sale on pick or they already own one
            int iCurPosition = 0;

            if (table.Find(DRAFTPICK_ITEM_ID, ref iCurPosition))
            {
                if (iCurPosition != listPosition)
                {
                    GameObject itemToMove = table.RemoveItemKeepInstance(DRAFTPICK_ITEM_ID);
                    table.InsertItem(itemToMove, listPosition, DRAFTPICK_ITEM_ID);
                }

                if (_draftPickItemInstance != null)
                {
                    // The pick is rebound even when the row is already in place, so a change of
                    // chosen pick shows up in the same row.
                    _draftPickItemInstance.Set(draftPick);
                }
            }
            else
            {
                GameObject item = (GameObject)(GameObject.Instantiate(draftPickPrefab));

                if (item != null)
                {
                    table.InsertItem(item, listPosition, DRAFTPICK_ITEM_ID);

                    _draftPickItemInstance = item.GetComponent<DraftPickNewItem>();
                    _draftPickItemInstance.Set(draftPick);

                    ShellMenu.SetForwardEventsTarget(item, table.gameObject);
                }
            }

            // Rechecked with the same condition as the top bracket, so the two brackets are placed
            // or removed together.
            if (activeZale != null && activeZale.DraftPick && draftPick.IsCurrentlyOnSale() && AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(draftPick) == 0)
            {
                // The bottom bracket goes directly under the pick row.
                listPosition += 1;
                AddSaleBottomBracket(activeZale.SaleEndDate, SALE_DRAFTPICK_BOTTOM_BRACKET_ID, listPosition);
                iZaleItemSpots += 1;
            }
            else
            {
                table.RemoveItem(SALE_DRAFTPICK_BOTTOM_BRACKET_ID);
            }
        }

        return iZaleItemSpots;
    }

    /// <summary>
    /// Removes the row together with both of its brackets, so no bracket is left without its item.
    /// </summary>
    private void RemoveDraftPickItem()
    {
        table.RemoveItem(DRAFTPICK_ITEM_ID);
        table.RemoveItem(SALE_DRAFTPICK_TOP_BRACKET_ID);
        table.RemoveItem(SALE_DRAFTPICK_BOTTOM_BRACKET_ID);
    }

    //Handle the extra spacing at the beginning of a group of sale items
    private int AddUpgradeItem(int listPosition, EUpgradeCategory category)
    {
        // Works like AddDraftPickItem, but the brackets depend only on the active sale's Upgrade
        // flag, not on the chosen category. The category is rebound on every call. It returns 1
        // without an upgrade sale and 3 with one.
        ItemSale activeZale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
        int iZaleItemSpots = 1;

        //Handle the Sale Bracket Item
        if (activeZale != null && activeZale.Upgrade)
        {
            // Uses the upgrade wording, with MaxPercentOff filled into {0}.
            AddSaleTopBracket(String.Format(Strings.GetString("UPGRADE SALE! UP TO {0}% OFF!"), activeZale.MaxPercentOff), SALE_UPGRADE_TOP_BRACKET_ID, listPosition);
            listPosition += 1;
            iZaleItemSpots += 1;
        }
        else
        {
            table.RemoveItem(SALE_UPGRADE_TOP_BRACKET_ID);
        }

        //Handle the Upgrade Item
        int iCurPosition = 0;
        if (table.Find(UPGRADE_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(UPGRADE_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, UPGRADE_ITEM_ID);
            }

            if (_upgradeItemInstance != null)
            {
                _upgradeItemInstance.Set(category);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(upgradePrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, UPGRADE_ITEM_ID);

                _upgradeItemInstance = item.GetComponent<UpgradeItem>();
                _upgradeItemInstance.Set(category);

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }
        
        // The same sale test as the top bracket, so both brackets are added or removed as a pair.
        if (activeZale != null && activeZale.Upgrade)
        {
            listPosition += 1;
            AddSaleBottomBracket(activeZale.SaleEndDate, SALE_UPGRADE_BOTTOM_BRACKET_ID, listPosition);
            iZaleItemSpots += 1;
        }
        else
        {
            table.RemoveItem(SALE_UPGRADE_BOTTOM_BRACKET_ID);
        }

        return iZaleItemSpots;
    }

    private void RemoveUpgradeItem()
    {
        table.RemoveItem(UPGRADE_ITEM_ID);
        table.RemoveItem(SALE_UPGRADE_TOP_BRACKET_ID);
        table.RemoveItem(SALE_UPGRADE_BOTTOM_BRACKET_ID);
    }

    /// <summary>
    /// Shared by all three sale groups, which differ only in itemID and text. A new row receives
    /// the text directly. An existing row is updated through _saleTopItemInstance.
    /// </summary>
    private void AddSaleTopBracket(string strText, string itemID, int listPosition)
    {
        int iCurPosition = 0;

        if (table.Find(itemID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(itemID);
                table.InsertItem(itemToMove, listPosition, itemID);
            }

            if (_saleTopItemInstance != null)
            {
                // Refreshes the text on every call, so a change in MaxPercentOff shows up without
                // recreating the row.
                _saleTopItemInstance.Set(strText);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(saleTopBracketPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, itemID);

                _saleTopItemInstance = item.GetComponent<SaleTopItem>();
                _saleTopItemInstance.Set(strText);

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }
    }

    /// <summary>
    /// Passes the sale's SaleEndDate to the bracket component, for both new and existing rows.
    /// </summary>
    private void AddSaleBottomBracket(DateTime saleEndDate, string itemID, int listPosition)
    {
        int iCurPosition = 0;

        if (table.Find(itemID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(itemID);
                table.InsertItem(itemToMove, listPosition, itemID);
            }

            if (_saleBottomItemInstance != null)
            {
                _saleBottomItemInstance.Set(saleEndDate);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(saleBottomBracketPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, itemID);

                _saleBottomItemInstance = item.GetComponent<SaleBottomItem>();
                _saleBottomItemInstance.Set(saleEndDate);

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }
    }

    //Handle the extra spacing at the beginning of a group of sale items
    private int AddPositionalPickItem(int listPosition, DraftPick draftPick)
    {
        // Uses the same layout and return count as AddDraftPickItem, with the positional keys and
        // _positionDraftItemInstance. The sale test still uses the sale's DraftPick flag.
        ItemSale activeZale = AppManager.Instance.StorageManager.Configuration.ItemSales.GetActiveForRightNow();
        int iZaleItemSpots = 1;

        //we know we can display the item, but we don't know if it is for sale
        if (draftPick.EligibleToDisplay == true)
        {
            //show an order for draftpick on sale, and they haven't already bought one
            if (activeZale != null && activeZale.DraftPick && draftPick.IsCurrentlyOnSale() && AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(draftPick) == 0)
            {
                AddSaleTopBracket(String.Format(Strings.GetString("DRAFT PICK SALE! UP TO {0}% OFF!"), activeZale.MaxPercentOff), SALE_POSITIONAL_DRAFTPICK_TOP_BRACKET_ID, listPosition);
                iZaleItemSpots += 1;
                listPosition += 1;
            }
            else
            {
                table.RemoveItem(SALE_POSITIONAL_DRAFTPICK_TOP_BRACKET_ID);
            }

            int iCurPosition = 0;

            if (table.Find(POSITIONAL_DRAFT_ITEM_ID, ref iCurPosition))
            {
                if (iCurPosition != listPosition)
                {
                    GameObject itemToMove = table.RemoveItemKeepInstance(POSITIONAL_DRAFT_ITEM_ID);
                    table.InsertItem(itemToMove, listPosition, POSITIONAL_DRAFT_ITEM_ID);
                }

                if (_positionDraftItemInstance != null)
                {
                    _positionDraftItemInstance.Set(draftPick);
                }
            }
            else
            {
                GameObject item = (GameObject)(GameObject.Instantiate(positionalDraftPrefab));

                if (item != null)
                {
                    table.InsertItem(item, listPosition, POSITIONAL_DRAFT_ITEM_ID);

                    _positionDraftItemInstance = item.GetComponent<PositionDraftItem>();
                    _positionDraftItemInstance.Set(draftPick);

                    ShellMenu.SetForwardEventsTarget(item, table.gameObject);
                }
            }

            if (activeZale != null && activeZale.DraftPick && draftPick.IsCurrentlyOnSale() && AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes(draftPick) == 0)
            {
                listPosition += 1;
                AddSaleBottomBracket(activeZale.SaleEndDate, SALE_POSITIONAL_DRAFTPICK_BOTTOM_BRACKET_ID, listPosition);
                iZaleItemSpots += 1;
            }
            else
            {
                table.RemoveItem(SALE_POSITIONAL_DRAFTPICK_BOTTOM_BRACKET_ID);
            }
        }

        return iZaleItemSpots;
    }

    private void RemovePositionalPickItem()
    {
        table.RemoveItem(POSITIONAL_DRAFT_ITEM_ID);
        table.RemoveItem(SALE_POSITIONAL_DRAFTPICK_TOP_BRACKET_ID);
        table.RemoveItem(SALE_POSITIONAL_DRAFTPICK_BOTTOM_BRACKET_ID);
    }

    /// <summary>
    /// Chooses at most one currency pack, draft pick, positional pick, upgrade and specialty pack
    /// to advertise. It then places the chosen ones in that order from currentListPosition,
    /// advancing it by the slots each one used, and removes the rows for anything not chosen.
    /// Nothing is chosen until the user has 3 overall wins or has paid at least once.
    /// </summary>
    private void AddUpsellItems(ref int currentListPosition)
    {
        //Initialize a bunch of objects
        CurrencyPack currencyPackToDisplay = null;
        DraftPick draftPick = null;
        DraftPick positionalDraftPick = null;
        
        bool upgradeFound = false;
        // The initial BaseCoach value is never placed on its own. The category matters only once
        // upgradeFound becomes true, and every search step assigns a category before testing it.
        EUpgradeCategory upgradeToSell = EUpgradeCategory.BaseCoach;
        
        SpecialtyPack specialtyPackToDisplay = null;
        bool bEmergencySinglePackToShow = false;
        //End Initialization

        //Should we even show the upsell?
        if (AppManager.Instance.StorageManager.UserData.UserStatData.OverallWins >= 3 || AppManager.Instance.StorageManager.UserData.HasMonetizedCount > 0)
        {
            //Check if we should show a division pack/currency pack
            specialtyPackToDisplay = AppManager.Instance.StorageManager.Configuration.SpecialtyPacks.GetDivisionBasedSpecialtyPackToShowNow();
            // A division-based specialty pack takes priority; the draft pick chain below runs only
            // when there is none. Within the chain, a user who already owns a pick sees the first
            // owned one in this order: number one, first round, second round, late round, starting
            // pitcher, relief pitcher.
            if (specialtyPackToDisplay == null)
            {
                if (AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes("NumberOneDraftPick") > 0) //From W Test, feb 2013: changed from Starting Pitcher to make #1 always show up, in order to ne able to shut off the special packs accordingly
                {
                    draftPick = AppManager.Instance.StorageManager.Configuration.GetDraftPick("NumberOneDraftPick");
                }
                else if (AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes("FirstRoundDraftPick") > 0)
                {
                    draftPick = AppManager.Instance.StorageManager.Configuration.GetDraftPick("FirstRoundDraftPick");
                }
                else if (AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes("SecondRoundDraftPick") > 0)
                {
                    draftPick = AppManager.Instance.StorageManager.Configuration.GetDraftPick("SecondRoundDraftPick");
                }
                else if (AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes("LateRoundDraftPick") > 0)
                {
                    draftPick = AppManager.Instance.StorageManager.Configuration.GetDraftPick("LateRoundDraftPick");
                }
                else if (AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes("StartingPitcherDraftPick") > 0)
                {
                    draftPick = AppManager.Instance.StorageManager.Configuration.GetDraftPick("StartingPitcherDraftPick");
                }
                else if (AppManager.Instance.StorageManager.UserData.DraftPicksOwned.Ownes("ReliefPitcherDraftPick") > 0)
                {
                    draftPick = AppManager.Instance.StorageManager.Configuration.GetDraftPick("ReliefPitcherDraftPick");
                }
                else
                {
                    // A user who owns none of those picks is offered a hard currency pick they can
                    // afford, checking number one first and then first round, and each only in
                    // launch bucket 2 of CheckIfLoadNumberModIsGood. The price must be strictly
                    // below the balance. For example, a price of 100 hard currency with exactly
                    // 100 held fails the test.
                    long hcAvailable = AppManager.Instance.StorageManager.UserData.HardCurrency;
                    DraftPick dpTest = AppManager.Instance.StorageManager.Configuration.GetDraftPick("NumberOneDraftPick");
                    TransactionDefinition tDef = dpTest.GetTransactionDefinition();
                    PriceObjectCurrency[] pObjs = tDef.CurrencyPriceObjects.ToArray();
                    if (dpTest != null && PriceObjectCurrency.GetTotalCost(pObjs, ECurrencyType.HARD) < hcAvailable && CheckIfLoadNumberModIsGood(2)) //From W Test, feb 2013: changed from FirstRound to #1 making #1 always show up in order to ne able to shut off the special packs accordingly
                    {
                        draftPick = dpTest;
                    }
                    else
                    {
                        dpTest = AppManager.Instance.StorageManager.Configuration.GetDraftPick("FirstRoundDraftPick");
                        tDef = dpTest.GetTransactionDefinition();
                        pObjs = tDef.CurrencyPriceObjects.ToArray();
                        if (dpTest != null && PriceObjectCurrency.GetTotalCost(pObjs, ECurrencyType.HARD) < hcAvailable && CheckIfLoadNumberModIsGood(2))
                        {
                            draftPick = dpTest;
                        }
                        else
                        {
                            // Neither hard currency pick qualifies. In launch bucket 1,
                            // GetSpecialItemToShow may supply a specialty or currency pack. If it
                            // supplies neither, the upgrade and cheaper pick fallbacks below run.
                            specialtyPackToDisplay = null;
                            currencyPackToDisplay = null;

                            if (CheckIfLoadNumberModIsGood(1))
                            {
                                GetSpecialItemToShow(out specialtyPackToDisplay, out currencyPackToDisplay);
                            }

                            if (specialtyPackToDisplay == null && currencyPackToDisplay== null)
                            {
                                // Soft currency is read once here and reused by both soft currency
                                // pick tests below.
                                long sc = AppManager.Instance.StorageManager.UserData.SoftCurrency;
                                // Upgrades are tried in launch bucket 3 at any rank, or in bucket
                                // 1 below division rank 3. Because && binds tighter than ||, the
                                // rank test applies only to the bucket 1 half.
                                if (CheckIfLoadNumberModIsGood(3) || AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank < 3 && CheckIfLoadNumberModIsGood(1))
                                {
                                    //we don't have any upgrades, look through them until you find 1 that can sell
                                    if (!upgradeFound)
                                    {
                                        // The first category whose next level has a soft currency
                                        // price the user can pay is chosen. The order of the
                                        // checks below sets priority, from PitchingCoach through
                                        // to Trainer.
                                        upgradeToSell = EUpgradeCategory.PitchingCoach;
                                        upgradeFound = IsEnoughSCForUpgrade(upgradeToSell);
                                    }
                                    if (!upgradeFound)
                                    {
                                        upgradeToSell = EUpgradeCategory.InfieldHands;
                                        upgradeFound = IsEnoughSCForUpgrade(upgradeToSell);
                                    }
                                    if (!upgradeFound)
                                    {
                                        upgradeToSell = EUpgradeCategory.HittingCoach;
                                        upgradeFound = IsEnoughSCForUpgrade(upgradeToSell);
                                    }
                                    if (!upgradeFound)
                                    {
                                        upgradeToSell = EUpgradeCategory.BaseCoach;
                                        upgradeFound = IsEnoughSCForUpgrade(upgradeToSell);
                                    }
                                    if (!upgradeFound)
                                    {
                                        upgradeToSell = EUpgradeCategory.OutfieldArms;
                                        upgradeFound = IsEnoughSCForUpgrade(upgradeToSell);
                                    }
                                    if (!upgradeFound)
                                    {
                                        upgradeToSell = EUpgradeCategory.CatcherArm;
                                        upgradeFound = IsEnoughSCForUpgrade(upgradeToSell);
                                    }
                                    if (!upgradeFound)
                                    {
                                        upgradeToSell = EUpgradeCategory.PitchCalling;
                                        upgradeFound = IsEnoughSCForUpgrade(upgradeToSell);
                                    }
                                    if (!upgradeFound)
                                    {
                                        upgradeToSell = EUpgradeCategory.OutfieldHands;
                                        upgradeFound = IsEnoughSCForUpgrade(upgradeToSell);
                                    }
                                    if (!upgradeFound)
                                    {
                                        upgradeToSell = EUpgradeCategory.Trainer;
                                        upgradeFound = IsEnoughSCForUpgrade(upgradeToSell);
                                    }
                                }

                                if (!upgradeFound)
                                {
                                    // Without an affordable upgrade, the second round and then the
                                    // late round picks are tried against soft currency. Each
                                    // requires division rank below 3, launch bucket 3 or 1, and a
                                    // price strictly below the balance.
                                    dpTest = AppManager.Instance.StorageManager.Configuration.GetDraftPick("SecondRoundDraftPick");
                                    tDef = dpTest.GetTransactionDefinition();
                                    pObjs = tDef.CurrencyPriceObjects.ToArray();
                                    if (dpTest != null && PriceObjectCurrency.GetTotalCost(pObjs, ECurrencyType.SOFT) < sc && AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank < 3
                                        && (CheckIfLoadNumberModIsGood(3) || CheckIfLoadNumberModIsGood(1)))
                                    {
                                        draftPick = dpTest;
                                    }
                                    else
                                    {
                                        dpTest = AppManager.Instance.StorageManager.Configuration.GetDraftPick("LateRoundDraftPick");
                                        tDef = dpTest.GetTransactionDefinition();
                                        pObjs = tDef.CurrencyPriceObjects.ToArray();
                                        if (dpTest != null && PriceObjectCurrency.GetTotalCost(pObjs, ECurrencyType.SOFT) < sc && AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank < 3
                                            && (CheckIfLoadNumberModIsGood(3) || CheckIfLoadNumberModIsGood(1)))
                                        {
                                            draftPick = dpTest;
                                        }
                                        else
                                        {
                                            //can they afford a positional pick, if it needs improvement
                                            dpTest = GetPositionalDraftPick();
                                            // The pick for the roster's weakest slot is used when
                                            // GetPositionalDraftPick returns one and the launch
                                            // bucket is 1. No currency total is compared on this
                                            // path.
                                            if (dpTest != null && CheckIfLoadNumberModIsGood(1))
                                            {
                                                positionalDraftPick = dpTest;
                                            }
                                        }
                                    }
                                }
                            }                           
                        }
                    }
                }
            }

            // Reached whenever the win or payment gate passed. The override lookup reassigns
            // currencyPackToDisplay, so its result, null or not, decides the currency row. The
            // emergency flag is raised only when it returns a pack.
            bEmergencySinglePackToShow = false;
            currencyPackToDisplay = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetCurrencyPackBasedOnSpecialtyPackOverride();
            if (currencyPackToDisplay != null)
            {
                bEmergencySinglePackToShow = true;
            }
        }

        // A non-null override pack is shown alone. Every other candidate is cleared, so only the
        // currency row survives the placement below.
        if (bEmergencySinglePackToShow == true)
        {
            draftPick = null;
            positionalDraftPick = null;           
            upgradeFound = false;
            specialtyPackToDisplay = null;
        }

        // Placement order is fixed: currency, draft pick, positional pick, upgrade, specialty
        // pack. Each Add receives the current position, the position advances by that item's slot
        // count, and each kind not chosen is removed so no row from an earlier refresh remains.
        if (currencyPackToDisplay != null)
        {
            AddCurrencyItem(currentListPosition, currencyPackToDisplay);
            // The currency row always takes exactly one slot, because it has no sale brackets.
            currentListPosition += 1;
        }
        else
        {
            RemoveCurrencyItem();
        }

        if (draftPick != null)
        {
            int shift = 0;
            shift = AddDraftPickItem(currentListPosition, draftPick);
            // Adds 1 for the bare row or 3 with brackets, so the next upsell starts right after
            // the bottom bracket.
            currentListPosition += shift;
        }
        else
        {
            RemoveDraftPickItem();
        }

        if (positionalDraftPick != null)
        {
            int shift = 0;
            shift = AddPositionalPickItem(currentListPosition, positionalDraftPick);
            currentListPosition += shift;
        }
        else
        {
            RemovePositionalPickItem();
        }

        if (upgradeFound)
        {
            int shift = 0;
            shift = AddUpgradeItem(currentListPosition, upgradeToSell);
            currentListPosition += shift;
        }
        else
        {
            RemoveUpgradeItem();
        }

        if (specialtyPackToDisplay != null)
        {
            AddSpecialtyPackItem(currentListPosition, specialtyPackToDisplay);
            // The specialty row is the last upsell and always takes a single slot.
            currentListPosition += 1;
        }
        else
        {
            RemoveSpecialtyPackItem();
        }
    }

    /// <summary>
    /// Splits launches into buckets of five and cycles through them, so each upsell branch tied to
    /// a bucket is active for five launches in a row. The cycle length is 4 below division rank 3
    /// and 9 from rank 3 up. For example, with an integer launch count of 12: 12 / 5 = 2, plus 1 is
    /// 3; 3 % 4 and 3 % 9 are both 3, so only iResult 3 passes at either rank.
    /// </summary>
    private bool CheckIfLoadNumberModIsGood(int iResult)
    {
        int iLaunchMod; ;

        // The shorter cycle below rank 3 brings each bucket round more often for early players.
        if (AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank < 3)
        {
            iLaunchMod = 4;
        }
        else
        {
            iLaunchMod = 9;
        }

        // An iResult outside 0 to iLaunchMod minus 1 can never match.
        if (((ShellManager.numberOfLaunches / 5) + 1) % iLaunchMod == iResult)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Maps the single roster slot returned by GetSinglePositionToImprove to a positional draft
    /// pick ID. Each infield slot maps to its own pick. The three outfield slots and the designated
    /// hitter share the outfield pick, the five starter slots share the starting pitcher pick, and
    /// the relief roles share the relief pick. Any other slot yields null.
    /// </summary>
    private DraftPick GetPositionalDraftPick()
    {
        DraftPick position = null;
        RosterData rosterData = AppManager.Instance.StorageManager.UserData.RosterData;
        // Only one slot is considered, so a roster with several weak spots advertises just the
        // pick for this one.
        ERosterPositionType worstPositionType = rosterData.GetSinglePositionToImprove();
        switch (worstPositionType)
        {
            case ERosterPositionType.Catcher:
                {
                    position = AppManager.Instance.StorageManager.Configuration.GetDraftPick("CatcherDraftPick");
                }
                break;
            case ERosterPositionType.FirstBase:
                {
                    position = AppManager.Instance.StorageManager.Configuration.GetDraftPick("FirstBaseDraftPick");
                }
                break;
            case ERosterPositionType.SecondBase:
                {
                    position = AppManager.Instance.StorageManager.Configuration.GetDraftPick("SecondBaseDraftPick");
                }
                break;
            case ERosterPositionType.ThirdBase:
                {
                    position = AppManager.Instance.StorageManager.Configuration.GetDraftPick("ThirdBaseDraftPick");
                }
                break;
            case ERosterPositionType.Shortstop:
                {
                    position = AppManager.Instance.StorageManager.Configuration.GetDraftPick("ShortstopDraftPick");
                }
                break;
            // The designated hitter is grouped with the outfield slots and so maps to the outfield
            // pick.
            case ERosterPositionType.LeftField:
            case ERosterPositionType.CenterField:
            case ERosterPositionType.RightField:
            case ERosterPositionType.DesignatedHitter:
                {
                    position = AppManager.Instance.StorageManager.Configuration.GetDraftPick("OutfieldDraftPick");
                }
                break;
            case ERosterPositionType.SP1:
            case ERosterPositionType.SP2:
            case ERosterPositionType.SP3:
            case ERosterPositionType.SP4:
            case ERosterPositionType.SP5:
                {
                    position = AppManager.Instance.StorageManager.Configuration.GetDraftPick("StartingPitcherDraftPick");
                }
                break;
            case ERosterPositionType.LongRelief:
            case ERosterPositionType.RP1:
            case ERosterPositionType.RP2:
            case ERosterPositionType.SetupMan:
            case ERosterPositionType.Closer:
                {
                    position = AppManager.Instance.StorageManager.Configuration.GetDraftPick("ReliefPitcherDraftPick");
                }
                break;
            default:
                {
                    position = null;
                }
                break;
        }
        return position;
    }

    /// <summary>
    /// Returns at most one of the two packs; both outputs start as null. A user who bought any of
    /// the four specialty packs gets a hard currency pack instead, always at rank 5 and above and
    /// at lower ranks only when division wins are a multiple of 4. Everyone else gets one of four
    /// specialty packs, rotated by day of month.
    /// </summary>
    private void GetSpecialItemToShow(out SpecialtyPack specialtyPackToDisplay, out CurrencyPack currencyPackToDisplay)
    {
        specialtyPackToDisplay = null;
        currencyPackToDisplay = null;

        MiscUserData miscUserData = AppManager.Instance.StorageManager.UserData.MiscUserData;
        SpecialtyPacks specialtyPacks = AppManager.Instance.StorageManager.Configuration.SpecialtyPacks;
        int winsInDivision = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionWins;
        int rankIndex = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;

        // Any one of the four purchase flags is enough to switch to currency packs.
        if (miscUserData.MultiDraftPickPackPurchased || miscUserData.PennantRacePackPurchased || miscUserData.StartingRotationPackPurchased || miscUserData.BullpenPackPurchased)
        {
            // At rank 5 and above the pack is chosen every time. Which ID is used depends only on
            // TonOfGoldPurchased.
            if (rankIndex >= 5)
            {
                if (miscUserData.TonOfGoldPurchased)
                {
                    currencyPackToDisplay = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByID("com.zenmetor.baseball15.MOUNTAIN_GOLD");
                }
                else
                {
                    currencyPackToDisplay = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByID("com.zenmetor.baseball15.TON_GOLD_VGP_20");
                }
            }
            else if (winsInDivision % 4 == 0)
            {
                switch (rankIndex)
                {
                    case 0:
                    case 1:
                    case 2:
                        {
                            if (miscUserData.HeapOfGoldPurchased)
                            {
                                currencyPackToDisplay = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByID("com.zenmetor.baseball15.PILE_GOLD");
                            }
                            else
                            {
                                currencyPackToDisplay = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByID("com.zenmetor.baseball15.HEAP_GOLD_VGP_20");
                            }
                        }
                        break;
                    case 3:
                        {
                            if (miscUserData.TonOfGoldPurchased)
                            {
                                currencyPackToDisplay = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByID("com.zenmetor.baseball15.TON_GOLD");
                            }
                            else
                            {
                                currencyPackToDisplay = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByID("com.zenmetor.baseball15.TON_GOLD_VGP_10");
                            }
                        }
                        break;
                    case 4:
                        {
                            if (miscUserData.TonOfGoldPurchased)
                            {
                                currencyPackToDisplay = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByID("com.zenmetor.baseball15.TON_GOLD");
                            }
                            else
                            {
                                currencyPackToDisplay = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByID("com.zenmetor.baseball15.TON_GOLD_VGP_20");
                            }
                        }
                        break;
                    default:
                        {
                            currencyPackToDisplay = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetByID("com.zenmetor.baseball15.TON_GOLD");
                        }
                        break;
                }
            }
        }
        else
        {
            int dayOfMonth = AppManager.Instance.StorageManager.CurrentDateTime().Day;

            // Day of month runs from 1 to 31, so the remainder is always 0 to 3 and one of the
            // four cases matches. For example, the 14th gives 2, the starting rotation pack.
            int dayToCheck = dayOfMonth % 4;

            switch (dayToCheck)
            {
                case 0:
                    {
                        specialtyPackToDisplay = specialtyPacks.GetByID("BASEBALL_SUPERSTAR_PACK");
                    }
                    break;
                case 1:
                    {
                        specialtyPackToDisplay = specialtyPacks.GetByID("BASEBALL_PENNANT_RACE_PACK");
                    }
                    break;
                case 2:
                    {
                        specialtyPackToDisplay = specialtyPacks.GetByID("BASEBALL_STARTING_ROTATION_PACK");
                    }
                    break;
                case 3:
                    {
                        specialtyPackToDisplay = specialtyPacks.GetByID("BASEBALL_BULLPEN_PACK");
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Checks the price of the next level, one above the level owned. For example, owning level 2
    /// looks up the cost of level 3. A missing cost entry, a price of 0 or less, or a price above
    /// the balance returns false; a price equal to the balance passes.
    /// </summary>
    private bool IsEnoughSCForUpgrade(EUpgradeCategory cat)
    {
        long sc = AppManager.Instance.StorageManager.UserData.SoftCurrency;
        UpgradesOwned uOwned = AppManager.Instance.StorageManager.UserData.UpgradesOwned;
        // The level number is simply the owned level plus 1, with no upper cap applied here. A
        // maxed category relies on GetByLevel returning null.
        UpgradeCost uCost = AppManager.Instance.StorageManager.Configuration.UpgradeCosts.GetByLevel(uOwned.GetUpgradeLevel(cat) + 1);

        if (uCost != null && uCost.SoftCurrencyPrice > 0 && uCost.SoftCurrencyPrice <= sc)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Unlike the currency purchases, no in-progress popup is shown here. The shell manager starts
    /// the transaction, and the click is reported after it starts.
    /// </summary>
    private void WhalePackButtonPressed(SpecialtyPack specialtyDivisionPack)
    {
        if (specialtyDivisionPack != null)
        {
            AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero);
            ShellManager.Instance.StartIAPTransaction(specialtyDivisionPack.AppleIAPProductID);
            GameAnalytics.ReportSpecialtyPackClicked(specialtyDivisionPack);
        }
    }

    /// <summary>
    /// The Searching row, shown while the user wants to play. Its child button calls
    /// CancelMatchingPressed on this object by name, and that wiring happens only when the row is
    /// created.
    /// </summary>
    private void AddWaitingForTheOpponent(int listPosition)
    {
        int iCurPosition = 0;

        if (table.Find(WAITING_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(WAITING_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, WAITING_ITEM_ID);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(waitingForTheOpponentPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, WAITING_ITEM_ID);

                UIButtonMessage button = item.GetComponentInChildren<UIButtonMessage>();

                if (button != null)
                {
                    button.target = gameObject;
                    button.functionName = "CancelMatchingPressed";
                }

                _newGameItem = item.GetComponent<NewGameItem>();
                // The label is set only at creation. A moved row keeps its Searching text.
                _newGameItem.Set(Strings.GetString("Searching..."));

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }
    }

    private void RemoveWaitingForTheOpponent()
    {
        table.RemoveItem(WAITING_ITEM_ID);
    }

    /// <summary>
    /// The packs are looked up again and rebound, with the three press handlers, on every call for
    /// both new and existing rows.
    /// </summary>
    private void AddMoreStuffItem(int listPosition)
    {
        int iCurPosition = 0;

        if (table.Find(MORESTUFF_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(MORESTUFF_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, MORESTUFF_ITEM_ID);
            }

            if (_getMoreItem != null)
            {
                SpecialtyPack specialtyPackToDisplay = AppManager.Instance.StorageManager.Configuration.SpecialtyPacks.GetLowerFrontPageSpecialtyPackToShowNow();
                CurrencyPack currencyPackToDisplay = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetLowerFrontPageCurrencyPackToShowNow();

                _getMoreItem.Set(specialtyPackToDisplay, currencyPackToDisplay,
                    SpecialtyPackMoreStuffButtonPressed,
                    CurrencyPackMoreStuffButtonPressed,
                    FreeGoldPressed);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(moreStuffPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, MORESTUFF_ITEM_ID);

                _getMoreItem = item.GetComponent<PacksAndFreeGoldItem>();

                SpecialtyPack specialtyPackToDisplay = AppManager.Instance.StorageManager.Configuration.SpecialtyPacks.GetLowerFrontPageSpecialtyPackToShowNow();
                CurrencyPack currencyPackToDisplay = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetLowerFrontPageCurrencyPackToShowNow();

                _getMoreItem.Set(specialtyPackToDisplay, currencyPackToDisplay,
                    SpecialtyPackMoreStuffButtonPressed,
                    CurrencyPackMoreStuffButtonPressed,
                    FreeGoldPressed);
            }
        }
    }

    private void RemoveMoreStuffItem()
    {
        table.RemoveItem(MORESTUFF_ITEM_ID);
    }

    /// <summary>
    /// Looks the pack up again when pressed instead of using the one bound to the row. A null
    /// result makes the press do nothing, not even the sound.
    /// </summary>
    private void SpecialtyPackMoreStuffButtonPressed()
    {
        SpecialtyPack specialtyPackToDisplay = AppManager.Instance.StorageManager.Configuration.SpecialtyPacks.GetLowerFrontPageSpecialtyPackToShowNow();

        if (specialtyPackToDisplay != null)
        {
            AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero);
            ShellManager.Instance.StartIAPTransaction(specialtyPackToDisplay.AppleIAPProductID);
            GameAnalytics.ReportSpecialtyPackClicked(specialtyPackToDisplay);
        }
    }

    /// <summary>
    /// Uses the same press-time lookup and purchase flow as BuyHardCurrencyCallback, applied to the
    /// lower front page currency pack.
    /// </summary>
    private void CurrencyPackMoreStuffButtonPressed()
    {
        CurrencyPack currencyPackToDisplay = AppManager.Instance.StorageManager.Configuration.HardCurrencyPacks.GetLowerFrontPageCurrencyPackToShowNow();

        if (currencyPackToDisplay != null)
        {
            GameAnalytics.ReportIAPPurchaseClicked(currencyPackToDisplay);
            AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero);

            if (!AJavaTools.Properties.IsBuildAmazon() && NetworkPopupsManager.Instance != null)
            {
                NetworkPopupsManager.Instance.ShowIAPInProgressPopup(Strings.GetString("Purchase In Progress"));
            }

            AppManager.Instance.IAPStartTransaction(currencyPackToDisplay.AppleIAPProductID);
        }
    }

    /// <summary>
    /// Every UIButtonMessageWithParam child of a new row sends to this object. The row's Set runs
    /// on every call with true and with whether the current login type is Facebook.
    /// </summary>
    private void AddBigFindAFriendItem(int listPosition)
    {
        int iCurPosition = 0;

        if (table.Find(FINDAFRIEND_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(FINDAFRIEND_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, FINDAFRIEND_ITEM_ID);
            }
        }
        else
        {
            GameObject item = (GameObject)(GameObject.Instantiate(findAFriendPrefab));

            if (item != null)
            {
                table.InsertItem(item, listPosition, FINDAFRIEND_ITEM_ID);

                _findAFriendItem = item.GetComponent<FBFindAFriendItem>();

                UIButtonMessageWithParam[] buttons = item.GetComponentsInChildren<UIButtonMessageWithParam>();

                foreach (UIButtonMessageWithParam button in buttons)
                {
                    button.target = gameObject;
                }

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }

        if (_findAFriendItem != null)
        {
            // Runs for new, moved and unmoved rows, so the Facebook state follows any login change
            // between refreshes.
            _findAFriendItem.Set(true, zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.FACEBOOK);
        }
    }

    private void RemoveBigFindAFriendItem()
    {
        table.RemoveItem(FINDAFRIEND_ITEM_ID);
    }

    //Create or use a pool of GameInProgressItem prefabs
    private void AddInProgressItem(int position, GameMetaData game, bool bProhibitRematchButton = false)
    {
        // Reuses a hidden pooled row when one exists and otherwise instantiates the prefab. A
        // position of -1 appends the row; any other value inserts it there. The row is keyed by
        // game.ID and updated for the game, and then any stale rematch state for this game's
        // opponent is cleared.
        GameObject item;
        if (gameInProgressItemsPool.Count > 0)
        {
            //Grab a pooled instance
            item = gameInProgressItemsPool.Dequeue().gameObject;
            // Pooled rows were deactivated when they were detached, so they must be activated
            // again before use.
            item.SetActive(true);
        }
        else
        {
            item = (GameObject) (GameObject.Instantiate(gameInProgressPrefab));
        }

        if (item != null)
        {
            // Refresh always passes a real position. The -1 append path exists for other callers.
            if (position == -1)
            {
                table.AddItem(item, game.ID);
            }
            else
            {
                table.InsertItem(item, position, game.ID);
            }

            ShellMenu.SetForwardEventsTarget(item, table.gameObject);

            GameInProgressItem giPI = item.GetComponent<GameInProgressItem>();
            if (giPI != null)
            {
                // A reused pooled row carries the state of its previous game, so it is fully reset
                // here from the new game.
                UpdateInProgressItem(giPI, game, bProhibitRematchButton);
            }
            
            //remove any ungodly rematch items and opponents that bubble up
            CleanupDirtyGameInProgressItems(game);
        }
    }

    // clean up any items that are still in the rematch list if we show that their rematch already completed
    private void CleanupDirtyGameInProgressItems(GameMetaData gameMeta)
    {
        // Only opponents in _rematchedOpponents matter. For each entry equal to this game's
        // opponent, every cached rematch row against that opponent is dropped from _rematchItems
        // and the entry itself is removed. Both loops run backward, so RemoveAt does not skip the
        // element that slides into the removed index.
        if (_rematchedOpponents.Count > 0)
        {            
            // The opponent is resolved against the logged-in user's ID, whichever side of the game
            // the user played.
            string opponentID = gameMeta.OpponentID(AppManager.Instance.StorageManager.UserData.ID);
            string newOpponentID = string.Empty;

            for (int i = _rematchedOpponents.Count - 1; i >= 0; --i)
            {
                newOpponentID = _rematchedOpponents[i];
                if (opponentID == newOpponentID)
                {
                    if (_rematchItems.Count > 0)
                    {
                        for (int k = _rematchItems.Count - 1; k >= 0; k--)
                        {
                            GameInProgressItem gip = _rematchItems[k];
                            if (gip.GameMetaData.OpponentID(AppManager.Instance.StorageManager.UserData.ID) == opponentID)
                            {
                                _rematchItems.RemoveAt(k);
                            }
                        }
                    }
                    
                    _rematchedOpponents.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Chooses the row's caption, button label, colour and press handler from the game state.
    /// homeGame is true when the logged-in user is the visiting team, and rankIndex then reads the
    /// home team's rank. Either way, rankStr names the opponent's division.
    /// </summary>
    private void UpdateInProgressItem(GameInProgressItem item, GameMetaData game, bool bProhibitRematchButton = false)
    {
        string loggedInUserId = AppManager.Instance.StorageManager.UserData.ID;
        bool homeGame = game.VisitingTeamUserID == loggedInUserId;

        int rankIndex;

        if (homeGame)
        {
            rankIndex = game.HomeTeamDivisionRank;
        }
        else
        {
            rankIndex = game.VisitingTeamDivisionRank;
        }

        string rankStr = AppManager.Instance.StorageManager.Configuration.ProgressionDivisions.getByRank(rankIndex).Name;

        // For a complete game whose reward is claimed, the row shows the result with a green
        // Rematch button when rematch is allowed and not prohibited, and a grey Info button
        // otherwise. A result not yet claimed still shows a blue Play button.
        if (game.Complete == true)
        {
            // score
            if (game.ClaimedReward(loggedInUserId))
            {
                // finished already
                if (game.Won(loggedInUserId))
                {
                    if (game.IsRematchAllowed() && !bProhibitRematchButton)
                    {
                        // bProhibitRematchButton comes from Refresh and blocks Rematch when the
                        // user already has a live or pending game against this opponent.
                        item.Set(homeGame, Strings.GetString("You Won!"), Strings.GetString("Rematch"), GameInProgressItem.EActionButtonType.Green, game, RematchGamePressed, true, true);
                    }
                    else
                    {
                        item.Set(homeGame, Strings.GetString("You Won!"), Strings.GetString("Info"), GameInProgressItem.EActionButtonType.Grey, game, InfoGamePressed, true, true);
                    }
                }
                else
                {
                    if (game.IsRematchAllowed() && !bProhibitRematchButton)
                    {
                        item.Set(homeGame, Strings.GetString("You Lost"), Strings.GetString("Rematch"), GameInProgressItem.EActionButtonType.Green, game, RematchGamePressed, true, false);
                    }
                    else
                    {
                        item.Set(homeGame, Strings.GetString("You Lost"), Strings.GetString("Info"), GameInProgressItem.EActionButtonType.Grey, game, InfoGamePressed, true, false);
                    }
                }
            }
            else
            {
                // haven't seen it
                item.Set(homeGame, rankStr, Strings.GetString("Play"), GameInProgressItem.EActionButtonType.Blue, game, PlayGamePressed);
            }
        }
        else if (game.UserNextTurnID.Equals(loggedInUserId))
        {
            // go play
            item.Set(homeGame, rankStr, Strings.GetString("Play"), GameInProgressItem.EActionButtonType.Blue, game, PlayGamePressed);
        }
        else
        {
            // checking LastUpdatedTime > 1 hour for opponent vs CurrentTime - we can gray out this button based on this
            if (game.LastUpdatedTime.AddHours(1) > AppManager.Instance.StorageManager.CurrentDateTime())
            {
                // The opponent updated within the last hour, so only grey Info is shown. For
                // example, a last update at 10:00 with the time now 10:30 gives 11:00 > 10:30.
                Debug.Log(game.LastUpdatedTime.AddHours(1) + " > " + AppManager.Instance.StorageManager.CurrentDateTime());
                item.Set(homeGame, rankStr, Strings.GetString("Info"), GameInProgressItem.EActionButtonType.Grey, game, InfoGamePressed);
            }
            else if (game.LastUpdatedTime.AddHours(1) < AppManager.Instance.StorageManager.CurrentDateTime())
            {
                // More than an hour has passed since the opponent's last update. Nudge is offered
                // unless this game has a recorded nudge less than an hour old. For example, with
                // the update at 10:00, a nudge at 11:10 and the time now 11:40, 12:10 is not
                // before 11:40, so Info shows until after 12:10. An update exactly one hour old
                // falls through to the final else and shows Info.
                if (!AppManager.Instance.StorageManager.UserData.GameOpponentNudges.ContainsKey(game.ID) ||
                    AppManager.Instance.StorageManager.UserData.GameOpponentNudges[game.ID].AddHours(1) < AppManager.Instance.StorageManager.CurrentDateTime())
                {
                    //We have to bring up the option to nudge for the TCP. But since this is just a UI only thing, we want to avoid it if they have already nudged this guy in the last hour.
                    item.Set(homeGame, rankStr, Strings.GetString("Nudge"), GameInProgressItem.EActionButtonType.Navy, game, NudgePressed);
                }
                else
                {
                    Debug.Log("Opponent was nudged within last hour on: " + AppManager.Instance.StorageManager.UserData.GameOpponentNudges[game.ID]);
                    item.Set(homeGame, rankStr, Strings.GetString("Info"), GameInProgressItem.EActionButtonType.Grey, game, InfoGamePressed);
                }
            }
            else
            {
                item.Set(homeGame, rankStr, Strings.GetString("Info"), GameInProgressItem.EActionButtonType.Grey, game, InfoGamePressed);
            }
        }
    }

    /// <summary>
    /// Overload for rows fetched from the table. A row without a GameInProgressItem is left
    /// unchanged.
    /// </summary>
    private void UpdateInProgressItem(GameObject itemInstance, GameMetaData game, bool bProhibitRematchButton = false)
    {
        GameInProgressItem item = itemInstance.GetComponent<GameInProgressItem>();
        if (item != null)
        {
            UpdateInProgressItem(item, game, bProhibitRematchButton);
        }
    }

    private void SetupProgressItem(GameInProgressItem item, GameMetaData metaData)
    {

    }

    /// <summary>
    /// Playoff variant of the progression row. It is inserted at index 0 only when absent and never
    /// moved after that. Set rebinds OnShowProgressionInfo on every call.
    /// </summary>
    private void AddProgressionInPlayoffsButton()
    {
        int iCurPosition = 0;

        if (!table.Find(PROGRESSION_ITEM_PLAYOFFS_ID, ref iCurPosition))
        {
            GameObject item = (GameObject)(GameObject.Instantiate(progressionPrefab));

            if (item != null)
            {
                // Index 0 is used regardless of nextListPosition, so a welcome code row added
                // earlier is pushed down one until the next refresh moves it back.
                table.InsertItem(item, 0, PROGRESSION_ITEM_PLAYOFFS_ID);

                _progressionItem = item.GetComponent<ProgressionItem>();

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }

        if (_progressionItem != null)
        {
            _progressionItem.Set(OnShowProgressionInfo);
        }
    }

    /// <summary>
    /// The regular progression row, handled like the playoff variant but with its own key and
    /// prefab. Refresh removes whichever variant does not apply before adding the other.
    /// </summary>
    private void AddProgressionButton()
    {
        int iCurPosition = 0;

        if (!table.Find(PROGRESSION_ITEM_ID, ref iCurPosition))
        {
            GameObject item = (GameObject)(GameObject.Instantiate(progressionNewPrefab));

            if (item != null)
            {
                table.InsertItem(item, 0, PROGRESSION_ITEM_ID);

                _progressionNewItem = item.GetComponent<ProgressionNewItem>();

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }
        }

        if (_progressionNewItem != null)
        {
            _progressionNewItem.Set(OnShowProgressionInfo);
        }
    }

    private void RemoveProgressionButton()
    {
        table.RemoveItem(PROGRESSION_ITEM_ID);
    }

    private void RemoveProgressionInPlayoffsButton()
    {
        table.RemoveItem(PROGRESSION_ITEM_PLAYOFFS_ID);
    }

    /// <summary>
    /// Returns early when the row already sits at listPosition. Otherwise an existing row is
    /// detached, or a missing one is made by the parent's CreateWelcomeCodeItem. In both cases the
    /// row is inserted at listPosition and given the press callback; event forwarding is set only
    /// for a new row.
    /// </summary>
    private void AddWelcomePackCodeItem(int listPosition)
    {
        int iCurPosition = 0;

        bool bFound = table.Find(WELCOME_CODE_ITEM_ID, ref iCurPosition);

        if (bFound && iCurPosition == listPosition)
        {
            return;
        }

        // Reusing the detached instance keeps any state the row already holds.
        GameObject item = bFound ? table.RemoveItemKeepInstance(WELCOME_CODE_ITEM_ID) : parent.CreateWelcomeCodeItem();

        if (item != null)
        {
            table.InsertItem(item, listPosition, WELCOME_CODE_ITEM_ID);

            if (!bFound)
            {
                ShellMenu.SetForwardEventsTarget(item, table.gameObject);
            }

            WelcomeCodeItem welcomeCodeItem = item.GetComponent<WelcomeCodeItem>();

            // Unity's implicit bool conversion treats a missing component as false.
            if (welcomeCodeItem)
            {
                welcomeCodeItem.Set(ShellManager.Instance.WelcomeCodePressed);
            }

        }
    }

    private void RemoveWelcomePackCodeItem()
    {
        table.RemoveItem(WELCOME_CODE_ITEM_ID);
    }

    /// <summary>
    /// The row is made by the parent's CreateMiniFanRewardsItem. Init receives the current visible
    /// tiered spending entry when the row is created or moved, but not when it stays in place.
    /// </summary>
    private void AddFanRewardsItem(int listPosition)
    {
        int iCurPosition = 0;

        if (table.Find(FAN_REWARDS_ITEM_ID, ref iCurPosition))
        {
            if (iCurPosition != listPosition)
            {
                GameObject itemToMove = table.RemoveItemKeepInstance(FAN_REWARDS_ITEM_ID);
                table.InsertItem(itemToMove, listPosition, FAN_REWARDS_ITEM_ID);

                //hook up the dialog launcher
                TieredSpenderItem uiTieredSpenderItem = itemToMove.GetComponent<TieredSpenderItem>();
                if (uiTieredSpenderItem != null)
                {
                    UserData tempUData = AppManager.Instance.StorageManager.UserData;
                    // Reads the entry again at move time, so a moved row shows the entry that is
                    // current now.
                    uiTieredSpenderItem.Init(tempUData.UserTieredSpendingData.GetVisibleForRightNow());
                }
            }
        }
        else
        {
            GameObject item = parent.CreateMiniFanRewardsItem();

            if (item != null)
            {
                table.InsertItem(item, listPosition, FAN_REWARDS_ITEM_ID);

                ShellMenu.SetForwardEventsTarget(item, table.gameObject);

                //hook up the dialog launcher
                TieredSpenderItem uiTieredSpenderItem = item.GetComponent<TieredSpenderItem>();
                if (uiTieredSpenderItem != null)
                {
                    UserData tempUData = AppManager.Instance.StorageManager.UserData;
                    uiTieredSpenderItem.Init(tempUData.UserTieredSpendingData.GetVisibleForRightNow());
                }
            }
        }
    }

    private void RemoveFanRewardsItem()
    {
        table.RemoveItem(FAN_REWARDS_ITEM_ID);
    }

    /// <summary>
    /// Rebuilds the list from the current user data, using nextListPosition as the running slot
    /// index. Rows come in this order: welcome code, progression, fan rewards, YOUR TURN header,
    /// then either the tutorial row alone or the searching row, upsell rows, prime event, daily
    /// challenges, playoff start, tournament, leagues, Match Me or bonus game, fallback tournament,
    /// your-turn games, THEIR TURN header and games, HISTORY header and games, and login streak.
    /// Rows already in the table are moved only when their index differs.
    /// </summary>
    public override void Refresh()
    {
        // Called first on every refresh, even when no game list is loaded yet.
        AppManager.Instance.StorageManager.AcceptGameInvites();

        UserData userData = AppManager.Instance.StorageManager.UserData;

        // With no game list loaded, the rows are left untouched and only the help item is updated.
        if (userData.GameList != null)
        {
            Debug.Log("*** Main Menu Refreshing ***");

            // A user who has not tried the tutorial gets an emptied table on every refresh, so
            // only the rows added below remain.
            if (!userData.UserStatData.HasTriedTutorial)
            {
                // Clearing does not touch currentGameItemIDs. The detach calls for those IDs later
                // in the pass find no row and return early.
                table.Clear();
            }

            // Sorted newest first by LastUpdatedTime. The your-turn, their-turn and history
            // subsets below are filtered from this list and keep its order unless they are sorted
            // again.
            List<GameMetaData> sortedGameList = userData.GameList.ToList().OrderByDescending(x => x.LastUpdatedTime).ToList();

            // first remove those that aren't needed (ever?)
            for (int i = 0; i < currentGameItemIDs.Count; ++i)
            {
                // IDs from the last pass whose games have left the game list are detached here.
                // currentGameItemIDs is not changed in this loop, so the previous-ID loop at the
                // end finds no row for these IDs and returns early.
                GameMetaData exists = sortedGameList.Find(gmd => { return gmd.ID.Equals(currentGameItemIDs[i]); });

                if (exists == null)
                {
                    //Remove the item, but don't destroy it. Check if it is a GameInProgresItem and add it back to the pool if so
                    GameObject itemInstance = table.RemoveItemKeepInstance(currentGameItemIDs[i]);
                    // A null result means no row with that key was in the table, for example after
                    // a clear.
                    if (itemInstance != null)
                    {
                        GameInProgressItem itemScript = itemInstance.GetComponent<GameInProgressItem>();
                        if (itemScript != null)
                        {
                            // Game rows go back to the pool hidden, so AddInProgressItem can reuse
                            // them instead of instantiating new ones.
                            gameInProgressItemsPool.Enqueue(itemScript);
                            itemInstance.SetActive(false);
                        }
                        else
                        {
                            // Any non-game row with a game ID key is destroyed instead of pooled.
                            Destroy(itemInstance);
                        }
                    }
                }
            }

            // loop through these in order of last updated time
            // it already exists so update it, it doesn't exist so create it
            List<string> previousGameItemIDs = new List<string>(currentGameItemIDs);
            // The copy keeps the last pass's IDs for the detach loop at the end. The list is then
            // rebuilt in the order game rows are placed.
            currentGameItemIDs.Clear();

            int nextListPosition = 0;

            // welcome code
            if (AppManager.Instance.StorageManager.Configuration.MiscAppConfig.WelcomePackCodeActive && userData.UserStatData.HasTriedTutorial && AJavaTools.Properties.GetPropertyBool("WELCOME_PACK_CODE_ENABLED", false))
            {
                // Requires the config flag, a tried tutorial and the WELCOME_PACK_CODE_ENABLED
                // build property, which counts as false when absent.
                AddWelcomePackCodeItem(nextListPosition);
                nextListPosition += 1;
            }
            else
            {
                RemoveWelcomePackCodeItem();
            }


            // Progression shows once the user has a division win, a rank above 0, or more than 6
            // innings played. Only one variant, playoff or regular, is kept. Both insert
            // themselves at index 0 but still take one slot in the count.
            if (userData.UserProgressionData.DivisionWins > 0 || userData.UserProgressionData.DivisionRank > 0 || userData.UserStatData.InningsPlayed > 6)
            {
                // The other variant is removed before this one is added, so the two never appear
                // together.
                if (userData.UserProgressionData.CurrentlyInPlayoffs)
                {
                    RemoveProgressionButton();
                    AddProgressionInPlayoffsButton();
                    nextListPosition += 1;
                }
                else
                {
                    RemoveProgressionInPlayoffsButton();
                    AddProgressionButton();
                    nextListPosition += 1;
                }
            }
            else
            {
                RemoveProgressionButton();
                RemoveProgressionInPlayoffsButton();
            }

            // Show if tiered spender available
            if (userData.UserTieredSpendingData.GetVisibleForRightNow() != null)
            {
                // Placed under progression and above the YOUR TURN header whenever a tiered
                // spending entry is visible.
                AddFanRewardsItem(nextListPosition);
                nextListPosition += 1;
            }
            else
            {
                RemoveFanRewardsItem();
            }

            // The YOUR TURN header is added in every layout, including the tutorial one.
            AddHeader(Strings.GetString("YOUR TURN"), nextListPosition);
            nextListPosition += 1;

            bool bWaitingForOpponent = false;

            // what kind of games are they playing?

            // are they new?
            if (!userData.UserStatData.HasTriedTutorial)
            {
                // Tutorial layout. The table was cleared above, so these removals only drop rows
                // added earlier in this pass. RemoveFanRewardsItem takes out the fan rewards row
                // placed just above, leaving the top rows, the header and the tutorial row.
                RemoveHeader(Strings.GetString("THEIR TURN"));
                RemoveHeader(Strings.GetString("HISTORY"));
                RemoveWaitingForTheOpponent();
                RemoveStartPlayoffGameItem();
                RemoveSettingUpPlayoffGame();
                RemoveBigStartGameItem();
                RemoveMoreStuffItem();
                RemoveFanRewardsItem();
                RemoveBracketTournamentButton();
                RemoveSettingUpTournamentGame();

                // The position still advances, but the tutorial row itself is appended at the end
                // of the table.
                AddTutorialGameItem(nextListPosition);
                nextListPosition += 1;

                startGameButton.SetActive(false);
            }
            else
            {
                // playing games so know what's going on
                RemoveTutorialGameItem();
                // Once the tutorial has been tried, the tutorial row is gone for good and the
                // fixed start button shows.
                startGameButton.SetActive(true);

                // are we waiting to find an opponent, then we can't start a new game
                if (userData.WantsToPlay)
                {
                    AddWaitingForTheOpponent(nextListPosition);
                    nextListPosition += 1;

                    bWaitingForOpponent = true; // also don't show start new game
                }
                else
                {
                    RemoveWaitingForTheOpponent();
                }

                // cache these so we don't even check out the HISTORY games
                List<string> historyOpponents = new List<string>();

                // Upsell rows sit below the searching row and above the event rows and games.
                // nextListPosition comes back advanced by however many slots they used.
                AddUpsellItems(ref nextListPosition);

                // show games that are our turn
                List<GameMetaData> myTurnGames = sortedGameList.FindAll(x => x.YourTurnGame());
                // Your-turn games are sorted again by inning, highest first. For example, innings
                // 7, 3 and 5 list as 7, 5, 3. List.Sort is not stable, so games with the same
                // inning may swap places between refreshes.
                myTurnGames.Sort((g1, g2) => g2.Inning.CompareTo(g1.Inning));

                // show games that are their turn
                List<GameMetaData> theirTurnGames = sortedGameList.FindAll(x => x.TheirTurnGame());
                // Only their-turn games that are active random games count toward the limit of 20
                // used for the Match Me row.
                List<GameMetaData> active_These = theirTurnGames.FindAll(x => x.ActiveRandomGame());

                // Records whether any event row (prime event, tournament or league) was placed. If
                // one was, the fallback tournament row near the end is skipped.
                bool prevEventButtonBeingShowed = false;
                if (userData.ShouldUserHaveOptionToJoinPrimeEventFromMainMenu())
                {
                    UserPrimeEventData primeEventData = userData.PrimeEventData;
                    if (primeEventData != null)
                    {
                        //if they have requested or are in an event, add the PrimeEvent Display
                        if (primeEventData.State == PrimeEventState.Finished || primeEventData.State == PrimeEventState.Started)
                        {
                            // Only the Finished and Started states put the row in the list. Any
                            // other state removes it.
                            AddPrimeEventItem(primeEventData, nextListPosition);
                            nextListPosition++;
                            prevEventButtonBeingShowed = true;
                        }
                        else
                        {
                            RemovePrimeEventItem();
                        }
                    }
                    else
                    {
                        RemovePrimeEventItem();
                    }
                }
                else
                {
                    RemovePrimeEventItem();
                }
                
                //Daily Challenge if unlocked
                if (AppManager.Instance.StorageManager.UserData.UserDailyChallengeData != null && AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items != null)
                {
                    // When the active challenge day is at least 24 hours old, new challenges are
                    // requested. This pass still shows the stored ones.
                    TimeSpan activeDiff = (AppManager.Instance.StorageManager.CurrentDateTime() - AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.ActiveDay);
                    if (activeDiff.TotalHours >= 24)
                    {
                        ShellManager.Instance.GetDailyChallenges();
                    }

                    // The challenge rows need exactly three items, each found in
                    // DailyChallengeList by ID. If any lookup fails, both rows are removed.
                    if (AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items.Count == 3)
                    {
                        DailyChallengeData[] dailyChallengeData = new DailyChallengeData[AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items.Count];

                        for (int j = 0; j < AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items.Count; j++)
                        {
                            string itemId = AppManager.Instance.StorageManager.UserData.UserDailyChallengeData.Items[j].ID;
                            // A challenge ID missing from the list leaves a null entry, which the
                            // check below catches.
                            dailyChallengeData[j] = AppManager.Instance.StorageManager.DailyChallengeList.GetByID(itemId);
                        }

                        if (dailyChallengeData[0] != null && dailyChallengeData[1] != null && dailyChallengeData[2] != null)
                        {
                            // The header always shows when all three challenges resolve. Only the
                            // task row depends on the collapsed flag.
                            AddDailyChallengeItem(nextListPosition);
                            nextListPosition++;

                            if (!dailyChallengeCollapsed)
                            {
                                // Removing first makes AddDailyChallengeTaskItem build a new row,
                                // the only path on which it passes the current data to the row.
                                RemoveDailyChallengeTaskItem();
                                AddDailyChallengeTaskItem(dailyChallengeData, nextListPosition);
                                nextListPosition++;
                            }
                            else
                            {
                                RemoveDailyChallengeTaskItem();
                            }
                        }
                        else
                        {
                            RemoveDailyChallengeItem();
                            RemoveDailyChallengeTaskItem();
                        }
                    }
                    else
                    {
                        RemoveDailyChallengeItem();
                        RemoveDailyChallengeTaskItem();
                    }
                }
                else
                {
                    RemoveDailyChallengeItem();
                    RemoveDailyChallengeTaskItem();
                }
                
                // While the playoff start row shows, the Match Me and bonus game rows below are
                // held back.
                bool isStartPlayoffButtonBeingShown = userData.AllowedToStartPlayoffGame();
                if (isStartPlayoffButtonBeingShown)
                {
                    AddStartPlayoffGameItem(nextListPosition);
                    nextListPosition += 1;
                }
                else
                {
                    RemoveStartPlayoffGameItem();
                }

                // tournament test start
                if (userData.IsUserCurrentlyInTournament())
                {
                    // Marks an event row as placed, so the fallback near the end of the pass does
                    // not add this row a second time.
                    AddBracketTournamentButton(nextListPosition);
                    nextListPosition += 1;
                    prevEventButtonBeingShowed = true;
                }
                else
                {
                    RemoveBracketTournamentButton();
                }
                // tournament test end

                // league buttons start
                if (AppManager.Instance.StorageManager.UserData.LeagueList != null && AppManager.Instance.StorageManager.UserData.LeagueList.ToList().Count > 0)
                {
                    // Counts the incomplete leagues and, among them, the unstarted ones and the
                    // started ones whose home games the user has finished.
                    List<LeagueData> leagueListTemp = AppManager.Instance.StorageManager.UserData.LeagueList.ToList();

                    int numCurrentLeagues = 0;
                    int numUnstartedCurrentLeagues = 0;
                    int numLeaguesUserHasFinishedHomeGames = 0 ;

                    foreach (LeagueData leagueData in leagueListTemp)
                    {
                        if (!leagueData.IsLeagueComplete())
                        {
                            numCurrentLeagues++;

                            if (!leagueData.LeagueStarted)
                            {
                                numUnstartedCurrentLeagues++;
                            }
                            else if (leagueData.HasUserFinishedAllHomeGames())
                            {
                                numLeaguesUserHasFinishedHomeGames++;
                            }
                        }
                    }

                    // When every incomplete league is unstarted or done with its home games, a
                    // single View Leagues row stands for all of them. Otherwise one row is added
                    // for each league that still has home games to play. For example, with 3
                    // incomplete leagues, 1 unstarted and 2 with games left, 1 + 0 is not 3, so
                    // two league rows appear. With no incomplete leagues, neither kind is added or
                    // removed here.
                    if (numCurrentLeagues > 0)
                    {
                        // see if we have more than 1 to present
                        if (numCurrentLeagues == (numUnstartedCurrentLeagues + numLeaguesUserHasFinishedHomeGames))
                        {
                            AddViewLeaguesButton(nextListPosition);
                            nextListPosition += 1;
                            prevEventButtonBeingShowed = true;
                        }
                        else
                        {
                            // The placeholder and the per-league rows are never shown together.
                            RemoveViewLeaguesButton(); // gets rid of placeholder button

                            foreach (LeagueData leagueData in leagueListTemp)
                            {
                                if (!leagueData.IsLeagueComplete() && leagueData.LeagueStarted && !leagueData.HasUserFinishedAllHomeGames())
                                {
                                    // Each league row is keyed by its league ID, so reordering
                                    // leagues moves the existing rows instead of rebuilding them.
                                    AddLeagueButtonForGame(leagueData, nextListPosition);
                                    nextListPosition += 1;
                                    prevEventButtonBeingShowed = true;
                                }
                            }
                        }
                    }
                }
                // league buttons end

                if (myTurnGames.Count == 0)
                {
                    // Match Me shows only when there are no your-turn games, fewer than 20 active
                    // random their-turn games, no search underway, no playoff start row, and fewer
                    // than 4 their-turn games.
                    if (myTurnGames.Count == 0 && active_These.Count < 20 && !bWaitingForOpponent && !isStartPlayoffButtonBeingShown)
                    {
                        if (theirTurnGames.Count < 4)
                        {
                            AddBigStartGameItem(nextListPosition);
                            nextListPosition += 1;
                        }
                        else
                        {
                            RemoveBigStartGameItem();
                        }
                    }
                    else
                    {
                        //don't show the start new game button if waiting for an opponent
                        RemoveBigStartGameItem();
                    }
                }
                else
                {
                    RemoveBigStartGameItem();
                }

                bool bShowStartBonusGameButton = false;
                // The bonus game row needs 4 or more their-turn games, which is the complement of
                // Match Me's limit, plus an owned Bonus Game consumable and permission to start a
                // sim game. For example, 3 their-turn games can show Match Me, while 4 can show
                // the bonus row if one is owned.
                if (myTurnGames.Count == 0 && theirTurnGames.Count > 3 && !bWaitingForOpponent && !isStartPlayoffButtonBeingShown && userData.AllowedToStartSimGame() && userData.ConsumablesOwned.HowManyOwned("Bonus Game") > 0)
                {
                    bShowStartBonusGameButton = true;
                }

                if (bShowStartBonusGameButton)
                {
                    // The bonus row takes the slot where Match Me would otherwise sit.
                    AddBigStartBonusGameItem(nextListPosition);
                    nextListPosition += 1;
                }
                else
                {
                    RemoveBigStartBonusGameItem();
                }

                // The fallback tournament row is added only when no event row was placed and fewer
                // than 3 games wait on the user. Nothing removes it in this branch; the earlier
                // tournament branch removes it when the user is not in a tournament.
                if (prevEventButtonBeingShowed == false && userData.ShouldUserHaveOptionToCompeteFromMainMenu() && myTurnGames.Count < 3)
                {
                    AddBracketTournamentButton(nextListPosition);
                    nextListPosition += 1;
                }

                // show our turn games
                foreach (GameMetaData gameMetaData in myTurnGames)
                {
                    // Tournament, league and prime event simulation games get no row here, and
                    // their opponents are not added to historyOpponents.
                    if (gameMetaData.Matchup != MatchType.TournamentSimulation && gameMetaData.Matchup != MatchType.LeagueSimulation && gameMetaData.Matchup != MatchType.PrimeEventSimulation)
                    {
                        string opponentID;

                        // The opponent is whichever side of the game the logged-in user did not
                        // play.
                        if (gameMetaData.VisitingTeamUserID == AppManager.Instance.StorageManager.UserData.ID)
                        {
                            opponentID = gameMetaData.HomeTeamUserID;
                        }
                        else
                        {
                            opponentID = gameMetaData.VisitingTeamUserID;
                        }

                        int iCurItemPosition = 0;

                        // Handled with the same find, move or create steps as the fixed rows,
                        // except that an existing game row is also updated through
                        // UpdateInProgressItem on every pass.
                        if (table.Find(gameMetaData.ID, ref iCurItemPosition))
                        {
                            if (iCurItemPosition != nextListPosition)
                            {
                                GameObject itemToMove = table.RemoveItemKeepInstance(gameMetaData.ID);
                                // The same instance is reinserted, so the game row keeps its
                                // button state while it changes position.
                                table.InsertItem(itemToMove, nextListPosition, gameMetaData.ID);
                            }

                            UpdateInProgressItem(table.GetItemInstance(gameMetaData.ID), gameMetaData);
                        }
                        else
                        {
                            AddInProgressItem(nextListPosition, gameMetaData);
                        }

                        nextListPosition += 1;
                        // Recording the ID keeps this row from being detached by the loop at the
                        // end of Refresh.
                        currentGameItemIDs.Add(gameMetaData.ID);
                        // The opponent is noted so that history games against them show no Rematch
                        // button.
                        historyOpponents.Add(opponentID);
                    }
                }

                if (theirTurnGames.Count > 0)
                {
                    // The THEIR TURN header is placed after all your-turn rows, even when every
                    // their-turn game is skipped or expired below.
                    AddHeader(Strings.GetString("THEIR TURN"), nextListPosition);
                    nextListPosition += 1;
                }
                else
                {
                    RemoveHeader(Strings.GetString("THEIR TURN"));
                }

                // show their turn games

                foreach (GameMetaData gameMetaData in theirTurnGames)
                {
                    // Games past their expiry for the opponent are sent to ExpireGame with no
                    // callback and get no row in this pass. A row shown earlier for such a game is
                    // detached at the end.
                    if (gameMetaData.ShouldExpireForOpponent())
                    {
                        AppManager.Instance.StorageManager.ExpireGame(gameMetaData, null);
                    }
                    else if (gameMetaData.Matchup != MatchType.TournamentSimulation && gameMetaData.Matchup != MatchType.LeagueSimulation)
                    {
                        // Prime event simulation games are not excluded in this list, unlike the
                        // your-turn list.
                        string opponentID = gameMetaData.VisitingTeamUserID;

                        if (gameMetaData.VisitingTeamUserID == userData.ID)
                        {
                            opponentID = gameMetaData.HomeTeamUserID;
                        }

                        int iCurItemPosition = 0;

                        if (table.Find(gameMetaData.ID, ref iCurItemPosition))
                        {
                            if (iCurItemPosition != nextListPosition)
                            {
                                GameObject itemToMove = table.RemoveItemKeepInstance(gameMetaData.ID);
                                table.InsertItem(itemToMove, nextListPosition, gameMetaData.ID);
                            }

                            UpdateInProgressItem(table.GetItemInstance(gameMetaData.ID), gameMetaData);
                        }
                        else
                        {
                            AddInProgressItem(nextListPosition, gameMetaData);
                        }

                        nextListPosition += 1;
                        currentGameItemIDs.Add(gameMetaData.ID);
                        // tag them so we don't see them again
                        historyOpponents.Add(opponentID);
                        // Slow-opponent analytics are reported on every refresh that shows such a
                        // game, not just once.
                        if (gameMetaData.OpponentHasntPlayedForAtLeastADay())
                        {
                            GameAnalytics.ReportOpponentSlowTurn(gameMetaData);
                        }
                    }
                }

                // manage HISTORY items
                List<GameMetaData> historyGames = sortedGameList.FindAll(x => x.HistoryGame());

                // get top 10 most recently updated
                List<GameMetaData> processThese = null;
                // At most the ten most recently updated history games are shown. For example, with
                // 14 history games, the 4 oldest get no row, and any earlier rows for them are detached.
                if (historyGames.Count() > 10)
                {
                    processThese = historyGames.OrderByDescending(g => g.LastUpdatedTime).ToList().GetRange(0, 10);
                }
                else
                {
                    processThese = historyGames;
                }

                if (processThese.Count > 0)
                {
                    // The HISTORY header appears only when at least one history game is kept by
                    // the limit above.
                    AddHeader(Strings.GetString("HISTORY"), nextListPosition);
                    nextListPosition += 1;
                }
                else
                {
                    RemoveHeader(Strings.GetString("HISTORY"));
                }

                // Captured once. The history loop below does not add to historyOpponents.
                int historyOpponentsCount = historyOpponents.Count;
                string opponentId;

                foreach (GameMetaData gameMetaData in processThese)
                {
                    bool bProhibitRematchButton = false;

                    // Resolves the opponent the same way as the your-turn and their-turn loops do.
                    if (gameMetaData.VisitingTeamUserID == userData.ID)
                    {
                        opponentId = gameMetaData.HomeTeamUserID;
                    }
                    else
                    {
                        opponentId = gameMetaData.VisitingTeamUserID;
                    }

                    for (int i = 0; i < historyOpponentsCount; ++i)
                    {
                        // Any live game against the same opponent blocks Rematch on every history
                        // row for them.
                        if (opponentId == historyOpponents[i])
                        {
                            bProhibitRematchButton = true;
                            break;
                        }
                    }

                    if (_rematchItems.Count > 0)
                    {
                        foreach (GameInProgressItem gip in _rematchItems)
                        {
                            // A pending rematch on this game also blocks its Rematch button until
                            // CleanupDirtyGameInProgressItems drops the cached row.
                            if (gameMetaData == gip.GameMetaData)
                            {
                                // we are already trying to rematch already, prohibit and don't bother searching more
                                bProhibitRematchButton = true;
                                break;
                            }
                        }
                    }

                    int iCurItemPosition = 0;

                    if (table.Find(gameMetaData.ID, ref iCurItemPosition))
                    {
                        if (iCurItemPosition != nextListPosition)
                        {
                            GameObject itemToMove = table.RemoveItemKeepInstance(gameMetaData.ID);
                            table.InsertItem(itemToMove, nextListPosition, gameMetaData.ID);
                        }

                        // History rows receive the prohibit flag on updates too, so a Rematch
                        // button disappears once a new game with that opponent is listed.
                        UpdateInProgressItem(table.GetItemInstance(gameMetaData.ID), gameMetaData, bProhibitRematchButton);
                    }
                    else
                    {
                        // A new history row gets the flag through AddInProgressItem, which also
                        // clears any stale rematch state for this opponent.
                        AddInProgressItem(nextListPosition, gameMetaData, bProhibitRematchButton);
                    }

                    nextListPosition += 1;
                    // Keeps this row from being detached at the end of the pass.
                    currentGameItemIDs.Add(gameMetaData.ID);
                }

                // Show the login streak info (not streak bar)
                if (AppManager.Instance.StorageManager.UserData.MiscUserData.LoginBonusDaysSoFar > 0 &&
                    processThese.Count > 0)
                {
                    // The login streak row sits below the history rows and shows only with at
                    // least one login bonus day and at least one history row.
                    AddLoginStreakTimerItem(nextListPosition);
                    nextListPosition += 1;
                }
                else
                {
                    RemoveLoginStreakTimerItem();
                }
            }

            // Rows for games that are still in the list but were not shown in this pass are detached.
            foreach (string previousID in previousGameItemIDs)
            {
                if (!currentGameItemIDs.Contains(previousID))
                {
                    DetachGameItem(previousID);
                }
            }
        }

        if (helpItem != null)
        {
            // Runs on every refresh, whether or not a game list was loaded.
            helpItem.SetActive(AppManager.Instance.StorageManager.UserData.DoesUserNeedBonusGameHelp());
        }
    }



    /// <summary>
    /// Returns without doing anything when the key is missing, which happens for IDs already
    /// detached in the first loop of Refresh or removed by table.Clear. Game rows are put back in
    /// the pool hidden, and anything else is destroyed.
    /// </summary>
    private void DetachGameItem(string itemID)
    {
        int iCurPosition = 0;
        if (!table.Find(itemID, ref iCurPosition))
        {
            return;
        }

        GameObject itemInstance = table.RemoveItemKeepInstance(itemID);
        if (itemInstance != null)
        {
            GameInProgressItem itemScript = itemInstance.GetComponent<GameInProgressItem>();
            if (itemScript != null)
            {
                gameInProgressItemsPool.Enqueue(itemScript);
                // Deactivated while pooled, so the row neither shows nor takes input until reused.
                itemInstance.SetActive(false);
            }
            else
            {
                Destroy(itemInstance);
            }
        }
    }

    public override void OnExit()
    {

    }

    /// <summary>
    /// Leaves the daily challenge task list expanded on the next Refresh.
    /// </summary>
    public override void SetupMiscVariables()
    {
        dailyChallengeCollapsed = false;
    }

    // Button callbacks
    public void NewGamePressed()
    {
        // debounce the button
        if (!ShellManager.Instance.ProposeClick(this.gameObject.collider))
        {
            return;
        }

        // The sound plays only after the debounce accepts the click. A user who has not tried the
        // tutorial is sent straight to it instead of the new game dialog.
        AppManager.Instance.GameSoundManager.PlayUISlide();

        if (AppManager.Instance.StorageManager.UserData.UserStatData.HasTriedTutorial)
        {
            ShellManager.Instance.ShowStartNewGameDialog(OnStartNewGame);

            GameAnalytics.ReportStartNewGameButtonPressed();
        }
        else
        {
            TutorialGameAction();
        }
    }

    public void OnStartNewGame()
    {
        // refresh the new game UI, we might be waiting on matching someone, so signal that and refresh
        Refresh();
    }

    /// <summary>
    /// Bound by both progression rows and debounced the same way as the new game press.
    /// </summary>
    public void OnShowProgressionInfo()
    {
        // debounce the button
        if (!ShellManager.Instance.ProposeClick(this.gameObject.collider))
        {
            return;
        }

        AppManager.Instance.GameSoundManager.PlayUISlide();
        ShellManager.Instance.ShowProgressionInfoDialog();
    }

    /// <summary>
    /// Reached by name from the tutorial row's button and directly from NewGamePressed. The
    /// tutorial step is reported before the tutorial game starts.
    /// </summary>
    public void TutorialGameAction()
    {
        GameAnalytics.ReportTutorialStepCompleted("Start Game", 1);

        ShellManager.Instance.StartTutorialGame();
    }

    /// <summary>
    /// Reached by name from the Searching row's button. The list is refreshed in
    /// OnCancelMatchingPressed, whatever the outcome.
    /// </summary>
    public void CancelMatchingPressed()
    {
        Debug.Log("Cancel Matching Pressed");

        AppManager.Instance.StorageManager.CancelRandomMatching(OnCancelMatchingPressed);
    }

    /// <summary>
    /// Handler for blue Play buttons. It stores the game and hands it to the shell manager to load.
    /// </summary>
    private void PlayGamePressed(GameMetaData gameMetaData, GameInProgressItem gIPI)
    {
        currentMetaData = gameMetaData;

        AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero);
        ShellManager.Instance.LoadGameForGameplay(currentMetaData);
    }

    /// <summary>
    /// Play and Info presses differ only in the sound played; both load the game.
    /// </summary>
    private void InfoGamePressed(GameMetaData gameMetaData, GameInProgressItem gIPI)
    {
        currentMetaData = gameMetaData;

        AppManager.Instance.GameSoundManager.PlayUIClick();
        ShellManager.Instance.LoadGameForGameplay(currentMetaData);
    }

    /// <summary>
    /// The nudge time is stored in GameOpponentNudges before the server call, so for the next hour
    /// UpdateInProgressItem shows Info for this game whether or not the nudge succeeds. Only the
    /// row found under this game's ID is switched to its nudging state and remembered for OnNudge.
    /// </summary>
    private void NudgePressed(GameMetaData gameMetaData, GameInProgressItem gIPI)
    {
        // debounce the button
        if (!ShellManager.Instance.ProposeClick(this.gameObject.collider))
        {
            return;
        }

        AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero, false, true);
        GameObject gameIP = table.GetItemInstance(gameMetaData.ID);
        if (gameIP != null)
        {
            GameInProgressItem itemPScript = gameIP.GetComponent<GameInProgressItem>();
            itemPScript.ModifyAsNudgeBegins();
            _nudgeItem = itemPScript;
            // Writing by index adds a new entry or overwrites the previous nudge time for this
            // game.
            AppManager.Instance.StorageManager.UserData.GameOpponentNudges[gameMetaData.ID] = AppManager.Instance.StorageManager.CurrentDateTime();
        }

        // The request is sent even when no row was found for the game, in which case OnNudge has
        // no row to restore.
        AppManager.Instance.StorageManager.NudgeOpponent(gameMetaData, OnNudge);
    }

    
    /// <summary>
    /// The success flag is not read. The remembered row always returns to a finished state with
    /// InfoGamePressed bound.
    /// </summary>
    private void OnNudge(bool success)
    {
        if (_nudgeItem != null)
        {
            _nudgeItem.ModifyAsNudgeCompletes(InfoGamePressed);
            _nudgeItem = null;
        }
    }

    //This is for the temp rematch button, which really doesn't deal with existing gmd's
    private List<GameInProgressItem> GetAllRematchGamesInProgressAgainst(string opponentID)
    {
        // Scans every table row and keeps the game rows whose game is a history game against this
        // opponent with rematch allowed, so all Rematch buttons for that opponent can be switched
        // together.
        List<GameInProgressItem> items = new List<GameInProgressItem>();
        for (int i = 0; i < table.GetItemsCount(); ++i)
        {
            GameObject itemInstance = table.GetItemInstance(table.GetItemId(i));
            if (itemInstance != null)
            {
                GameInProgressItem itemScript = itemInstance.GetComponent<GameInProgressItem>();
                if (itemScript != null && itemScript.GameMetaData.OpponentID(AppManager.Instance.StorageManager.UserData.ID) == opponentID && itemScript.GameMetaData.HistoryGame() && itemScript.GameMetaData.IsRematchAllowed())
                {
                    items.Add(itemScript);
                }
            }
        }       
        return items;
    }
    
    /// <summary>
    /// Every history row against the opponent is put into the rematch-in-progress state and cached
    /// in _rematchItems. A Facebook or regular rematch is then requested with OnRematch as the
    /// callback. For Facebook matches the user's own name is passed first and the opponent's
    /// second, whichever side the user played.
    /// </summary>
    private void RematchGamePressed(GameMetaData gameMetaData, GameInProgressItem gIPI)
    {
        // debounce the button
        if (!ShellManager.Instance.ProposeClick(this.gameObject.collider))
        {
            return;
        }

        AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero);

        //the aim here is to find all items that involve the prospective opponent and hide the Rematch buttons on them while a current game is in progress
        List<GameInProgressItem> items = GetAllRematchGamesInProgressAgainst(gameMetaData.OpponentID(AppManager.Instance.StorageManager.UserData.ID));
        //cache these items because they might redraw from the normal return to the table refresh for new games between Main Menu exit and re-enter
        if (items != null)
        {
            foreach (GameInProgressItem item in items)
            {
                item.ModifyAsRematchBegins();
            }
            // The cache outlives the rows' current placement, because Refresh may move or rebuild
            // them before OnRematch arrives.
            _rematchItems.AddRange(items);
        }

        if (gameMetaData.IsFacebookMatch)
        {
            if (gameMetaData.VisitingTeamUserID == AppManager.Instance.StorageManager.UserData.ID)
            {
                ShellManager.Instance.StartFacebookRematchGame(gameMetaData.OpponentID(AppManager.Instance.StorageManager.UserData.ID), gameMetaData.VisitingTeamFacebookName, gameMetaData.HomeTeamFacebookName, OnRematch);
            }
            else
            {
                ShellManager.Instance.StartFacebookRematchGame(gameMetaData.OpponentID(AppManager.Instance.StorageManager.UserData.ID), gameMetaData.HomeTeamFacebookName, gameMetaData.VisitingTeamFacebookName, OnRematch);
            }
        }
        else
        {
            ShellManager.Instance.StartRematchGame(gameMetaData.OpponentID(AppManager.Instance.StorageManager.UserData.ID), OnRematch);
        }
    }

    /// <summary>
    /// Runs whether or not the rematch succeeded. Refresh comes first. Then each cached rematch row
    /// against this opponent is switched to its completed state with InfoGamePressed, and the
    /// opponent is recorded, so the next new row against them clears the cache through
    /// CleanupDirtyGameInProgressItems.
    /// </summary>
    public void OnRematch(bool success, string opponentID)
    {

        // Refreshing first lets the new game row appear before the old rows are switched over.
        Refresh();

        //Now find all the items that were involved in this game previously and swap the "N" in progress button for a Rematch one
        if (_rematchItems.Count > 0)
        {
            foreach (GameInProgressItem item in _rematchItems)
            {
                //If we find a match on an item item in the pool and a game that we just tried to rematch a prospective opponent on
                if (item.GameMetaData.OpponentID(AppManager.Instance.StorageManager.UserData.ID) == opponentID)
                {
                    item.ModifyAsRematchCompletes(InfoGamePressed);
                }
            }
        }

        //And remember who we just played/created against. We need this to know which items to NOT show Rematch on (because one is already in progress)
        _rematchedOpponents.Add(opponentID);
    }

    public void OnCancelMatchingPressed(bool status)
    {
        Refresh();
    }

    /// <summary>
    /// Only raises the storage manager's RefreshRequested flag, whatever the success value.
    /// </summary>
    private void OnSaveGame(bool success)
    {
        AppManager.Instance.StorageManager.RefreshRequested = true;
    }

    /// <summary>
    /// Refresh runs right after the request is sent, before OnFindRandomMatchViaMatchMe reports a
    /// result.
    /// </summary>
    public void MatchMeButtonPressed()
    {
        // go ahead and play the match me transition splash, and other matchme specific sounds as well
        AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero);

        // show net progress kinda moot this point is it?
        NetworkPopupsManager.Instance.ShowNetworkProgress();

        // The network progress shown above stays up until the callback loads a game or hides it.
        AppManager.Instance.StorageManager.FindRandomMatch(OnFindRandomMatchViaMatchMe);

        GameAnalytics.ReportMatchMeButtonPressed();

        Refresh();
    }

    /// <summary>
    /// Spends one Bonus Game consumable, and OnUseBonusGame starts the sim game on success. Refresh
    /// runs immediately, before the consumable result arrives.
    /// </summary>
    public void QuickStartBonusGameButtonPressed()
    {
        AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero);
        NetworkPopupsManager.Instance.ShowNetworkProgress();

        AppManager.Instance.StorageManager.UseConsumable("Bonus Game", OnUseBonusGame);

        Refresh();
    }

    /// <summary>
    /// HasTriedABonusGame is set and saved once, on the first successful use. The progress popup
    /// shown by the press is hidden here only on failure; later errors are handled in
    /// OnStartSimGame.
    /// </summary>
    public void OnUseBonusGame(bool bSuccess)
    {
        if (bSuccess)
        {
            if (!AppManager.Instance.StorageManager.UserData.UserStatData.HasTriedABonusGame)
            {
                AppManager.Instance.StorageManager.UserData.UserStatData.HasTriedABonusGame = true;

                AppManager.Instance.StorageManager.SaveUserStatsData();
            }

            // The network progress stays up while the sim game is requested.
            ShellManager.Instance.StartFullSimGame(OnStartSimGame);
        }
        else
        {
            NetworkPopupsManager.Instance.HideNetworkProgress();
        }
    }

    /// <summary>
    /// A null result and an error both hide the progress popup, but only an error shows a dialog.
    /// On success the popup is not hidden here while the game loads.
    /// </summary>
    public void OnStartSimGame(StartGameParams pars)
    {
        if (pars == null)
        {
            Debug.Log("Should not happen...");
            NetworkPopupsManager.Instance.HideNetworkProgress();
        }
        else if (pars.Error == false)
        {
            // The started game's data is converted to metadata and kept as currentMetaData before
            // loading.
            currentMetaData = pars.GameData.ToMetaData();
            ShellManager.Instance.LoadGameForGameplay(currentMetaData);
        }
        else
        {
            NetworkPopupsManager.Instance.HideNetworkProgress();
            Debug.Log("ERROR: " + pars.ErrorDescription);
            ShellManager.Instance.ShowErrorMessageDialog(pars.ErrorDescription, null);
        }
    }

    /// <summary>
    /// Also the retry target that OnStartPlayoffGame hands to the network retry popup.
    /// </summary>
    public void StartPlayoffGameButtonPressed()
    {
        AppManager.Instance.GameSoundManager.PlayHitBall(Vector3.zero);
        NetworkPopupsManager.Instance.ShowNetworkProgress();

        ShellManager.Instance.StartPlayoffGame(OnStartPlayoffGame);
    }

    /// <summary>
    /// Non-null data loads the matched game at once. Null hides the progress popup and asks the
    /// shell manager to refresh the main menu.
    /// </summary>
    public void OnFindRandomMatchViaMatchMe(GameData gameData)
    {
        if (gameData != null)
        {
            Debug.Log("Found random opponent to play, loading the game...");

            ShellManager.Instance.LoadGameForGameplay(gameData.ToMetaData());
        }
        else
        {
            NetworkPopupsManager.Instance.HideNetworkProgress();
            Debug.Log("Waiting for an opponent.");

            // refresh the new game UI, we might be waiting on matching someone, so signal that and refresh
            ShellManager.Instance.RefreshMainMenu();
        }
    }

    /// <summary>
    /// Bound by each league row. An error is only logged, after its description passes through
    /// Strings.GetString, and no dialog is shown.
    /// </summary>
    public void OnNewLeagueGameReadyToGo(StartGameParams pars)
    {
        if (pars == null)
        {
            Debug.Log("Should not happen..Top of OnLeagueGameReadyToGo.");
            NetworkPopupsManager.Instance.HideNetworkProgress();
        }
        else if (pars.Error == false)
        {
            ShellManager.Instance.LoadGameForGameplay(pars.GameData.ToMetaData());
        }
        else
        {
            Debug.Log(Strings.GetString(pars.ErrorDescription)); // consider putting this string in the localized strings file
            NetworkPopupsManager.Instance.HideNetworkProgress();
        }
    }

    public void OnContinueExistingLeagueGame(GameMetaData gmd)
    {
        // Bound by each league row for a league game that already exists, which is loaded
        // directly.
        ShellManager.Instance.LoadGameForGameplay(gmd);
    }

    /// <summary>
    /// A failed start offers a retry that repeats StartPlayoffGameButtonPressed, including its
    /// sound and progress popup.
    /// </summary>
    public void OnStartPlayoffGame(GameData gameData)
    {
        if (gameData != null)
        {
            ShellManager.Instance.LoadGameForGameplay(gameData.ToMetaData());
        }
        else
        {
            NetworkPopupsManager.Instance.HideNetworkProgress();
            NetworkPopupsManager.Instance.ShowNetworkRetry(StartPlayoffGameButtonPressed);
        }
    }

    /// <summary>
    /// A device-only login is sent through the connect flow, and any other login type starts a game
    /// with a friend. The click sound plays in both branches.
    /// </summary>
    public void FacebookPressed()
    {
        Debug.Log("Find your friends pressed in main menu...");

        if (AppManager.Instance.StorageManager.GetLoginType() == StorageManagerLoginType.Device)
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();

            // user needs to go through facebook connect process
            Debug.Log("Need to login into Facebook account...");
            ShellManager.Instance.FacebookConnect(true);
        }
        else
        {
            AppManager.Instance.GameSoundManager.PlayUIClick();

            Debug.Log("Starting game with facebook friend");
            ShellManager.Instance.StartGameWithFacebookFriend();
        }
    }

    /// <summary>
    /// Uses the store's own Get More Games screen when supported. Otherwise a "more_games"
    /// placement ad is shown only to users who have never paid, or in debug builds; in any other
    /// case the press does nothing.
    /// </summary>
    public void GetMoreGamesPressed()
    {
        if (AIAP_Wrapper.Instance.IsSupported(StoreCapability.Get_More_Games))
        {
            AIAP_Wrapper.Instance.LauchGetMoreGames();
        }
        else if (AppManager.Instance.StorageManager.UserData.HasMonetizedCount == 0 || ADebug.IsBuildDebug())// no monetize on shell launches then request an ad
        {
            AAds_Wrapper.Instance.ShowPlacementAd("more_games");
        }
    }

    /// <summary>
    /// Bound by the more stuff row as its free gold handler. It opens the free stuff dialog.
    /// </summary>
    public void FreeGoldPressed()
    {
        AppManager.Instance.GameSoundManager.PlayUIClick();
        ShellManager.Instance.ShowDialogGetFreeStuff();
    }
}
