using System;
using System.Xml.Serialization;

/// <summary>
/// One price in consumables (rings for elite draft picks). In the XML of a priced item it reads as
/// &lt;ConsumablePrice Type="GREEN_RING" Cost="3"/&gt;.
/// </summary>
[Serializable]
[XmlType("PriceObjectConsumable")]
public class PriceObjectConsumable
{
    [XmlAttribute("Type")]
    public ConsumableType Type { get; set; }

    [XmlAttribute("Cost")]
    public int Cost { get; set; }

    /// <summary>
    /// Sum of the costs of every price object of the given consumable type; 0 when there is none.
    /// </summary>
    public static int GetTotalCost(PriceObjectConsumable[] prices, ConsumableType type)
    {
        int total = 0;
        if (prices != null)
        {
            foreach (PriceObjectConsumable price in prices)
            {
                if (price != null && price.Type == type)
                {
                    total += price.Cost;
                }
            }
        }
        return total;
    }
}
