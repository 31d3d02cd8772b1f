#region Using

using System;
using System.Xml;
using System.Xml.Serialization;

 
#endregion


/// <summary>
/// Gameplan entity class.
/// </summary>
[XmlType("Gameplan")]
public class Gameplan : Serializable<Gameplan>
{
    /// <summary>
    /// EBattingOrder enum
    /// </summary>
	public enum EBattingOrder
	{
		/// <summary>
		/// Enum order is part of the serialized form only by name, so members can be reordered but
		/// not renamed without breaking stored gameplans.
		/// </summary>
		Standard,
		VsLeftAndVsRight,
	}

    /// <summary>
    /// Type of play frequency
    /// </summary>
	public enum EFrequency
	{
		Rare,
		Average,
		Lots,
        Extreme,
	}

    /// <summary>
    /// Batting Order
    /// </summary>
    [XmlAttribute("BattingOrder")]
    public EBattingOrder BattingOrder = EBattingOrder.Standard;

    /// <summary>
    /// Consider Bunting
    /// </summary>
    [XmlAttribute("ConsiderBunting")]
    public EFrequency ConsiderBunting = EFrequency.Average;
        
    /// <summary>
    /// Consider Stealing
    /// </summary>
    [XmlAttribute("ConsiderStealing")]
    public EFrequency ConsiderStealing = EFrequency.Average;

    /// <summary>
    /// Infield in
    /// </summary>
    [XmlAttribute("InfieldIn")]
    public EFrequency InfieldIn = EFrequency.Average;

    /// <summary>
    /// Infield shifts
    /// </summary>
    [XmlAttribute("InfieldShifts")]
    public EFrequency InfieldShifts = EFrequency.Average;

    /// <summary>
    /// Intentional walks
    /// </summary>
    [XmlAttribute("IntentionalWalks")]
    public EFrequency IntentionalWalks = EFrequency.Average;

    /// <summary>
    /// Gameplan Constructor
    /// </summary>
    public Gameplan() : base()
    {
    }

    /// <summary>
    /// Compare two gameplan and returns true if they are the same
    /// </summary>
    /// <param name="gameplan1"></param>
    /// <param name="gameplan2"></param>
    /// <returns></returns>
    public static bool AreTwoGameplansTheSame(Gameplan gameplan1, Gameplan gameplan2)
    {
        // Compares every strategy setting; the first difference found makes the result false.
        var result = true;

        if (gameplan1.ConsiderBunting != gameplan2.ConsiderBunting)
        {
            result = false;
        }
        else if (gameplan1.ConsiderStealing != gameplan2.ConsiderStealing)
        {
            result = false;
        }
        else if (gameplan1.InfieldIn != gameplan2.InfieldIn)
        {
            result = false;
        }
        else if (gameplan1.InfieldShifts != gameplan2.InfieldShifts)
        {
            result = false;
        }
        else if (gameplan1.IntentionalWalks != gameplan2.IntentionalWalks)
        {
            result = false;
        }
        else if (gameplan1.BattingOrder != gameplan2.BattingOrder)
        {
            result = false;
        }

        return result;
    }
}
