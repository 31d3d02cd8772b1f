using System;
using System.Xml.Serialization;

/// <summary>
/// A timed store sale. The flags name the kinds of merchandise it discounts; each item's own sale
/// price applies only while a sale with its flag is active.
/// </summary>
[Serializable]
[XmlType("ItemSale")]
public class ItemSale : Serializable<ItemSale>
{
    /// <summary>
    /// The last stretch of a sale in which it counts as almost over.
    /// </summary>
    static readonly TimeSpan ALMOST_OVER_TIME = TimeSpan.FromHours(24);

    [XmlAttribute("ID")]
    public string ID { get; set; }

    /// <summary>
    /// Localization key of the sale's title.
    /// </summary>
    [XmlAttribute("Name")]
    public string Name { get; set; }

    [XmlAttribute("MaxPercentOff")]
    public int MaxPercentOff { get; set; }

    [XmlAttribute("DraftPick")]
    public bool DraftPick { get; set; }

    [XmlAttribute("Consumable")]
    public bool Consumable { get; set; }

    [XmlAttribute("Upgrade")]
    public bool Upgrade { get; set; }

    [XmlAttribute("ThreePlayerPack")]
    public bool ThreePlayerPack { get; set; }

    [XmlAttribute("Uniform")]
    public bool Uniform { get; set; }

    [XmlAttribute("SaleStartDate")]
    public string SaleStartDateProxy
    {
        get
        {
            return SaleStartDate.ToString("MM/dd/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture);
        }
        set
        {
            SaleStartDate = DateTime.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [XmlIgnore]
    public DateTime SaleStartDate { get; set; }

    [XmlAttribute("SaleEndDate")]
    public string SaleEndDateProxy
    {
        get
        {
            return SaleEndDate.ToString("MM/dd/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture);
        }
        set
        {
            SaleEndDate = DateTime.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [XmlIgnore]
    public DateTime SaleEndDate { get; set; }

    /// <summary>
    /// True in the sale's last 24 hours, so the sale dialog comes back once more before it ends.
    /// </summary>
    public bool SaleIsAlmostOver()
    {
        TimeSpan timeLeft = SaleEndDate - AppManager.Instance.StorageManager.CurrentDateTime();
        return timeLeft > TimeSpan.Zero && timeLeft <= ALMOST_OVER_TIME;
    }
}
