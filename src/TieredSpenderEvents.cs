using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The configured tiered spender events, found by ID or by date like the prime events.
/// </summary>
[Serializable]
[XmlType("TieredSpenderEvents")]
public class TieredSpenderEvents : Serializable<TieredSpenderEvents>, Repository<TieredSpenderEvent>
{
    [XmlElement("TieredSpenderEvent")]
    public List<TieredSpenderEvent> Items = new List<TieredSpenderEvent>();

    public TieredSpenderEvent GetByID(string strID)
    {
        foreach (TieredSpenderEvent tse in Items)
        {
            if (tse.ID == strID)
            {
                return tse;
            }
        }
        return null;
    }

    /// <summary>
    /// The event running at the given time (both ends inclusive), first listed on overlap, or null.
    /// </summary>
    public TieredSpenderEvent GetActiveForDate(DateTime dt)
    {
        foreach (TieredSpenderEvent tse in Items)
        {
            if (tse.EventStartDate <= dt && tse.EventEndDate >= dt)
            {
                return tse;
            }
        }
        return null;
    }

    public TieredSpenderEvent GetActiveForRightNow()
    {
        return GetActiveForDate(AppManager.Instance.StorageManager.CurrentDateTime());
    }

    public bool ActiveNow()
    {
        return GetActiveForRightNow() != null;
    }

    /// <summary>
    /// ID of the event running now, or null.
    /// </summary>
    public string ActiveNowID()
    {
        TieredSpenderEvent tse = GetActiveForRightNow();
        return tse == null ? null : tse.ID;
    }

    /// <summary>
    /// The soonest event that has not started yet but starts within twelve hours, or null.
    /// </summary>
    public TieredSpenderEvent GetBecomingActiveWithinNextTwelveHours()
    {
        DateTime now = AppManager.Instance.StorageManager.CurrentDateTime();
        DateTime limit = now.AddHours(12);
        TieredSpenderEvent first = null;
        foreach (TieredSpenderEvent tse in Items)
        {
            if (tse.EventStartDate > now && tse.EventStartDate <= limit)
            {
                if (first == null || tse.EventStartDate < first.EventStartDate)
                {
                    first = tse;
                }
            }
        }
        return first;
    }

    /// <summary>
    /// Events lying wholly inside the range, in list order.
    /// </summary>
    public List<TieredSpenderEvent> GetEventConfigsBetween(DateTime startDate, DateTime endDate)
    {
        List<TieredSpenderEvent> eventsFitting = new List<TieredSpenderEvent>();
        foreach (TieredSpenderEvent tse in Items)
        {
            if (tse.EventStartDate >= startDate && tse.EventEndDate <= endDate)
            {
                eventsFitting.Add(tse);
            }
        }
        return eventsFitting;
    }
}
