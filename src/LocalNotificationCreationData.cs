using System;
using System.Xml.Serialization;

[Serializable()]
[XmlTypeAttribute("LocalNotificationCreationData")]
/// <summary>
/// A base class that manages the creation logic for a single local notification. It has properties
/// such as what type of local notification it is, and also the alert body that will get displayed.
/// These publically settable properties are exposed by the Xml configuration.
/// </summary>
public class LocalNotificationCreationData : Serializable<LocalNotificationCreationData>
{
    /// <summary>
    /// Sets the type of Local Notification that you want to generate. This type is used for priority scheduling.
    /// </summary>
    public enum LocalNotificationType
    {
        // None should always be first!
        None,

        [XmlEnum]
        NewUserEngagement,

        [XmlEnum]
        NewRivals,

        [XmlEnum]
        CompetitiveEngagementTournaments,

        [XmlEnum]
        CompetitiveEngagementLeagues,

        [XmlEnum]
        TeamUpgrades,

        [XmlEnum]
        PrimeEventStart,
    
        [XmlEnum]
        PrimeEventEnd,
    
        [XmlEnum]
        FullEnergy,
    
        [XmlEnum]
        ItemSaleStart,
    
        [XmlEnum]
        ItemSaleEnd,
    
        [XmlEnum]
        TieredSpenderStart,
    
        [XmlEnum]
        TieredSpenderEnd,
        
        [XmlEnum]
        LeaderboardRankingsPosted
    }
    
    /// <summary>
    /// Sets the type of dynamic AlertBody field that you can configure. This must be a value that is
    /// passed into ScheduleLocalNotification in the sourceData fram you're calling it from.
    /// If you need to pass in a custom value not defined in this enum, be sure to build it into
    /// the CreateAlertBody function. You can use this enum as part of AlertBody configured in the
    /// Configuration XML file.
    /// </summary>
    public enum LocalNotificationAlertBodyDynamicValue
    {
        // None should always be first
        [XmlEnum]
        None,
        
        [XmlEnum]
        RivalOpponentName,
        
        [XmlEnum]
        PrimeEventName,
        
        [XmlEnum]
        ItemSaleName,
        
        [XmlEnum]
        TieredSpenderEventName,
        
        [XmlEnum]
        TieredSpenderEventStarValue,
        
        [XmlEnum]
        TieredSpenderEventStarPlayer
    }

    #region Initialization

    /// <summary>
    /// Initializes a new instance of the <see cref="LocalNotificationCreationData"/> class.
    /// </summary>
    public LocalNotificationCreationData()
    {
    }

    #endregion

    #region Xml Serialization

    /// <summary>
    /// Gets or sets the local notification type.
    /// </summary>
    /// <value>The local notification type.</value>
    [XmlAttribute("Type")]
    public LocalNotificationType Type { get; set; }

    /// <summary>
    /// Gets or sets the local notification priority.
    /// </summary>
    /// <value>The priority.</value>
    [XmlAttribute("Priority")]
    public int Priority { get; set; }

    /// <summary>
    /// Gets or sets the alert body.
    /// </summary>
    /// <value>The alert body.</value>
    [XmlAttribute("AlertBody")]
    public string AlertBody { get; set; }

    /// <summary>
    /// Gets or sets the dynamic value for alert body in {0}th position in string format.
    /// </summary>
    /// <value>The alert body dynamic value1.</value>
    [XmlAttribute("AlertBodyDynamicValue1")]
    public LocalNotificationAlertBodyDynamicValue AlertBodyDynamicValue1 { get; set; }

    /// <summary>
    /// Gets or sets the dynamic value for alert body in {1}th position in string format.
    /// </summary>
    /// <value>The alert body dynamic value2.</value>
    [XmlAttribute("AlertBodyDynamicValue2")]
    public LocalNotificationAlertBodyDynamicValue AlertBodyDynamicValue2 { get; set; }

    /// <summary>
    /// Gets or sets the dynamic value for alert body in {2}th position in string format.
    /// </summary>
    /// <value>The alert body dynamic value3.</value>
    [XmlAttribute("AlertBodyDynamicValue3")]
    public LocalNotificationAlertBodyDynamicValue AlertBodyDynamicValue3 { get; set; }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents the current <see cref="LocalNotificationCreationData"/>.
    /// </summary>
    /// <returns>A <see cref="System.String"/> that represents the current <see cref="LocalNotificationCreationData"/>.</returns>
    public override string ToString ()
    {
        return string.Format ("[LocalNotificationCreationData: Type={0}, Priority={1}, AlertBody={2}, AlertBodyDynamicValue1={3}, AlertBodyDynamicValue2={4}, AlertBodyDynamicValue3={5}]", (int) Type, Priority, AlertBody, AlertBodyDynamicValue1, AlertBodyDynamicValue2, AlertBodyDynamicValue3);
    }

