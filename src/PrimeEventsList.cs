using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
///     This class stores the list of prime events with their upgrades and win streak settings
/// </summary>
[Serializable]
[XmlType("PrimeEventsList")]
public class PrimeEventsList : Serializable<PrimeEventsList>
{
    #region Fields
    [XmlElement ("PrimeEventConfig")]
    public List<PrimeEventConfig> Items = null;

    [XmlElement("PrimeUpgrade")]
    public PrimeEventUpgrade[] Upgrades = null;

    [XmlElement("PrimeEventWinStreakInfo")]
    public PrimeEventWinStreakInfo[] PrimeEventWinStreakInfo = null;

    // If we have sorted already then no need to sort the list again
    private bool sorted = false;

    #endregion

    #region Methods

    /// <summary>
    /// A null result from GetNextActive means not active. An event GetNextActive found only as
    /// upcoming is judged by its own start and end checks.
    /// </summary>
    public bool ActiveNow()
    {
        PrimeEventConfig curPrimeEventConfig = GetNextActive();

        bool hasDateStarted = curPrimeEventConfig != null && AppManagerUtils.HasDateStarted(curPrimeEventConfig.EventStartDate);
        bool hasDateFinished = curPrimeEventConfig != null && AppManagerUtils.HasDateFinished(curPrimeEventConfig.EventEndDate);
        bool activeNow = hasDateStarted && !hasDateFinished;

        return activeNow;
    }

    /// <summary>
    ///     Returns the PrimeEventUpgrade for the given category and level
    /// </summary>
    public PrimeEventUpgrade GetUpgradeInfo(string category, int level)
    {
        // Null or empty category returns null before Upgrades is touched. Matching is
        // case-sensitive on category with an exact level, and the first hit wins.
        if (string.IsNullOrEmpty(category))
            return null;

        for (int ii = 0; ii < Upgrades.Length; ii++)
        {
            if (category.Equals(Upgrades[ii].Category) && level == Upgrades[ii].Level)
            {
                return Upgrades[ii];
            }
        }

        return null;
    }

    /// <summary>
    ///     Finds an scr event by it's ID
    /// </summary>
    /// <param name="strID">The ID to search for</param>
    public PrimeEventConfig GetByID(string strID)
    {
        EnsureSorted();
        if (null != Items)
        {
            foreach (PrimeEventConfig obj in Items)
            {
                // Events whose dates failed to parse are skipped even when the ID matches.
                if (obj.DatesAreValid == true && obj.ID == strID)
                {
                    return obj;
                }
            }
        }

        return null;
    }

    /// <summary>
    ///     Finds an event by index
    /// </summary>
    /// <param name="index">The index into the array of scr events</param>
    public PrimeEventConfig GetByIndex(int index)
    {
        EnsureSorted();
        // Positions follow the ID sort order, not dates, and events with unparsed dates are still
        // counted here.
        if (null != Items && index < Items.Count && index >= 0)
        {
            return Items[index];
        }

        return null;
    }

    /// <summary>
    ///     Returns the index of the event with a given ID. If no event with the specified ID is found, -1 is returned.
    /// </summary>
    /// <param name="strID">The ID of the event to search for</param>
    /// <returns>The index is returned; if no event is found with the specified index, -1 is returned</returns>
    public int GetIndex(string strID)
    {
        EnsureSorted();
        // The index counts every item, including ones with unparsed dates, so it lines up with
        // GetByIndex.
        int index = 0;
        if (null != Items)
        {
            foreach (PrimeEventConfig obj in Items)
            {
                if (obj.DatesAreValid == true && obj.ID == strID)
                {
                    return index;
                }
                index++;
            }
        }

        return -1;
    }


    /// <summary>
    /// The event running now wins; otherwise the soonest upcoming event is used, or null if there
    /// is neither.
    /// </summary>
    public PrimeEventConfig GetNextActive()
    {
        PrimeEventConfig objActive = null;

        // First try to get the event for todays date
        objActive = this.GetActiveForDate(AppManager.Instance.StorageManager.CurrentDateTime());

        // If we didn't find one active for today, see if there are any active after today
        if(objActive == null)
        {
            objActive = this.GetFirstToBeginAfterRightNow();
        }
        return objActive;
    }

    /// <summary>
    ///     Returns the first event to begin after the current date and time.
    /// </summary>
    /// <returns></returns>
    public PrimeEventConfig GetFirstToBeginAfterRightNow()
    {
        PrimeEventConfig objFirst = null;

        objFirst = this.GetFirstToBeginAfterGivenDate(AppManager.Instance.StorageManager.CurrentDateTime());
        return objFirst;
    }

    public List<PrimeEventConfig> GetEventConfigsBetween(DateTime startDate, DateTime endDate)
    {
        List<PrimeEventConfig> eventsFitting = new List<PrimeEventConfig>();
        EnsureSorted();

        foreach (PrimeEventConfig curEvent in Items)
        {
            // Only events lying wholly inside the range are kept. Contains drops repeats of the
            // same object.
            if (curEvent.DatesAreValid && curEvent.EventStartDate >= startDate && curEvent.EventEndDate <= endDate && !eventsFitting.Contains(curEvent))
            {
                eventsFitting.Add(curEvent);
            }
        }

        return eventsFitting;
    }


