/*
 * Lists the bracket tournaments the user may enter and starts one when its item is chosen. Set
 * walks sort indices from 1 to the tournament count and keeps each tournament whose division range
 * contains the user's effective division. For each one it instantiates a list item, which calls
 * back into JoinTournament. JoinTournament shows network progress, requests the start and, when
 * done, refreshes the main menu and closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogSinglePlayerTournamentInfo : UIDialog
{

    public UIVTable TournamentsTable;
    public GameObject SinglePlayerTournametItemPrefab;

    /// <summary>
    /// The next insertion slot in the table. Set resets it to 0, and AddBracketTournamentItem
    /// advances it by one for each item.
    /// </summary>
    private int listPosition;

    #region Overrides
    #endregion

    #region Public Methods

    public void Set()
    {
        List<BracketTournament> tournaments = AppManager.Instance.StorageManager.Configuration.BracketTournaments.Tournaments;
        int sortIndexCount = 1;
        int tournamentsCount = (tournaments != null) ? tournaments.Count : 0;
        listPosition = 0;
        // Sort indices are treated as 1-based, so a tournament whose sort index falls outside
        // 1..Count is not listed, and an index with no tournament is skipped by the null check.
        for (; sortIndexCount <= tournamentsCount; ++sortIndexCount)
        {
            BracketTournament bracketTournament =
                AppManager.Instance.StorageManager.Configuration.BracketTournaments.GetBySortIndex(sortIndexCount);
            // The range check is inclusive: with min 2, max 5 and user division 5, the tournament
            // is shown.
            if (bracketTournament != null &&
                bracketTournament.MinDivisionRankAllowedToEnter <=
                AppManager.Instance.StorageManager.UserData.GetEffectiveProgressionDivisionForCompetitions() &&
                bracketTournament.MaxDivisionRankAllowedToEnter >=
                AppManager.Instance.StorageManager.UserData.GetEffectiveProgressionDivisionForCompetitions())
            {
                AddBracketTournamentItem(bracketTournament);
            }
        }
    }

    public void CancelAction()
    {
        AppManager.Instance.GameSoundManager.PlayUISlide();

        Close();
    }

    private void AddBracketTournamentItem(BracketTournament bracketTournament)
    {
        GameObject createdItem = (GameObject) Instantiate(SinglePlayerTournametItemPrefab);
        if (createdItem != null)
        {
            TournamentsTable.InsertItem(createdItem, listPosition++, null);
            SinglePlayerTournamentItem singlePlayerTournamentItem = createdItem.GetComponent<SinglePlayerTournamentItem>();
            singlePlayerTournamentItem.Set(bracketTournament,
                new System.Action<BracketTournament>(JoinTournament));
            SetForwardEventsTarget(createdItem, TournamentsTable.gameObject);
        }
    }
    
    private void JoinTournament(BracketTournament bracketTournament)
    {
        NetworkPopupsManager.Instance.ShowNetworkProgress();
        AppManager.Instance.StorageManager.StartSinglePlayerTournament(bracketTournament,
            (bool status) =>
            {
                // The refresh, Close and hiding the progress happen whether or not the start
                // succeeded, and only the analytics report depends on status.
                if (status)
                {
                    GameAnalytics.ReportCurrencySpentOnAnItem(bracketTournament.EntryFeeCurrencyType == "HARD", 
                        bracketTournament.EntryFeeAmount, bracketTournament.Name, "Tournament");
                }
                ShellManager.Instance.RefreshMainMenuAfterUserJoinsTournament();
                Close();
                NetworkPopupsManager.Instance.HideNetworkProgress();
            });
    }
    #endregion
}
