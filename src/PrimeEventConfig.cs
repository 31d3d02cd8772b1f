/*
 * Holds one prime event's settings read from XML: ID, name, start and end dates, opponent-division
 * offset, win and loss reward mappings, alert window, and nested final-standings and
 * point-threshold rewards. Dates pass through string proxy properties that format and parse with
 * the invariant culture. A date that fails to parse clears DatesAreValid instead of throwing.
 * GetStartingOpponentDivisionRank offsets the user's effective progression division by the
 * configured amount.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

[Serializable]
[XmlType("PrimeEventConfig")]
public class PrimeEventConfig : Serializable<PrimeEventConfig>
{
    #region Fields
    [XmlElement ("PrimeEventFinalStandingsRewards")]
    public PrimeEventFinalStandingsRewards FinalStandingsRewards;

    [XmlElement("PrimeEventPointThresholdsAndRewards")]
    public PrimeEventPointThresholdsAndRewards PointThresholdsAndRewards;

    /// <summary>
    /// Only the proxy setters change this, and only to false. A later successful parse does not
    /// restore it, so one bad date keeps the event flagged.
    /// </summary>
    public bool DatesAreValid = true;

    [XmlAttribute("ID")]
    public string ID
    {
        get;
        set;
    }

    [XmlAttribute("Name")]
    public string Name
    {
        get;
        set;
    }

    [XmlAttribute("EventStartDate")]
    public string EventStartDateProxy
    {
        get
        {
            // The format drops seconds, so a start time written back out loses any seconds it had.
            return EventStartDate.ToString("MM/dd/yyyy HH:mm", CultureInfo.InvariantCulture);
        }
        set
        {
            try
            {
                // DateTime.Parse uses the invariant culture. On failure the date keeps its
                // previous value and the event is flagged invalid.
                EventStartDate = DateTime.Parse(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                DatesAreValid = false;
            }
        }
    }

    [XmlIgnore]
    public DateTime EventStartDate { get; set; }

    [XmlAttribute("EventEndDate")]
    public string EventEndDateProxy
    {
        get
        {
            return EventEndDate.ToString("MM/dd/yyyy HH:mm", CultureInfo.InvariantCulture);
        }
        set
        {
            try
            {
                EventEndDate = DateTime.Parse(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                DatesAreValid = false;
            }
        }
    }

    [XmlIgnore]
    public DateTime EventEndDate { get; set; }

    [XmlAttribute("StartingOpponentDivisionRankBelowUser")]
    public int StartingOpponentDivisionRankBelowUser
    {
        get;
        set;
    }

    [XmlAttribute("EndOfGameRewardPayoffMappingWin")]
    public int EndOfGameRewardPayoffMappingWin
    {
        get;
        set;
    }

    [XmlAttribute("EndOfGameRewardPayoffMappingLoss")]
    public int EndOfGameRewardPayoffMappingLoss
    {
        get;
        set;
    }

    [XmlAttribute("MaxHoursBeforeEventToShowAlertPopup")]
    public int MaxHoursBeforeEventToShowAlertPopup
    {
        get;
        set;
    }
    #endregion

    #region Methods

    public int GetStartingOpponentDivisionRank()
    {

        // The result is clamped at zero. Example: division 5 with offset 2 gives 3; offset 7 gives
        // -2, which becomes 0.
        int nTarget = AppManager.Instance.StorageManager.UserData.GetEffectiveProgressionDivisionForCompetitions() - StartingOpponentDivisionRankBelowUser;
        if (nTarget < 0)
            nTarget = 0;
        return nTarget;
    }

    public string EventStartDateProxyWithoutTime()
    {
        // No culture is passed, so the "/" separator follows the current culture, unlike the
        // invariant-culture proxy properties.
        return EventStartDate.ToString("MM/dd/yyyy");
    }

    public string EventEndDateProxyWithoutTime()
    {
        return EventEndDate.ToString("MM/dd/yyyy");
    }
    #endregion
}