    #endregion

    #region Local Notification Creation

    /// <summary>
    /// Generic AlertBody to substitute {0} and/or {1} and/or {2} from string format.
    /// </summary>
    /// <param name="sourceData">Source data.</param>
    public string CreateAlertBody(object sourceData)
    {
        string alertBody = string.Empty;

        string dynamicAlertBodyValue1 = GetDynamicValue(AlertBodyDynamicValue1, sourceData);
        string dynamicAlertBodyValue2 = GetDynamicValue(AlertBodyDynamicValue2, sourceData);
        string dynamicAlertBodyValue3 = GetDynamicValue(AlertBodyDynamicValue3, sourceData);

        // Placeholders {0} to {2} map to dynamic values 1 to 3, and unused slots are empty
        // strings. A placeholder beyond {2}, or malformed braces in AlertBody, makes string.Format
        // throw.
        alertBody = string.Format(this.AlertBody, dynamicAlertBodyValue1, dynamicAlertBodyValue2, dynamicAlertBodyValue3);
        
        return alertBody;
    }

    #endregion

    #region Get Dynamic Values for Alert Body

    /// <summary>
    /// Gets the dynamic value. This is called to get the correct data from the sourceData.
    /// When adding new LocalNotificationAlertBodyDynamicValue types, the logic must exist here 
    /// to get the appropriate data from the generic sourceData.
    /// </summary>
    /// <returns>The dynamic value.</returns>
    /// <param name="dynamicValueType">Dynamic value type.</param>
    /// <param name="sourceData">Source data.</param>
    string GetDynamicValue(LocalNotificationAlertBodyDynamicValue dynamicValueType, object sourceData)
    {
        string dynamicValue = string.Empty;

        // when adding new dynamic data to local notifications, this is how we access the generic sourceData
        // so that we can get the appropriate value to generate the alert body
        switch (dynamicValueType)
        {
            case LocalNotificationAlertBodyDynamicValue.RivalOpponentName:
            {
                if (sourceData != null)
                {
                    // For this case sourceData must be a string. Any other non-null type throws
                    // InvalidCastException.
                    dynamicValue = (string) sourceData;
                }
                break;
            }
            case LocalNotificationAlertBodyDynamicValue.PrimeEventName:
            {
                // These are explicit casts rather than "as" casts, so passing source data of the
                // wrong type throws instead of yielding an empty value. Only a null source gives
                // an empty string.
                PrimeEventConfig primeEventConfig = (PrimeEventConfig) sourceData;

                if (primeEventConfig != null)
                {
                    dynamicValue = primeEventConfig.Name;
                }

                break;
            }
            case LocalNotificationAlertBodyDynamicValue.ItemSaleName:
            {
                ItemSale itemSaleConfig = (ItemSale) sourceData;
                
                if (itemSaleConfig != null)
                {
                    dynamicValue = itemSaleConfig.Name;
                }

                break;
            }
            case LocalNotificationAlertBodyDynamicValue.TieredSpenderEventName:
            {
                TieredSpenderEvent tieredSpenderEventConfig = (TieredSpenderEvent) sourceData;
                
                if (tieredSpenderEventConfig != null)
                {
                    dynamicValue = tieredSpenderEventConfig.Name;
                }
                
                break;
            }
            case LocalNotificationAlertBodyDynamicValue.TieredSpenderEventStarValue:
            {
                TieredSpenderEvent tieredSpenderEventConfig = (TieredSpenderEvent) sourceData;
                
                if (tieredSpenderEventConfig != null)
                {
                    PlayerData playerData = tieredSpenderEventConfig.GetPlayerOfHighestTier();
                    
                    if (playerData != null)
                    {
                        // Prime players show the literal "Prime" instead of a star rating.
                        if (playerData.PrimePlayer)
                        {
                            dynamicValue = "Prime";
                        }
                        else
                        {
                            float starRating = playerData.OverallRating;
                            // float.ToString uses the current culture, so a rating of 4.5 can
                            // appear as "4,5 Star" on some devices.
                            dynamicValue = starRating.ToString() + " Star";
                        }
                    }
                }
                
                break;
            }
            case LocalNotificationAlertBodyDynamicValue.TieredSpenderEventStarPlayer:
            {
                TieredSpenderEvent tieredSpenderEventConfig = (TieredSpenderEvent) sourceData;
                
                if (tieredSpenderEventConfig != null)
                {
                    PlayerData playerData = tieredSpenderEventConfig.GetPlayerOfHighestTier();
                    
                    if (playerData != null)
                    {
                        dynamicValue = playerData.Firstname + " " + playerData.Lastname;
                    }
                }
                
                break;
            }
            default:
            {
                dynamicValue = string.Empty;
                break;
            }
        }

        return dynamicValue;
    }

    #endregion
}
