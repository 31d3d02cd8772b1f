/*
 * Chooses which players the store offers. It keeps a free-agent list that is rebuilt once it is
 * older than 18 hours, using star targets taken from the user's current roster. It also draws
 * players from draft picks by weighted star tiers and draws mystery-box rewards by weighted
 * ranges. The free-agent and draft-pick searches scan the whole StorageManager.PlayerDataList,
 * match star ratings by exact float equality, and skip anyone IsPlayerAlreadyOnThisUsersRoster
 * reports as on the roster or the inactive list. Trade checks convert the user's inactive players
 * upward through per-half-star exchange counts from the configuration. The free-agent list lives
 * in UserData.FreeAgentData and is written back through SaveFreeAgentData;
 * EnsureFreeAgentsGoodEnough does nothing until GetFreeAgentIds has created that data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Keeps no per-user state of its own: apart from the constants below, every method reads and
/// writes through AppManager.Instance.StorageManager, so results change as the roster, inactive
/// list and configuration change.
/// </summary>
public class StoreManager
{
    /// <summary>
    /// Used by GetPlayersFromDraftPickWithoutDuplicates: the first two duplicate draws are thrown
    /// away and redrawn, and any duplicate after that is kept.
    /// </summary>
    private const int MAX_DUPLICATES_ENCOUNTERED_LIMIT = 2;

    /// <summary>
    /// 18 * 3,600,000 = 64,800,000 ms; GetFreeAgentIds rebuilds the list only when the elapsed time
    /// is strictly greater than this.
    /// </summary>
    private int TIME_FOR_A_NEW_LIST_IN_MILLISECONDS = (18 * 3600000); //  18 hours
    /// <summary>
    /// Sentinel meaning "no star override", compared by exact float inequality in the trade
    /// methods; any other value, including 0, counts as a real override.
    /// </summary>
    private float NO_STAR_OVERRIDE_VALUE = -1f;
    /// <summary>
    /// Passed as the target ID by GetListOfWhoImTradingForADraftPick, which always supplies a star
    /// override along with it.
    /// </summary>
    private string NOT_A_REAL_PLAYER_ID = "-1";        // this is done so that the -1.0 star player is not in any players roster


    public StoreManager()
    {
    }

    /// <summary>
    /// Returns the first configured cost whose Stars exactly equals the player's OverallRating, or
    /// null when no entry matches (for example a 3.25 rating when only half-star entries exist).
    /// </summary>
    public FreeAgentCost GetFreeAgentCost(PlayerData playerData)
    {
        FreeAgentCost freeAgentCost = null;
        for (int i = 0; i < AppManager.Instance.StorageManager.Configuration.FreeAgentCosts.Items.Length; i++)
        {
            if (AppManager.Instance.StorageManager.Configuration.FreeAgentCosts.Items[i].Stars == playerData.OverallRating)
            {
                freeAgentCost = AppManager.Instance.StorageManager.Configuration.FreeAgentCosts.Items[i];
                break;
            }
        }

        return freeAgentCost;
    }

    /// <summary>
    /// Returns the free agents offered to the user. A stored list younger than 18 hours is reused
    /// after roster members are filtered out; otherwise a new list of up to eight IDs is built (two
    /// starters, one reliever, five hitters), stamped and saved.
    /// </summary>
    public List<string> GetFreeAgentIds()
    {
        List<string> lstPlayerIDsToReturn = new List<string>();
        // Set when there is no stored data, the stored stamp is unusable, or the stamp is too old;
        // any of these leads to a rebuild.
        bool bGenerateNewListBecauseTimeHasPassed = false;

        FreeAgentData fad = AppManager.Instance.StorageManager.UserData.FreeAgentData;

        // First call for this user: the FreeAgentData object is created here so the rebuild below
        // has somewhere to write its IDs and time stamp.
        if (fad == null)
        {
            bGenerateNewListBecauseTimeHasPassed = true;
            AppManager.Instance.StorageManager.UserData.FreeAgentData = new FreeAgentData();
        }
        else
        {
            DateTime dtNowUTC;
            // Picks the clock used for the age check; when the login type is NONE the local UTC
            // clock is used instead of the storage clock.
            if (zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE)
            {
                // this only happens when running on PC in unity editor
                dtNowUTC = System.DateTime.UtcNow;
            }
            else
            {
                dtNowUTC = AppManager.Instance.StorageManager.CurrentDateTime();
            }

            // A stamp earlier than 2014, such as a default DateTime of year 1, is treated as never
            // set and forces a rebuild instead of a time comparison.
            if (fad.lastUpdated.Year < 2014)
            {
                bGenerateNewListBecauseTimeHasPassed = true;
            }
            else
            {
                // If the chosen clock is behind the stored stamp the span is negative, the
                // threshold is not crossed, and the old list is kept.
                TimeSpan ts = dtNowUTC.Subtract(fad.lastUpdated);
                if (ts.TotalMilliseconds > TIME_FOR_A_NEW_LIST_IN_MILLISECONDS)
                {
                    bGenerateNewListBecauseTimeHasPassed = true;
                }
            }
        }

        // Each category first derives a target star level from the roster, and searches only when
        // the configuration prices that level. A category whose level is not priced, or whose
        // search finds nobody, adds no ID, so the list can hold fewer than eight entries.
        if (bGenerateNewListBecauseTimeHasPassed)
        {
            float fStarsForPlayerCandidatesList;
            string strPlayerIDToExclude = null;
            List<EPlayerPosition> lstSearchPositions = new List<EPlayerPosition>();

            // pitchers
            fStarsForPlayerCandidatesList = ComputeAppropiateStarsForFreeAgentPitcherFromUsersCurrentRoster(true);
            if (IsThisALegalStarValueForAFreeAgent(fStarsForPlayerCandidatesList))
            {
                // The first starter search excludes nobody; its result is then passed to the
                // second search so the two starters differ whenever another candidate exists.
                strPlayerIDToExclude = FindRandomFreeAgentPitcherAtGivenStarLevel(fStarsForPlayerCandidatesList, true, null);
                if (strPlayerIDToExclude != null)
                {
                    lstPlayerIDsToReturn.Add(strPlayerIDToExclude);
                }

                // If the first search returned null, null is passed here and nothing is excluded;
                // with no candidates at this level the second search returns null as well.
                strPlayerIDToExclude = FindRandomFreeAgentPitcherAtGivenStarLevel(fStarsForPlayerCandidatesList, true, strPlayerIDToExclude);
                if (strPlayerIDToExclude != null)
                {
                    lstPlayerIDsToReturn.Add(strPlayerIDToExclude);
                }
            }

            // Only one reliever is picked, and strPlayerIDToExclude is overwritten with it (or
            // with null), so the value it carried from the starters is gone.
            fStarsForPlayerCandidatesList = ComputeAppropiateStarsForFreeAgentPitcherFromUsersCurrentRoster(false);
            if (IsThisALegalStarValueForAFreeAgent(fStarsForPlayerCandidatesList))
            {
                strPlayerIDToExclude = FindRandomFreeAgentPitcherAtGivenStarLevel(fStarsForPlayerCandidatesList, false, null);
                if (strPlayerIDToExclude != null)
                {
                    lstPlayerIDsToReturn.Add(strPlayerIDToExclude);
                }

            }

            // hitters
            lstSearchPositions.Add(EPlayerPosition.Outfield);
            // Two generic Outfield entries come first; indices 0 and 1 of this list are both
            // outfield searches, which the exclusion at i == 1 relies on.
            lstSearchPositions.Add(EPlayerPosition.Outfield);

            // Unity's float Random.Range includes both ends, so a roll below 0.5 (about half the
            // time) picks first base and the rest pick third base.
            float fRand = UnityEngine.Random.Range(0f, 1f);
            if (fRand < 0.5f)
            {
                lstSearchPositions.Add(EPlayerPosition.FirstBase);
            }
            else
            {
                lstSearchPositions.Add(EPlayerPosition.ThirdBase);
            }

            // Splits the roll into roughly thirds; each outcome adds two infield or catcher
            // positions, so the list always ends with exactly five entries.
            fRand = UnityEngine.Random.Range(0f, 1f);
            if (fRand < 0.33f)
            {
                lstSearchPositions.Add(EPlayerPosition.SecondBase);
                lstSearchPositions.Add(EPlayerPosition.Shortstop);
            }
            else if (fRand < 0.67f)
            {
                lstSearchPositions.Add(EPlayerPosition.SecondBase);
                lstSearchPositions.Add(EPlayerPosition.Catcher);
            }
            else
            {
                lstSearchPositions.Add(EPlayerPosition.Shortstop);
                lstSearchPositions.Add(EPlayerPosition.Catcher);
            }

            // Runs over the five search positions; each derives its own target star level from the
            // matching roster slots.
            for (int i = 0; i < 5; i++)
            {
                fStarsForPlayerCandidatesList = ComputeAppropiateStarsForFreeAgentHitterAtGivenPositionFromUsersCurrentRoster(lstSearchPositions[i]);
                if (IsThisALegalStarValueForAFreeAgent(fStarsForPlayerCandidatesList))
                {
                    string strIDOfPlayerToExclude;
                    // At i == 1 the second outfield search excludes the ID found at i == 0. Both
                    // entries are Outfield and so get the same target level: when i == 0 was
                    // skipped as unpriced, i == 1 is skipped too, so the excluded ID is always the
                    // first outfielder's or null.
                    if (i == 1)
                    {
                        strIDOfPlayerToExclude = strPlayerIDToExclude;
                    }
                    else
                    {
                        strIDOfPlayerToExclude = null;
                    }
                    // strPlayerIDToExclude is overwritten on every searched position, which is why
                    // only the i == 1 step reads it.
                    strPlayerIDToExclude = FindRandomFreeAgentHitterAtGivenPositionAndStarLevel(lstSearchPositions[i], fStarsForPlayerCandidatesList, strIDOfPlayerToExclude);

                    if (strPlayerIDToExclude != null)
                    {
                        lstPlayerIDsToReturn.Add(strPlayerIDToExclude);
                    }
                }
            }

            // The stamp comes from the storage clock even when the age check above used the local
            // UTC clock.
            AppManager.Instance.StorageManager.UserData.FreeAgentData.lastUpdated = AppManager.Instance.StorageManager.CurrentDateTime();
            // The same List instance is stored and returned, so changes a caller makes to the
            // returned list also change the stored free-agent IDs.
            AppManager.Instance.StorageManager.UserData.FreeAgentData.PlayerIds = lstPlayerIDsToReturn;

            AppManager.Instance.StorageManager.SaveFreeAgentData();
        }
        else
        {
            // list must be valid. return it
            lstPlayerIDsToReturn.AddRange(fad.PlayerIds);

            if (lstPlayerIDsToReturn != null)
            {
                int iCount = lstPlayerIDsToReturn.Count;
                // Walks backwards so RemoveAt does not shift entries that have not been visited
                // yet. Only the returned copy is filtered; the stored list keeps every ID until
                // the next rebuild or until EnsureFreeAgentsGoodEnough saves a change.
                for (int i = (iCount - 1); i >= 0; i--)
                {
                    PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(lstPlayerIDsToReturn[i]);
                    if (IsPlayerAlreadyOnThisUsersRoster(pd.ID))
                    {
                        lstPlayerIDsToReturn.RemoveAt(i);
                    }
                }
            }
        }

        return lstPlayerIDsToReturn;
    }

    /// <summary>
    /// Keeps the stored free-agent list in step with the roster. It drops players the user now
    /// owns, and when the roster has improved it replaces listed players whose rating is below the
    /// new target level. It saves only if something changed, and it leaves lastUpdated alone, so
    /// the 18-hour rebuild window is not reset.
    /// </summary>
    public void EnsureFreeAgentsGoodEnough()
    {
        List<string> lstPlayerIDsToReturn = new List<string>();
        FreeAgentData fad = AppManager.Instance.StorageManager.UserData.FreeAgentData;

        if (fad == null)
        {
            // not ready yet
            return;
        }

        // Works on a copy of the stored IDs; the stored list is replaced only at the end, and only
        // when bWeChangedSomething is set.
        lstPlayerIDsToReturn.AddRange(fad.PlayerIds);

        bool bWeChangedSomething = false;

        if (lstPlayerIDsToReturn != null)
        {
            int iCount = lstPlayerIDsToReturn.Count;
            // First pass, run backwards: drops every player who is already on the roster or
            // inactive list, the same filter GetFreeAgentIds applies when it returns a cached
            // list.
            for (int i = (iCount - 1); i >= 0; i--)
            {
                PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(lstPlayerIDsToReturn[i]);
                if (IsPlayerAlreadyOnThisUsersRoster(pd.ID))
                {
                    lstPlayerIDsToReturn.RemoveAt(i);
                    bWeChangedSomething = true;
                }
            }
        }



        int iCountOfPlayerList = lstPlayerIDsToReturn.Count;

        // Second pass, run backwards from the end. Replacements are appended past index i and are
        // never revisited, because i only decreases; RemoveAt(i) never moves the entries below i
        // that are still to be visited.
        for (int i = (iCountOfPlayerList - 1); i >= 0; i--)
        {
            PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(lstPlayerIDsToReturn[i]);
            if (pd.IsBatter())
            {
                // the player is a batter
                float fStarsForReplacementPlayer = ComputeAppropiateStarsForFreeAgentHitterAtGivenPositionFromUsersCurrentRoster(pd.PlayerPosition);
                // Replaces a batter only when the target for his position is a priced level and is
                // strictly higher. Example: a listed 2.5-star shortstop facing a roster target of
                // 3.0 is removed; a target of 2.5 keeps him.
                if (IsThisALegalStarValueForAFreeAgent(fStarsForReplacementPlayer) && (fStarsForReplacementPlayer > pd.OverallRating))
                {
                    // this player should be replaced
                    lstPlayerIDsToReturn.RemoveAt(i);
                    bWeChangedSomething = true;
                    bool bShouldAddNewPlayer = true;
                    // For any outfield position, a replacement is added only if no other
                    // outfielder remains in the list. An outfielder removed here may therefore
                    // leave no replacement when a second outfielder is still listed.
                    if (pd.PlayerPosition == EPlayerPosition.Outfield || pd.PlayerPosition == EPlayerPosition.LeftField || pd.PlayerPosition == EPlayerPosition.RightField || pd.PlayerPosition == EPlayerPosition.CenterField)
                    {
                        // check to see if there is an outfielder in the list already before adding a new outfielder
                        for (int j = 0; j < lstPlayerIDsToReturn.Count; j++)
                        {
                            PlayerData playerInListData = AppManager.Instance.StorageManager.PlayerDataList.getByID(lstPlayerIDsToReturn[j]);
                            if (playerInListData.PlayerPosition == EPlayerPosition.Outfield || playerInListData.PlayerPosition == EPlayerPosition.LeftField || playerInListData.PlayerPosition == EPlayerPosition.RightField || playerInListData.PlayerPosition == EPlayerPosition.CenterField)
                            {
                                bShouldAddNewPlayer = false;
                                break;
                            }
                        }
                    }

                    if (bShouldAddNewPlayer)
                    {
                        // Searches at the removed player's own position and at the new target
                        // level; the search matches a generic Outfield position against the
                        // specific field positions and the reverse.
                        string strPlayerIDForNewOutfielder = FindRandomFreeAgentHitterAtGivenPositionAndStarLevel(pd.PlayerPosition, fStarsForReplacementPlayer, null);
                        if (strPlayerIDForNewOutfielder != null)
                        {
                            lstPlayerIDsToReturn.Add(strPlayerIDForNewOutfielder);
                        }
                    }
                }
            }
            else if (pd.PlayerPosition == EPlayerPosition.Starter)
            {
                // looking for a new starter?
                float fStarsForReplacementPlayer = ComputeAppropiateStarsForFreeAgentPitcherFromUsersCurrentRoster(true);

                // Starters use the same rule against the starter target derived from SP1..SP5; the
                // replacement is skipped if another starter is still in the list.
                if (IsThisALegalStarValueForAFreeAgent(fStarsForReplacementPlayer) && (fStarsForReplacementPlayer > pd.OverallRating))
                {
                    bool bShouldAddNewPlayer = true;
                    // this player should be replaced
                    lstPlayerIDsToReturn.RemoveAt(i);
                    bWeChangedSomething = true;
                    // check to see if there is a starter in the list already before adding a new starter
                    for (int j = 0; j < lstPlayerIDsToReturn.Count; j++)
                    {
                        PlayerData playerInListData = AppManager.Instance.StorageManager.PlayerDataList.getByID(lstPlayerIDsToReturn[j]);
                        // Any remaining starter blocks the replacement, so the list keeps at most
                        // the starters it already had after an upgrade.
                        if (playerInListData.PlayerPosition == EPlayerPosition.Starter)
                        {
                            bShouldAddNewPlayer = false;
                            break;
                        }
                    }

                    if (bShouldAddNewPlayer)
                    {
                        string strPlayerIDForNewReliever = FindRandomFreeAgentPitcherAtGivenStarLevel(fStarsForReplacementPlayer, true, null);
                        if (strPlayerIDForNewReliever != null)
                        {
                            lstPlayerIDsToReturn.Add(strPlayerIDForNewReliever);
                        }
                    }
                }
            }
            else
            {
                // looking for a new reliever?
                float fStarsForReplacementPlayer = ComputeAppropiateStarsForFreeAgentPitcherFromUsersCurrentRoster(false);

                // Every non-batter that is not a Starter lands in this branch and is compared
                // against the reliever target from the relief roster slots.
                if (IsThisALegalStarValueForAFreeAgent(fStarsForReplacementPlayer) && (fStarsForReplacementPlayer > pd.OverallRating))
                {
                    // this player should be replaced
                    bool bShouldAddNewPlayer = true;
                    lstPlayerIDsToReturn.RemoveAt(i);
                    bWeChangedSomething = true;
                    // check to see if there is a reliever of the same position in the list already before adding a new reliever
                    for (int j = 0; j < lstPlayerIDsToReturn.Count; j++)
                    {
                        PlayerData playerInListData = AppManager.Instance.StorageManager.PlayerDataList.getByID(lstPlayerIDsToReturn[j]);
                        // Relievers block a replacement only when one with exactly the same
                        // position (long, middle or short relief) is still in the list.
                        if (playerInListData.PlayerPosition == pd.PlayerPosition)
                        {
                            bShouldAddNewPlayer = false;
                            break;
                        }
                    }

                    if (bShouldAddNewPlayer)
                    {
                        string strPlayerIDForNewReliever = FindRandomFreeAgentPitcherAtGivenStarLevel(fStarsForReplacementPlayer, false, null);
                        if (strPlayerIDForNewReliever != null)
                        {
                            lstPlayerIDsToReturn.Add(strPlayerIDForNewReliever);
                        }
                    }
                }
            }
        }

        // Writes back the trimmed or upgraded list and saves; lastUpdated is not touched here.
        if (bWeChangedSomething)
        {
            AppManager.Instance.StorageManager.UserData.FreeAgentData.PlayerIds = lstPlayerIDsToReturn;
            AppManager.Instance.StorageManager.SaveFreeAgentData();
        }
    }


    /// <summary>
    /// Derives the target star level for a free-agent pitcher from the user's rotation (SP1..SP5)
    /// or bullpen (LongRelief..Closer): the slots' average is rounded down to a half star, then
    /// raised half a star unless it is already 5.
    /// </summary>
    public float ComputeAppropiateStarsForFreeAgentPitcherFromUsersCurrentRoster(bool bStarter)
    {
        float fComputedAverage = 1f;
        float fPlayerTotal = 0f;

        ERosterPositionType iStart, iEnd;
        if (bStarter)
        {
            iStart = ERosterPositionType.SP1;
            iEnd = ERosterPositionType.SP5;
        }
        else
        {
            iStart = ERosterPositionType.LongRelief;
            iEnd = ERosterPositionType.Closer;
        }

        // Iterates the roster enum in numeric order, so every slot whose value lies between the
        // two bounds is included, and each slot's player is looked up by ID.
        for (ERosterPositionType rosterPosition = iStart; rosterPosition <= iEnd; rosterPosition++)
        {
            PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.StorageManager.UserData.RosterData.GetID(rosterPosition));
            fPlayerTotal += playerData.OverallRating;
        }

        float fPlayerSummedX2 = fPlayerTotal * 2f;

        // The divisor is 5 for both the rotation and the bullpen range.
        float fDividedByNumberOfStarters = fPlayerSummedX2 / 5f;

        // Doubling, flooring and halving rounds down to a half star. Example: ratings 3, 3, 3.5,
        // 2.5 and 4 sum to 16; 32 / 5 = 6.4, floored to 6, gives 3.0.
        fComputedAverage = Mathf.Floor(fDividedByNumberOfStarters) * 0.5f;

        // In that example 3.0 is below 5 and becomes 3.5. A full 5-star rotation gives 50 / 5 =
        // 10, so 5.0, and is left unchanged.
        if (fComputedAverage < 5f)
        {
            fComputedAverage += 0.5f;
        }

        return fComputedAverage;
    }

    /// <summary>
    /// Picks a uniformly random active pitcher rated exactly fStars who is not on the roster or the
    /// inactive list. A starter search accepts only Starter; a reliever search accepts long, middle
    /// and short relief. Returns null when no one qualifies.
    /// </summary>
    public string FindRandomFreeAgentPitcherAtGivenStarLevel(float fStars, bool bStarter, string strIDPlayerToExclude)
    {
        string strIDOfPlayerToReturn = null;
        int iPlayerDataLength = AppManager.Instance.StorageManager.PlayerDataList.Players.Length;

        List<int> lstIndexToActualPlayer = new List<int>();        // this is a list of indexes to the actual players in the PlayerDataList

        for (int i = 0; i < iPlayerDataLength; i++)
        {
            // Exact float equality: a player rated 3.25 never matches a 3.0 or 3.5 search.
            if (AppManager.Instance.StorageManager.PlayerDataList.Players[i].Active && AppManager.Instance.StorageManager.PlayerDataList.Players[i].OverallRating == fStars)
            {
                bool bPlayerIsGoodCandiateForFreeAgent = false;
                PlayerData thisPlayersPlayerData = AppManager.Instance.StorageManager.PlayerDataList.Players[i];
                if (bStarter && thisPlayersPlayerData.PlayerPosition == EPlayerPosition.Starter)
                {
                    bPlayerIsGoodCandiateForFreeAgent = true;
                }
                else if (!bStarter)
                {
                    if (thisPlayersPlayerData.PlayerPosition == EPlayerPosition.LongRelief ||
                        thisPlayersPlayerData.PlayerPosition == EPlayerPosition.MiddleRelief ||
                        thisPlayersPlayerData.PlayerPosition == EPlayerPosition.ShortRelief)
                    {
                        bPlayerIsGoodCandiateForFreeAgent = true;
                    }
                }

                if (bPlayerIsGoodCandiateForFreeAgent)
                {
                    // A player is excluded only when an exclusion ID is given and equals his ID; a
                    // null strIDPlayerToExclude excludes nobody.
                    bool bExclude = true;
                    if (strIDPlayerToExclude == null)
                    {
                        bExclude = false;
                    }
                    else if (thisPlayersPlayerData.ID != strIDPlayerToExclude)
                    {
                        bExclude = false;
                    }

                    if (!bExclude && !IsPlayerAlreadyOnThisUsersRoster(thisPlayersPlayerData.ID))       // if the player is already on the users roster, bypass it.
                    {
                        lstIndexToActualPlayer.Add(i);
                    }

                }
            }
        }

        int iSize = lstIndexToActualPlayer.Count;
        if (iSize > 0)
        {
            System.Random random = new System.Random();
            // The upper bound of Next is exclusive, so every index from 0 to iSize - 1 can be
            // chosen with equal odds.
            int playerIdx = random.Next(0, iSize);
            strIDOfPlayerToReturn = AppManager.Instance.StorageManager.PlayerDataList.Players[lstIndexToActualPlayer[playerIdx]].ID;
        }

        return strIDOfPlayerToReturn;
    }

    /// <summary>
    /// Same target formula as the pitcher version, but over the roster slot or slots for one
    /// hitting position and divided by the number of slots actually summed. A position with no
    /// mapping returns 1 without reading the roster.
    /// </summary>
    public float ComputeAppropiateStarsForFreeAgentHitterAtGivenPositionFromUsersCurrentRoster(EPlayerPosition position)
    {
        ERosterPositionType iStart = 0, iEnd = 0, rosterPosition = 0;
        float fComputedAverage = 1f;
        float fPlayerTotal = 0f;
        bool bError = false;

        switch (position)
        {
            case EPlayerPosition.Catcher:
                iStart = ERosterPositionType.Catcher;
                iEnd = ERosterPositionType.Catcher;
                break;
            case EPlayerPosition.FirstBase:
                iStart = ERosterPositionType.FirstBase;
                iEnd = ERosterPositionType.FirstBase;
                break;
            case EPlayerPosition.SecondBase:
                iStart = ERosterPositionType.SecondBase;
                iEnd = ERosterPositionType.SecondBase;
                break;
            case EPlayerPosition.ThirdBase:
                iStart = ERosterPositionType.ThirdBase;
                iEnd = ERosterPositionType.ThirdBase;
                break;
            case EPlayerPosition.Shortstop:
                iStart = ERosterPositionType.Shortstop;
                iEnd = ERosterPositionType.Shortstop;
                break;
            case EPlayerPosition.LeftField:
                iStart = ERosterPositionType.LeftField;
                iEnd = ERosterPositionType.LeftField;
                break;
            case EPlayerPosition.CenterField:
                iStart = ERosterPositionType.CenterField;
                iEnd = ERosterPositionType.CenterField;
                break;
            case EPlayerPosition.RightField:
                iStart = ERosterPositionType.RightField;
                iEnd = ERosterPositionType.RightField;
                break;
            // The generic Outfield covers every roster slot from LeftField through RightField in
            // enum order, and the divisor below counts them.
            case EPlayerPosition.Outfield:
                iStart = ERosterPositionType.LeftField;
                iEnd = ERosterPositionType.RightField;
                break;
            // Any other position, pitchers included, falls through to the early return of 1.
            default:
                bError = true;
                break;
        }

        if (bError)
        {
            return fComputedAverage;
        }

        // Number of roster slots in the range, used as the divisor; for a single-slot position it
        // is 1.
        float playerStart = (int)iEnd - (int)iStart + 1;

        for (rosterPosition = iStart; rosterPosition <= iEnd; rosterPosition++)
        {
            PlayerData playerData = AppManager.Instance.StorageManager.PlayerDataList.getByID(AppManager.Instance.StorageManager.UserData.RosterData.GetID(rosterPosition));
            fPlayerTotal += playerData.OverallRating;
        }

        float fPlayerSummedX2 = fPlayerTotal * 2f;

        float fDividedByNumberOfPlayers = fPlayerSummedX2 / playerStart;

        // Example for a single catcher rated 2.5: 5 / 1 = 5, floored to 5, halved to 2.5, then
        // raised to 3.0 because it is below 5.
        fComputedAverage = Mathf.Floor(fDividedByNumberOfPlayers) * 0.5f;

        if (fComputedAverage < 5f)
        {
            fComputedAverage += 0.5f;
        }

        return fComputedAverage;
    }

    /// <summary>
    /// Hitter counterpart of FindRandomFreeAgentPitcherAtGivenStarLevel, with the same rating,
    /// exclusion and roster filters and a uniformly random pick, or null if nobody qualifies.
    /// </summary>
    public string FindRandomFreeAgentHitterAtGivenPositionAndStarLevel(EPlayerPosition position, float fStars, string strIDPlayerToExclude)
    {
        string strIDOfPlayerToReturn = null;
        int iPlayerDataLength = AppManager.Instance.StorageManager.PlayerDataList.Players.Length;

        List<int> lstIndexToActualPlayer = new List<int>();        // this is a list of indexes to the actual players in the PlayerDataList

        for (int i = 0; i < iPlayerDataLength; i++)
        {
            if (AppManager.Instance.StorageManager.PlayerDataList.Players[i].Active && AppManager.Instance.StorageManager.PlayerDataList.Players[i].OverallRating == fStars)
            {
                bool bPlayerIsGoodCandiateForFreeAgent = false;
                PlayerData thisPlayersPlayerData = AppManager.Instance.StorageManager.PlayerDataList.Players[i];
                // A player matches on an exact position; when Outfield is asked for, on any of
                // left, center or right field; or, when he is listed as generic Outfield and a
                // specific field is asked for. A LeftField search does not return CenterField
                // players.
                if (thisPlayersPlayerData.PlayerPosition == position || 
                    (position == EPlayerPosition.Outfield && (thisPlayersPlayerData.PlayerPosition == EPlayerPosition.LeftField || thisPlayersPlayerData.PlayerPosition == EPlayerPosition.CenterField || thisPlayersPlayerData.PlayerPosition == EPlayerPosition.RightField)) ||
                    (thisPlayersPlayerData.PlayerPosition == EPlayerPosition.Outfield && (position == EPlayerPosition.LeftField || position == EPlayerPosition.CenterField || position == EPlayerPosition.RightField)))
                {
                    bPlayerIsGoodCandiateForFreeAgent = true;
                }

                if (bPlayerIsGoodCandiateForFreeAgent)
                {
                    bool bExclude = true;
                    if (strIDPlayerToExclude == null)
                    {
                        bExclude = false;
                    }
                    else if (thisPlayersPlayerData.ID != strIDPlayerToExclude)
                    {
                        bExclude = false;
                    }

                    if (!bExclude && !IsPlayerAlreadyOnThisUsersRoster(thisPlayersPlayerData.ID))       // if the player is already on the users roster, bypass it.
                    {
                        lstIndexToActualPlayer.Add(i);
                    }

                }
            }
        }

        int iSize = lstIndexToActualPlayer.Count;
        if (iSize > 0)
        {
            System.Random random = new System.Random();
            int playerIdx = random.Next(0, iSize);
            strIDOfPlayerToReturn = AppManager.Instance.StorageManager.PlayerDataList.Players[lstIndexToActualPlayer[playerIdx]].ID;
        }

        return strIDOfPlayerToReturn;
    }

    /// <summary>
    /// Uses the pick's "Spender" chances only for a premium pick while the first-time-spender offer
    /// is available and the caller has not asked to ignore it; every other case uses "Standard".
    /// </summary>
    private Chances GetDraftPickChancesForUser(UserData userData, DraftPick draftPick, bool ignoreFirstTimeSpender)
    {
        if (IsFirstTimeSpenderAvailable() && draftPick.IsPremium && !ignoreFirstTimeSpender)
        {
            return draftPick.GetChancesByType("Spender");
        }

        return draftPick.GetChancesByType("Standard");
    }

    /// <summary>
    /// Users with a positive monetized count get the "Spender" weights; everyone else, including a
    /// count of zero, gets "Nonspender".
    /// </summary>
    private MysteryBoxRewardWeights GetMysteryBoxRewardWeightsForUser(MysteryBox mysteryBox)
    {
        MysteryBoxRewardWeights mysteryBoxRewardWeights = null;

        if (AppManager.Instance.StorageManager.UserData.HasMonetizedCount > 0)
        {
            mysteryBoxRewardWeights = mysteryBox.GetMysteryBoxRewardWeightsByID("Spender");
        }
        else
        {
            mysteryBoxRewardWeights = mysteryBox.GetMysteryBoxRewardWeightsByID("Nonspender");
        }

        return mysteryBoxRewardWeights;
    }

    /// <summary>
    /// The First Time Spender Draft Pick and Mystery Box is available to someone who is in a special A/B test group,
    /// and they have not acquired the first time spender draft pick previously.
    /// This makes the Gem to Card draft pick visible in the market. It also affects players draws from specific draft picks.
    /// </summary>
    public bool IsFirstTimeSpenderAvailable()
    {
        bool retVal = false;

        // Despite its name, notGottenPack is true only when the user has monetized at least once
        // and has not yet received the first-time spender draft pick.
        bool notGottenPack = false;
        if (AppManager.Instance.StorageManager.UserData.HasMonetizedCount > 0 &&
            !AppManager.Instance.StorageManager.UserData.MiscUserData.HasGottenFirstTimeSpenderDraftPick)
            notGottenPack = true;

        // The offer also needs the named A/B test to exist, be active, and have this user placed
        // in its Test group; a missing test leaves retVal false.
        ABTest abTest = AppManager.Instance.StorageManager.Configuration.ABTests.FindByName("FirstTimeSpenderDraftPick");
        if (abTest != null && abTest.Active)
        {
            EABTestGroup abTestGroup = AppManager.Instance.StorageManager.UserData.UserABTestGroups.Get(abTest.TestID);
            if (abTestGroup == EABTestGroup.Test)
            {
                retVal = true;
            }
        }

        // Both conditions must hold; failing either one hides the offer.
        retVal = retVal && notGottenPack;

        return retVal;
    }

    /// <summary>
    /// Returns true when at least one star tier with a positive chance for this user has
    /// numberOfPlayersToSearchFor eligible players on its own. Counts are not added across tiers,
    /// so one player at each of two tiers does not satisfy a request for two.
    /// </summary>
    public bool IsPlayersAvailableForDraftPick(DraftPick draftPick, int numberOfPlayersToSearchFor = 1, bool ignoreFirstTimeSpender = false)
    {
        UserData userData = AppManager.Instance.StorageManager.UserData;

        bool playersAvailable = false;

        // Every tier is checked even after one succeeds; the result is the same, only the work
        // differs.
        Chances chances = GetDraftPickChancesForUser(userData, draftPick, ignoreFirstTimeSpender);

        // check availability of all 1 STAR and higher players
        if (chances.Chance1Star > 0.0f && IsPlayersAvailable(1.0f, false, draftPick, numberOfPlayersToSearchFor))
        {
            playersAvailable = true;
        }
        if (chances.Chance1AndAHalfStar > 0.0f && IsPlayersAvailable(1.5f, false, draftPick, numberOfPlayersToSearchFor))
        {
            playersAvailable = true;
        }
        if (chances.Chance2Star > 0.0f && IsPlayersAvailable(2.0f, false, draftPick, numberOfPlayersToSearchFor))
        {
            playersAvailable = true;
        }
        if (chances.Chance2AndAHalfStar > 0.0f && IsPlayersAvailable(2.5f, false, draftPick, numberOfPlayersToSearchFor))
        {
            playersAvailable = true;
        }
        if (chances.Chance3Star > 0.0f && IsPlayersAvailable(3.0f, false, draftPick, numberOfPlayersToSearchFor))
        {
            playersAvailable = true;
        }
        if (chances.Chance3AndAHalfStar > 0.0f && IsPlayersAvailable(3.5f, false, draftPick, numberOfPlayersToSearchFor))
        {
            playersAvailable = true;
        }
        if (chances.Chance4Star > 0.0f && IsPlayersAvailable(4.0f, false, draftPick, numberOfPlayersToSearchFor))
        {
            playersAvailable = true;
        }
        if (chances.Chance4AndAHalfStar > 0.0f && IsPlayersAvailable(4.5f, false, draftPick, numberOfPlayersToSearchFor))
        {
            playersAvailable = true;
        }
        if (chances.Chance5Star > 0.0f && IsPlayersAvailable(5.0f, false, draftPick, numberOfPlayersToSearchFor))
        {
            playersAvailable = true;
        }

		return playersAvailable;
	}

	/// <summary>
	/// Returns true as soon as one pack entry would give the user something new: either its player
	/// is unowned, or that player is owned and a non-empty replacement ID is unowned. An empty
	/// pack, or one where every player and replacement is owned, returns false.
	/// </summary>
	public bool IsPlayersAvailableForPack(PlayerPack playerPack)
	{
		UserData userData = AppManager.Instance.StorageManager.UserData;
		for (int i = 0; i < playerPack.Players.Length; i++)
		{
			// Ensure that the pack reward isn't a duplicate.
			if (userData.IsPlayerOwned(playerPack.Players[i].PlayerID))
			{
				// An owned player with no replacement ID counts the same as an owned replacement:
				// the entry gives nothing new and the next entry is checked.
				if (string.IsNullOrEmpty(playerPack.Players[i].ReplacementPlayerID) || userData.IsPlayerOwned(playerPack.Players[i].ReplacementPlayerID))
				{
					// If the replacement item is also owned, go to the next item.
					continue;
				}
				else
				{
					// The replacement item is not owned, so a replacement was found.
					return true;
				}
			}
			else
			{
				// This item is not owned, so a replacement was found.
				return true;
			}
		}

		return false;
	}

    /// <summary>
    /// Chooses the highest star tier that has a positive chance and at least one eligible player,
    /// then draws a random player from it. The tier check ignores the batters-only rule that the
    /// draw applies on a user's first premium pick.
    /// </summary>
    public PlayerData GetHighestRatingPlayerFromDraftPick(DraftPick draftPick, PlayerData playerToTryToExclude, List<string> playerExclusionList, bool ignoreFirstTimeSpender = false)
    {
        // determine if this is a premium draft pick and first time
        bool firstTime = false;
        // firstTime marks a premium pick opened by a user who has never opened one; it is passed
        // below as the batters-only flag of the draw.
        if (draftPick.IsPremium && !AppManager.Instance.StorageManager.UserData.UserStatData.HasOpenedAPremiumCurrencyDraftPick)
        {
            firstTime = true;
        }

        // search for highest star player, then when you find it, start searching for a random one that is not the player you want to exclude
        UserData userData = AppManager.Instance.StorageManager.UserData;
        Chances chances = GetDraftPickChancesForUser(userData, draftPick, ignoreFirstTimeSpender);

        // If no tier qualifies, the search stays at 5 stars and the draw may return null.
        float fStars = 5f;

        // check availability of all 1 STAR and higher players
        if (chances.Chance5Star > 0.0f && IsPlayersAvailable(5.0f, false, draftPick))
        {
            fStars = 5f;
        }
        else if (chances.Chance4AndAHalfStar > 0.0f && IsPlayersAvailable(4.5f, false, draftPick))
        {
            fStars = 4.5f;
        }
        else if (chances.Chance4Star > 0.0f && IsPlayersAvailable(4.0f, false, draftPick))
        {
            fStars = 4f;
        }
        else if (chances.Chance3AndAHalfStar > 0.0f && IsPlayersAvailable(3.5f, false, draftPick))
        {
            fStars = 3.5f;
        }
        else if (chances.Chance3Star > 0.0f && IsPlayersAvailable(3.0f, false, draftPick))
        {
            fStars = 3f;
        }
        else if (chances.Chance2AndAHalfStar > 0.0f && IsPlayersAvailable(2.5f, false, draftPick))
        {
            fStars = 2.5f;
        }
        else if (chances.Chance2Star > 0.0f && IsPlayersAvailable(2.0f, false, draftPick))
        {
            fStars = 2f;
        }
        else if (chances.Chance1AndAHalfStar > 0.0f && IsPlayersAvailable(1.5f, false, draftPick))
        {
            fStars = 1.5f;
        }
        else if (chances.Chance1Star > 0.0f && IsPlayersAvailable(1.0f, false, draftPick))
        {
            fStars = 1f;
        }

        // The exclusion list may be cleared by this draw when it leaves nobody at this level.
        PlayerData playerData = GetRandomPlayerWithGivenStarRating(fStars, firstTime, draftPick, playerExclusionList);
        // Compares references, not IDs, and retries only once, so the second draw can still return
        // playerToTryToExclude.
        if (playerData == playerToTryToExclude)
        {
            playerData = GetRandomPlayerWithGivenStarRating(fStars, firstTime, draftPick, playerExclusionList);
        }

        return playerData;
    }

    /// <summary>
    /// Mirror of GetHighestRatingPlayerFromDraftPick that walks the tiers upward from 1 star and
    /// takes the first tier with a positive chance and an eligible player.
    /// </summary>
    public PlayerData GetLowestRatingPlayerFromDraftPick(DraftPick draftPick, PlayerData playerToTryToExclude, List<string> playerExclusionList, bool ignoreFirstTimeSpender = false)
    {
        // determine if this is a premium draft pick and first time
        bool firstTime = false;
        if (draftPick.IsPremium && !AppManager.Instance.StorageManager.UserData.UserStatData.HasOpenedAPremiumCurrencyDraftPick)
        {
            firstTime = true;
        }

        // search for lower star player, then when you find it, start searching for a random one that is not the player you want to exclude
        UserData userData = AppManager.Instance.StorageManager.UserData;
        Chances chances = GetDraftPickChancesForUser(userData, draftPick, ignoreFirstTimeSpender);

        // If no tier qualifies the search stays at 1 star, and the draw may return null.
        float fStars = 1f;

        // check availability of all 1 STAR and higher players
        if (chances.Chance1Star > 0.0f && IsPlayersAvailable(1.0f, false, draftPick))
        {
            fStars = 1f;
        }
        else if (chances.Chance1AndAHalfStar > 0.0f && IsPlayersAvailable(1.5f, false, draftPick))
        {
            fStars = 1.5f;
        }
        else if (chances.Chance2Star > 0.0f && IsPlayersAvailable(2.0f, false, draftPick))
        {
            fStars = 2.0f;
        }
        else if (chances.Chance2AndAHalfStar > 0.0f && IsPlayersAvailable(2.5f, false, draftPick))
        {
            fStars = 2.5f;
        }
        else if (chances.Chance3Star > 0.0f && IsPlayersAvailable(3.0f, false, draftPick))
        {
            fStars = 3f;
        }
        else if (chances.Chance3AndAHalfStar > 0.0f && IsPlayersAvailable(3.5f, false, draftPick))
        {
            fStars = 3.5f;
        }
        else if (chances.Chance4Star > 0.0f && IsPlayersAvailable(4.0f, false, draftPick))
        {
            fStars = 4f;
        }
        else if (chances.Chance4AndAHalfStar > 0.0f && IsPlayersAvailable(4.5f, false, draftPick))
        {
            fStars = 4.5f;
        }
        else if (chances.Chance5Star > 0.0f && IsPlayersAvailable(5.0f, false, draftPick))
        {
            fStars = 5f;
        }

        PlayerData playerData = GetRandomPlayerWithGivenStarRating(fStars, firstTime, draftPick, playerExclusionList);
        if(playerData == playerToTryToExclude)
        {
            playerData = GetRandomPlayerWithGivenStarRating(fStars, firstTime, draftPick, playerExclusionList);
        }

        return playerData;
    }
    
    /// <summary>
    /// Draws lotterySize players from a draft pick. The first two duplicate draws are thrown away
    /// and replaced by an extra draw each; any later duplicate is kept, so for a positive
    /// lotterySize the result always has exactly lotterySize entries.
    /// </summary>
    public List<PlayerData> GetPlayersFromDraftPickWithoutDuplicates(int lotterySize, DraftPick draftPick)
    {
        List<PlayerData> playerDataList = new List<PlayerData>();
        List<string> playerExclusionList = new List<string>();
        PlayerData playerData;
        int duplicatesEncountered = 0;
        // The bound is a loop variable so that each discarded duplicate can add one more
        // iteration.
        for (int i = 0, startingLotterySize = lotterySize; i < startingLotterySize; i++)
        {
            // playerExclusionList starts empty and nothing in this method adds to it, so each draw
            // is independent and repeats are caught only by the Contains check. A null draw is
            // stored like a player, and a second null counts as a duplicate.
            playerData = AppManager.Instance.StoreManager.GetPlayerFromDraftPick(draftPick, playerExclusionList);
            
            // Check for duplicates.
            if (!playerDataList.Contains(playerData))
            {
                playerDataList.Add(playerData);
            }
            else
            {
                duplicatesEncountered++;
                // Example with lotterySize 3: draws A, A, B, A, C. The two repeated A draws raise
                // the bound to 5, and the result is A, B, C. A third repeat would have been added.
                if (duplicatesEncountered <= MAX_DUPLICATES_ENCOUNTERED_LIMIT)
                {
                    startingLotterySize++;
                }
                else
                {
                    playerDataList.Add(playerData);
                }
            }
        }

        return playerDataList;
    }

    /// <summary>
    /// Draws one player: tiers with no eligible player lose their chance, a tier is picked by
    /// weighted roulette over the rest, and a random eligible player at that tier is returned.
    /// Returns null when every tier's chance ends up zero.
    /// </summary>
    public PlayerData GetPlayerFromDraftPick(DraftPick draftPick, List<string> playerExclusionList, bool ignoreFirstTimeSpender = false)
    {
        // Get the user data info for computing chances.
        UserData userData = AppManager.Instance.StorageManager.UserData;
        Chances chances = GetDraftPickChancesForUser(userData, draftPick, ignoreFirstTimeSpender);

        bool firstTime = false;
        // First premium pick for this user: only batters count, both in the availability check
        // below and in the final draw.
        if (draftPick.IsPremium && !userData.UserStatData.HasOpenedAPremiumCurrencyDraftPick)
        {
            firstTime = true;
        }

        // Reserve space for arrays.
        float[] availableStars = new float[9];
        // Index i of draftPickChances is the weight of the star value at index i of
        // availableStars, ordered from 5 stars down to 1.
        float[] draftPickChances = new float[9];

        // 5 star chances.
        availableStars[0] = 5.0f;
        draftPickChances[0] = chances.Chance5Star;

        // 4.5 star chances.
        availableStars[1] = 4.5f;
        draftPickChances[1] = chances.Chance4AndAHalfStar;

        // 4 star chances.
        availableStars[2] = 4.0f;
        draftPickChances[2] = chances.Chance4Star;

        // 3,5 star chances.
        availableStars[3] = 3.5f;
        draftPickChances[3] = chances.Chance3AndAHalfStar;

        // 3 star chances.
        availableStars[4] = 3.0f;
        draftPickChances[4] = chances.Chance3Star;

        // 2.5 star chances.
        availableStars[5] = 2.5f;
        draftPickChances[5] = chances.Chance2AndAHalfStar;

        // 2 star chances.
        availableStars[6] = 2.0f;
        draftPickChances[6] = chances.Chance2Star;

        // 1.5 star chances.
        availableStars[7] = 1.5f;
        draftPickChances[7] = chances.Chance1AndAHalfStar;

        // 1 star chances.
        availableStars[8] = 1.0f;
        draftPickChances[8] = chances.Chance1Star;

        // Check the availability of player star ratings according to their chances.
        for (int i = 0; i < 9; i++)
        {
            // A tier with no eligible player gets weight 0, so the roulette can never land on a
            // star level that would return nobody.
            if (draftPickChances[i] > 0 && !IsPlayersAvailable(availableStars[i], firstTime, draftPick))
            {
                draftPickChances[i] = 0;
            }
        }

        // Add all star chances into a total.
        float starTotalChance = 0.0f;
        for (int i = 0; i < 9; i++)
        {
            starTotalChance += draftPickChances[i];
        }

        // If the total is 0, the lotto will fail. It is the caller's duty to handle this accordingly.
        // For example, the 2nd pack draw should be skipped if the star chances are not valid.
        if (starTotalChance == 0)
        {
            // Every tier is empty or has no chance; callers must handle the null.
            return null;
        }

        // Select a random star rating to find a candidate from.
        float chosenStarChance = UnityEngine.Random.Range(0.0f, starTotalChance);

        // Roulette walk: add the weights in order and stop at the first running total above the
        // roll. Example: weights 0.1 (5 stars), 0 (4.5 and 4), 0.6 (3.5) give a total of 0.7; a
        // roll of 0.35 passes 0.1 and stops at 0.7, choosing 3.5 stars.
        bool foundStars = false;
        starTotalChance = 0.0f;
        int index;
        for (index = 0; index < 9; index++)
        {
            starTotalChance += draftPickChances[index];
            if (chosenStarChance < starTotalChance)
            {
                foundStars = true;
                break;
            }
        }

        float chosenStarValue;
        // Unity's float Random.Range can return the total itself, which no strict less-than test
        // passes. In that case 1 star is used, even when that tier has zero weight.
        if (!foundStars)
        {
            // Choose the least available star rating.
            chosenStarValue = 1.0f;
        }
        else
        {
            chosenStarValue = availableStars[index];
        }

        // Search for a player to add.
        return GetRandomPlayerWithGivenStarRating(chosenStarValue, firstTime, draftPick, playerExclusionList);
    }

    /// <summary>
    /// Picks one reward from the box using the weights chosen for this user. Each weight gives the
    /// reward a range of the cumulative total, the roll falls in exactly one range, and the last
    /// reward is the fallback. Returns null only when the box has no rewards and no weights.
    /// </summary>
    public RewardData GetRewardFromMysteryBox(MysteryBox mysteryBox)
    {
        Debug.Log(" GET REWARD FOR MYSTERBY BOX ");
        RewardData rewardData = null;
        MysteryBoxRewardWeights mysteryBoxRewardWeights = GetMysteryBoxRewardWeightsForUser(mysteryBox);
        RewardData[] rewards = mysteryBox.MysteryBoxRewards.Items;

        // The weights and rewards are paired by index, so mismatched lengths cannot be weighed;
        // the first reward is returned instead.
        if (mysteryBoxRewardWeights.Items.Length != rewards.Length)
        {
            Debug.LogError("StoreManager | GetRewardFromMysteryBox() | ERROR: mysteryBoxRewardWeights.Items.Length and mysteryBoxRewards.Length are not equal! This means that this issue is in the Configuration.xml");
            return rewards[0];
        }

        float totalWeight = 0;
        for (int i = 0; i < mysteryBoxRewardWeights.Items.Length; i++)
        {
            totalWeight += mysteryBoxRewardWeights.Items[i];
        }

        // The roll is inclusive of both 0 and totalWeight.
        float randomChosenWeight = UnityEngine.Random.Range(0f, totalWeight);
        Debug.Log(" RANDOME CHOSEN WEIGHT " + randomChosenWeight);
        float runningTotalWeight = 0;
        // range.y starts at -1 so that the first reward's range is (-1, w0] and includes a roll of
        // exactly 0.
        Vector2 range = new Vector2(0, -1);
        float currentRewardWeight = 0f;

        for (int i = 0; i < mysteryBoxRewardWeights.Items.Length; i++)
        {
            currentRewardWeight = mysteryBoxRewardWeights.Items[i];
            runningTotalWeight += currentRewardWeight;
            range.x = range.y;
            range.y = runningTotalWeight;
            Debug.Log(" i =  " + i);
            Debug.Log(" running  WEIGHT total " + runningTotalWeight);
            Debug.Log(" current  WEIGHT range.x " + range.x);
            Debug.Log(" current  WEIGHT range.y " + range.y);
            // Ranges are open at the bottom and closed at the top. Example: weights 1 and 3 give
            // (-1, 1] and (1, 4]; a roll of 2.5 picks the second reward. A zero weight gives an
            // empty range and is skipped unless it is the last item; all-zero weights pick the
            // first reward.
            if ((randomChosenWeight > range.x && randomChosenWeight <= range.y) || i + 1 >= mysteryBoxRewardWeights.Items.Length)
            {
                rewardData = rewards[i];
                Debug.LogWarning("reward: " + rewardData.ToString());
                break;
            }
        }

        return rewardData;
    }

    /// <summary>
    /// Returns a random active player rated exactly fStars who passes the batters-only rule, has a
    /// position allowed by the pick's flags, is off the roster, and is not in the exclusion list.
    /// When only the exclusion list stood in the way, it clears that list, which is the caller's
    /// own, and searches again.
    /// </summary>
    private PlayerData GetRandomPlayerWithGivenStarRating(float fStars, bool battersOnly, DraftPick draftPick, List<string> playerExclusionList)
    {
        int iPlayerDataLength = AppManager.Instance.StorageManager.PlayerDataList.Players.Length;

        List<int> lstIndexToActualPlayer = new List<int>();        // this is a list of indexes to the actual players in the PlayerDataList
        bool bExcludedAPlayer = false;

        for (int i = 0; i < iPlayerDataLength; i++)
        {
            PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.Players[i];

            if (pd.Active && pd.OverallRating == fStars)
            {
                bool bPlayerIsLegalDraftPick = true;
                // The else-if chain records only the first reason a player fails, so
                // bExcludedAPlayer is set only for players the exclusion list alone ruled out.
                if (battersOnly && !pd.IsBatter())
                {
                    bPlayerIsLegalDraftPick = false;
                }
                else if (!draftPick.LegalDraftPositions.HasFlag(pd.PlayerPosition))
                {
                    bPlayerIsLegalDraftPick = false;
                }
                else if (IsPlayerAlreadyOnThisUsersRoster(pd.ID))
                {
                    bPlayerIsLegalDraftPick = false;
                }
                else if (playerExclusionList != null && playerExclusionList.Contains(pd.ID))
                {
                    // Marks that relaxing the exclusion list would produce a candidate at this
                    // star level.
                    bExcludedAPlayer = true;
                    bPlayerIsLegalDraftPick = false;
                }

                if (bPlayerIsLegalDraftPick)
                {
                    lstIndexToActualPlayer.Add(i);
                }
            }
        }

        int iSize = lstIndexToActualPlayer.Count;

        // shuffle the player list to make sure you get a random  player at the end
        lstIndexToActualPlayer.Shuffle();

        if (iSize > 0)
        {
            // could just use index of 0 at this point as all of the ones in the list are legal
            return AppManager.Instance.StorageManager.PlayerDataList.Players[lstIndexToActualPlayer[0]];
        }
        else if (bExcludedAPlayer && playerExclusionList != null)
        {
            // there are no valid players. clear the exclusion list and try again.
            playerExclusionList.Clear();
            // The retry runs with an empty list, which cannot set bExcludedAPlayer, so this
            // recursion goes at most one level deep.
            return GetRandomPlayerWithGivenStarRating(fStars, battersOnly, draftPick, playerExclusionList);
        }

        return null;
    }

    /// <summary>
    /// Availability check with the same filters as GetRandomPlayerWithGivenStarRating minus the
    /// exclusion list; returns true once numberOfPlayersToSearchFor eligible players are counted. A
    /// count of 0 or less still needs one eligible player.
    /// </summary>
    private bool IsPlayersAvailable(float fStars, bool battersOnly, DraftPick draftPick, int numberOfPlayersToSearchFor = 1)
    {
        int iPlayerDataLength = AppManager.Instance.StorageManager.PlayerDataList.Players.Length;

        int playersFound = 0;
        for (int i = 0; i < iPlayerDataLength; i++)
        {
            PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.Players[i];
            if (pd.Active && pd.OverallRating == fStars)
            {
                bool bPlayerIsLegalDraftPick = true;
                if (battersOnly && !pd.IsBatter())
                {
                    bPlayerIsLegalDraftPick = false;
                }
                else if (!draftPick.LegalDraftPositions.HasFlag(pd.PlayerPosition))
                {
                    bPlayerIsLegalDraftPick = false;
                }

                if (bPlayerIsLegalDraftPick && !IsPlayerAlreadyOnThisUsersRoster(pd.ID))
                {
                    playersFound++;
                    // Stops scanning as soon as enough players are found rather than counting the
                    // whole table.
                    if (playersFound >= numberOfPlayersToSearchFor)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }


    /// <summary>
    /// True when the ID sits in any roster slot from Catcher up to, but not including, Inactive in
    /// enum order, or in the user's inactive players list. IDs are compared with string equality.
    /// </summary>
    private bool IsPlayerAlreadyOnThisUsersRoster(string playerID)
    {
        ERosterPositionType rosterPosition;
        ERosterPositionType iStart = ERosterPositionType.Catcher;
        ERosterPositionType iEnd = ERosterPositionType.Inactive; ;

        RosterData rosterData = AppManager.Instance.StorageManager.UserData.RosterData;
        // The slot named Inactive itself is not checked here; inactive players are found through
        // the InactivePlayers list below.
        for (rosterPosition = iStart; rosterPosition < iEnd; rosterPosition++)
        {
            if (playerID == rosterData.GetID(rosterPosition))
            {
                // the player is already on my roster... need a new one
                return true;
            }
        }
        // A null InactivePlayers object is skipped, leaving only the roster slots checked.
        if (AppManager.Instance.StorageManager.UserData.InactivePlayers != null)
        {
            foreach (string id in AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds)
            {
                if (playerID == id)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <param name="lPlayersToTradeAway">the players that the user wants to use to gain access to a player of the value passed in</param>
    /// <param name="playerToTradeForID">the id of the player to trade for</param>
    /// <param name="bAllowTradingAwayPlayersOfSameOrHigherValue"></param>
    /// <param name="fStarValueToUseInsteadOfPlayerToTradeFor">if this value is anything but -1, it is used instead of computing the value fo the player passed in by playerToTradeForID</param>
    public bool DoesGivenPlayerListHaveEnoughPlayerValueToTradeForAFreeAgent(List<string> lPlayersToTradeAway, string playerToTradeForID, bool bAllowTradingAwayPlayersOfSameOrHigherValue, float fStarValueToUseInsteadOfPlayerToTradeFor)
    {
        bool bHasEnough = false;
        float fStarsOfPlayerToTradeFor;
        // An override above 4.5 stars, or a real target rated above 3.5, returns false before any
        // counting, so such targets can never be traded for.
        if (fStarValueToUseInsteadOfPlayerToTradeFor != NO_STAR_OVERRIDE_VALUE)
        {
            fStarsOfPlayerToTradeFor = fStarValueToUseInsteadOfPlayerToTradeFor;
            if (fStarsOfPlayerToTradeFor > 4.5f)
            {
                // you cant compute this today... just stop processing
                return false;
            }
        }
        else
        {
            fStarsOfPlayerToTradeFor = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerToTradeForID).OverallRating;
            if (fStarsOfPlayerToTradeFor > 3.5f)
            {
                // you cant compute this today... just stop processing
                return false;
            }
        }

        // The half-star count just below the target. Example: a 3.0 target gives 6 - 1 = 5, the
        // index of players rated 2.5.
        int playerToTradeForHalfStarNumber = ((int)(fStarsOfPlayerToTradeFor * 2)) - 1;

        // Index k holds how many players rated k/2 stars trade up to one player rated (k + 1)/2
        // stars. Indices 0 and 1 are left at 0 and never used as divisors.
        int[] playersNeeded = new int[9];

        playersNeeded[0] = 0;
        playersNeeded[1] = 0;
        playersNeeded[2] = AppManager.Instance.StorageManager.Configuration.TradeData.PlayersOf1StarNeededToGetA1AndAHalfStar;
        playersNeeded[3] = AppManager.Instance.StorageManager.Configuration.TradeData.PlayersOf1AndAHalfStarsNeededToGetA2Star;
        playersNeeded[4] = AppManager.Instance.StorageManager.Configuration.TradeData.PlayersOf2StarsNeededToGetA2AndAHalfStar;
        playersNeeded[5] = AppManager.Instance.StorageManager.Configuration.TradeData.PlayersOf2AndAHalfStarsNeededToGetA3Star;
        playersNeeded[6] = AppManager.Instance.StorageManager.Configuration.TradeData.PlayersOf3StarsNeededToGetA3AndAHalfStar;
        playersNeeded[7] = AppManager.Instance.StorageManager.Configuration.TradeData.PlayersOf3AndAHalfStarsNeededToGetA4Star;
        playersNeeded[8] = AppManager.Instance.StorageManager.Configuration.TradeData.PlayersOf4StarsNeededToGetA4AndAHalfStar;

        int nCounter = 0;
        // Bucket n counts offered players rated n/2 stars; a 2.5-star player goes to bucket 5.
        int[] playersUserHasToTradeWith = new int[9];
        playersUserHasToTradeWith[0] = 0;
        playersUserHasToTradeWith[1] = 0;
        playersUserHasToTradeWith[2] = 0;
        playersUserHasToTradeWith[3] = 0;
        playersUserHasToTradeWith[4] = 0;
        playersUserHasToTradeWith[5] = 0;
        playersUserHasToTradeWith[6] = 0;
        playersUserHasToTradeWith[7] = 0;
        playersUserHasToTradeWith[8] = 0;

        if (lPlayersToTradeAway != null)
        {
            foreach (string strPlayerToTradeWithID in lPlayersToTradeAway)
            {
                PlayerData pd = AppManager.Instance.StorageManager.PlayerDataList.getByID(strPlayerToTradeWithID);

                if (pd != null)
                {
                    nCounter = (int)(pd.OverallRating * 2f);
                }

                // Players rated at or above the target are counted only when trading higher value
                // is allowed.
                if (nCounter <= playerToTradeForHalfStarNumber || bAllowTradingAwayPlayersOfSameOrHigherValue)
                {
                    // Players above 4 stars are counted in bucket 8, the highest tier the exchange
                    // table covers.
                    if (nCounter > 8)
                    {
                        nCounter = 8;
                    }
                    playersUserHasToTradeWith[nCounter]++;
                }
            }
        }

        // When higher value is allowed, every player rated at or above the target is moved into
        // the just-below bucket. Each counts as one such player, whatever his real rating.
        if (bAllowTradingAwayPlayersOfSameOrHigherValue)
        {
            for (nCounter = playerToTradeForHalfStarNumber + 1; nCounter < 9; nCounter++)
            {
                playersUserHasToTradeWith[playerToTradeForHalfStarNumber] += playersUserHasToTradeWith[nCounter];
            }
        }

        // start at index 2 (1 star players)
        // go up to the number of star players right below playerToTradeForHalfStarNumber
        int sum = 0;
        // Converts each lower tier upward with integer division, dropping remainders. Example for
        // a 2.5 target with exchange counts 3, 2 and 2 at indices 2, 3 and 4, and seven 1-star,
        // one 1.5-star and one 2-star players: 7/3 = 2, then (1 + 2)/2 = 1, and 1 + 1 reaches 2,
        // so the trade is allowed. Players below 1 star, in buckets 0 and 1, are never converted.
        for (nCounter = 2; nCounter < playerToTradeForHalfStarNumber; nCounter++)
        {
            sum = (playersUserHasToTradeWith[nCounter] + sum) / playersNeeded[nCounter];
        }

        // After the loop nCounter equals playerToTradeForHalfStarNumber whenever that number is at
        // least 2, so this compares the just-below tier with its own exchange count.
        if ((playersUserHasToTradeWith[playerToTradeForHalfStarNumber] + sum) >= playersNeeded[nCounter])
        {
            bHasEnough = true;
        }

        return bHasEnough;
    }


    /// <summary>
    /// Returns the current free agents the user could trade inactive players for, allowing players
    /// of equal or higher value to be traded away. Returns null when the user has no
    /// inactive-players object.
    /// </summary>
    public List<string> GetTradeListIds()
    {
        List<string> lstPlayerIDsToReturn = null;      // this function returns NULL if the users inactive list is NULL. otherwise, it returns a list

        if (AppManager.Instance.StorageManager.UserData.InactivePlayers != null)
        {
            // GetFreeAgentIds may rebuild and save the free-agent list as part of this call.
            List<string> lstForBuildingInitialList = GetFreeAgentIds();
            if (lstForBuildingInitialList != null)
            {
                lstPlayerIDsToReturn = new List<string>();
                lstPlayerIDsToReturn.AddRange(lstForBuildingInitialList);
            }

            if (lstPlayerIDsToReturn != null)
            {
                int iCount = lstPlayerIDsToReturn.Count;
                for (int i = (iCount - 1); i >= 0; i--)
                {
                    // Walks backwards so RemoveAt does not skip entries; each ID is checked with
                    // no star override, so free agents rated above 3.5 are always removed.
                    if (!DoesGivenPlayerListHaveEnoughPlayerValueToTradeForAFreeAgent(AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds, lstPlayerIDsToReturn[i], true, NO_STAR_OVERRIDE_VALUE))
                    {
                        lstPlayerIDsToReturn.RemoveAt(i);
                    }
                }
            }
        }

        return lstPlayerIDsToReturn;
    }

    /// <summary>
    /// Works out which inactive players to give up for a target. It prefers offering only players
    /// rated below the target, falls back to allowing higher-rated ones, and returns null if
    /// neither works. It then drops every player the trade can spare, checking the highest-rated
    /// first. InactivePlayers must be non-null.
    /// </summary>
    private List<string> GetListOfWhoImTradingForAGivenPlayerOrOverrideStarValue(string playerToTradeForID, float fOverrideStarValue)
    {
        List<string> lstPlayerIDsToReturn = new List<string>();
        bool bTradingAwayPlayersOfHigherValue = false;
        List<string> inactivePlayers = AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds;

        float fOverrideValueToPickUp = NO_STAR_OVERRIDE_VALUE;
        if (fOverrideStarValue != NO_STAR_OVERRIDE_VALUE)
        {
            fOverrideValueToPickUp = fOverrideStarValue;
        }

        // First attempt counts only players rated below the target; on success the list is cut to
        // those players, since the higher-rated ones were not needed.
        if (DoesGivenPlayerListHaveEnoughPlayerValueToTradeForAFreeAgent(inactivePlayers, playerToTradeForID, false, fOverrideValueToPickUp))
        {
            lstPlayerIDsToReturn.AddRange(inactivePlayers);

            int iCount = lstPlayerIDsToReturn.Count;

            float fPlayerToTradeForStarRating = AppManager.Instance.StorageManager.PlayerDataList.getByID(playerToTradeForID).OverallRating;
            for (int i = (iCount - 1); i >= 0; i--)
            {
                // Compares with the rating of playerToTradeForID itself, read from the player
                // list.
                if (AppManager.Instance.StorageManager.PlayerDataList.getByID(lstPlayerIDsToReturn[i]).OverallRating >= fPlayerToTradeForStarRating)
                {
                    lstPlayerIDsToReturn.RemoveAt(i);
                }
            }
        }
        else if (DoesGivenPlayerListHaveEnoughPlayerValueToTradeForAFreeAgent(inactivePlayers, playerToTradeForID, true, fOverrideValueToPickUp))
        {
            // Only reached when the trade works only by giving up equal or higher-rated players;
            // all inactive players stay as candidates and later checks keep that permission.
            lstPlayerIDsToReturn.AddRange(inactivePlayers);
            bTradingAwayPlayersOfHigherValue = true;
        }
        else
        {
            // you do not have enough value to trade for this player
            return null;
        }

        // at this point, lstPlayerIDsToReturn contains a list of all the players that this users can use to get this free agent
        // of the lowest star value possible
        for (float fCurrentStarValue = 5f; fCurrentStarValue >= 1f; fCurrentStarValue -= 0.5f)
        {
            // Greedy pruning from 5 stars down to 1 in half-star steps. A player is dropped
            // whenever the list without him still passes the check, so costly players go first and
            // cheaper ones are kept when possible.
            int iCount = lstPlayerIDsToReturn.Count;
            for (int i = (iCount - 1); i >= 0; i--)
            {
                if (AppManager.Instance.StorageManager.PlayerDataList.getByID(lstPlayerIDsToReturn[i]).OverallRating == fCurrentStarValue)
                {
                    List<string> lstTemp = new List<string>();
                    lstTemp.AddRange(lstPlayerIDsToReturn);
                    lstTemp.RemoveAt(i);        // remove the ith value.... we are going to try to determine if getting rid of this player still allows you to trade for this player

                    // Example with a 2.0 target, where three 1-star players make one 1.5-star, and
                    // two 1.5-star make one 2-star: from four 1-star and two 1.5-star players, one
                    // 1.5-star and one 1-star are dropped. The kept three 1-star and one 1.5-star
                    // players still just reach 2.
                    if (DoesGivenPlayerListHaveEnoughPlayerValueToTradeForAFreeAgent(lstTemp, playerToTradeForID, bTradingAwayPlayersOfHigherValue, fOverrideValueToPickUp))
                    {
                        lstPlayerIDsToReturn.RemoveAt(i);
                    }
                }
            }
        }

        return lstPlayerIDsToReturn;
    }

    /// <summary>
    /// This method tells if the can trade for any draft picks.
    /// It is used to determine if the draft pick is visible on the store UI.
    /// </summary>
    public bool CanUserTradeForDraftPicks(DraftPick draftPick)
    {
        // A pick with no eligible players under its current chances is not offered for trade at
        // all.
        if (!IsPlayersAvailableForDraftPick(draftPick, 1, false))
        {
            return false;
        }

        bool hasValidListOfPlayers = false;
        if (draftPick.TradeForPickAllowed)
        {
            float searchStarValue = draftPick.TradeForPickEquivalentPlayerStarValue;
            bool canTradeAwayPlayersOfHigherValue = true;

            // short circuit if not a legal star value to search for.
            if (searchStarValue >= 1.5f && searchStarValue <= 5.0f)
            {
                // Star values outside 1.5 to 5.0 never reach this check. A 5.0 value passes the
                // range test, but the trade check returns false for any override above 4.5.
                List<string> inactivePlayers = AppManager.Instance.StorageManager.UserData.InactivePlayers.PlayerIds;
                hasValidListOfPlayers = DoesGivenPlayerListHaveEnoughPlayerValueToTradeForAFreeAgent(inactivePlayers, null, canTradeAwayPlayersOfHigherValue, searchStarValue);
            }
        }

        return hasValidListOfPlayers;
    }

    /// <summary>
    /// Trades for a specific player, using his own rating as the target.
    /// </summary>
    public List<string> GetListOfWhoImTradingForAGivenPlayer(string playerToTradeForID)
    {
        return GetListOfWhoImTradingForAGivenPlayerOrOverrideStarValue(playerToTradeForID, NO_STAR_OVERRIDE_VALUE);
    }

    /// <summary>
    /// Trades for a draft pick, using the pick's equivalent star value as the target instead of a
    /// real player's rating.
    /// </summary>
    public List<string> GetListOfWhoImTradingForADraftPick(DraftPick dp)
    {
        float fOverrideStarValue = dp.TradeForPickEquivalentPlayerStarValue;
        return GetListOfWhoImTradingForAGivenPlayerOrOverrideStarValue(NOT_A_REAL_PLAYER_ID, fOverrideStarValue);
    }

    /// <summary>
    /// Legal only when the first configured cost whose Stars exactly equals fVal has a positive
    /// soft or hard price. The loop stops at that first match even if later entries share the same
    /// star value.
    /// </summary>
    private bool IsThisALegalStarValueForAFreeAgent(float fVal)
    {
        bool bLegalValue = false;

        // Iterate through FreeAgentCosts to find a valid cost for this star level.
        foreach (FreeAgentCost freeAgentCost in AppManager.Instance.StorageManager.Configuration.FreeAgentCosts.Items)
        {
            if (freeAgentCost.Stars == fVal)
            {
                // Check if the cost is valid.
                if (freeAgentCost.SoftCurrencyPrice > 0 || freeAgentCost.HardCurrencyPrice > 0)
                {
                    bLegalValue = true;
                }
                break;
            }
        }
        return bLegalValue;
    }
}