    /// <summary>
    ///     Return SCR events that are active for the given datetime
    /// </summary>
    /// <param name="dt">The datetime to lookup</param>
    /// <returns>The SCR Event that has a start date on or before the given datetime</returns>
    public PrimeEventConfig GetActiveForDate(DateTime dt)
    {
        PrimeEventConfig objActive = null;
        EnsureSorted();

        foreach (PrimeEventConfig obj in Items)
        {
            // Both ends are inclusive. If several events overlap dt, the one first in ID order is
            // returned.
            if (obj.DatesAreValid == true && obj.EventStartDate <= dt && obj.EventEndDate >= dt)
            {
                objActive = obj;
                break;
            }
        }

        return objActive;
    }

    /// <summary>
    ///     Return SCR events that first to become active after the given date of the given date,
    ///     that might be currently active.
    /// </summary>
    /// <param name="dt">The datetime to lookup</param>
    /// <returns>The SCR Event that has the earliest start date after or equal to the given date</returns>
    public PrimeEventConfig GetFirstToBeginAfterGivenDate(DateTime dt)
    {
        PrimeEventConfig objFirst = null;
        EnsureSorted();

        foreach (PrimeEventConfig obj in Items)
        {
            // Start must be strictly later than dt, so an event starting exactly at dt is skipped.
            // On equal start times the one earlier in ID order is kept.
            if (obj.DatesAreValid == true && obj.EventStartDate > dt)
            {
                if (objFirst == null)
                {
                    objFirst = obj;
                }
                else
                {
                    if (objFirst.EventStartDate > obj.EventStartDate)
                    {
                        objFirst = obj;
                    }
                }
            }
        }

        return objFirst;
    }

    /// <summary>
    /// With no entry for this streak length, or a match scoring zero or less, the highest score
    /// among the entries scanned is used. With no entries the result is 0.
    /// </summary>
    public int GetScoreForWinningStreakLen(int iStreak)
    {
        int iRet = 0;
        int iMaxScore = 0;
        
        // First see if there is one that is exactly our streak (not a score appears in the event) and if so take it.
        foreach(PrimeEventWinStreakInfo objStreakInfo in PrimeEventWinStreakInfo) 
        {
            if(objStreakInfo.WinStreakLen == iStreak)
            {
                iRet = objStreakInfo.Score;
                break;
            }
            else if(objStreakInfo.Score > iMaxScore)
            {
                iMaxScore = objStreakInfo.Score;
            }
        }

        // If there wasn't one for this streak, just take our biggest one, we already did a search to figure that out this loop.
        if(iRet <= 0)
        {
            iRet = iMaxScore;
        }
        return iRet;
    }

    public DateTime GetStreakExpirationTimeFromNowForWinningStreakLen(int iStreak)
    {
        DateTime dtRet = DateTime.MinValue;
        // DateTime.MinValue is returned for streaks of zero or less, and when the chosen entry has
        // no positive expiration.
        if(iStreak > 0)
        {
            PrimeEventWinStreakInfo objStreakInfo = null;
            foreach (PrimeEventWinStreakInfo objCurStreakInfo in PrimeEventWinStreakInfo)
            {
                if (objCurStreakInfo.WinStreakLen == iStreak)
                {
                    objStreakInfo = objCurStreakInfo;
                    break;
                }
                // Without an exact match, the entry with the longest WinStreakLen is used: with
                // entries for 1, 2 and 3 and a streak of 5, the entry for 3 applies.
                if (objStreakInfo == null)
                {
                    objStreakInfo = objCurStreakInfo;
                }
                else if(objCurStreakInfo.WinStreakLen > objStreakInfo.WinStreakLen )
                {
                    objStreakInfo = objCurStreakInfo;
                }
            }
                
            
            if (objStreakInfo != null && objStreakInfo.WinningStreakExpirationTimeInSeconds > 0)
            {
                dtRet = AppManager.Instance.StorageManager.CurrentDateTime().AddSeconds(objStreakInfo.WinningStreakExpirationTimeInSeconds);
            }
        }
        
        return dtRet;
    }
    #endregion

    #region Implementation

    /// <summary>
    ///     Ensures that the scr events is sorted when the first call to GetXXXXX is made
    /// </summary>
    private void EnsureSorted()
    {
        // If we have not sorted already, do so now
        if (false == sorted && null != Items)
        {
            // This ID order fixes index positions and tie-breaking for every lookup above. The
            // flag makes it run only once.
            Items.Sort(
                delegate(PrimeEventConfig item1, PrimeEventConfig item2)
                {
                    return item1.ID.CompareTo(item2.ID);
                }
            );
            sorted = true;
        }
    }
    #endregion
}
