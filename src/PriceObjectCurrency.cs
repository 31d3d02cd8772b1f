using System;
using System.Xml.Serialization;

/// <summary>
/// One price in a currency. In the XML of a priced item it reads as
/// &lt;CurrencyPrice Type="HARD" Cost="50"/&gt;.
/// </summary>
[Serializable]
[XmlType("PriceObjectCurrency")]
public class PriceObjectCurrency
{
    [XmlAttribute("Type")]
    public ECurrencyType Type { get; set; }

    [XmlAttribute("Cost")]
    public int Cost { get; set; }

    /// <summary>
    /// Sum of the costs of every price object of the given currency; 0 when there is none.
    /// </summary>
    public static int GetTotalCost(PriceObjectCurrency[] prices, ECurrencyType type)
    {
        int total = 0;
        if (prices != null)
        {
            foreach (PriceObjectCurrency price in prices)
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
