using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Local notification settings: the scheduler's limits and one creation entry (alert text and
/// priority) per notification type.
/// </summary>
[Serializable]
[XmlType("LocalNotificationConfig")]
public class LocalNotificationConfig : Serializable<LocalNotificationConfig>
{
    [XmlElement("LocalNotificationScheduler")]
    public LocalNotificationScheduler LocalNotificationScheduler;

    [XmlElement("LocalNotificationCreationData")]
    public List<LocalNotificationCreationData> LocalNotificationCreationObjects = new List<LocalNotificationCreationData>();
}
