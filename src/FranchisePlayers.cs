using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The franchise players for rent, and HardCurrencyCost: the price of each further franchise
/// roster slot, indexed by the slots already unlocked.
/// </summary>
[Serializable]
[XmlType("FranchisePlayers")]
public class FranchisePlayers : Serializable<FranchisePlayers>
{
    [XmlElement("HardCurrencyCost")]
    public int[] HardCurrencyCost;

    [XmlElement("FranchisePlayer")]
    public FranchisePlayer[] Items;

    /// <summary>
    /// The franchise player with that ID, or null.
    /// </summary>
    public FranchisePlayer GetByID(string ID)
    {
        if (Items != null)
        {
            foreach (FranchisePlayer player in Items)
            {
                if (player.ID == ID)
                {
                    return player;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The franchise players the user does not have yet, neither on the team or inactive list nor
    /// on the franchise roster (those show as owned), in list order.
    /// </summary>
    public List<FranchisePlayer> GetFranchisePlayersToShowInStoreForThisUser()
    {
        List<FranchisePlayer> players = new List<FranchisePlayer>();
        if (Items != null)
        {
            UserData userData = AppManager.Instance.StorageManager.UserData;
            foreach (FranchisePlayer player in Items)
            {
                if (!userData.IsPlayerOwned(player.ID, true))
                {
                    players.Add(player);
                }
            }
        }
        return players;
    }
}
