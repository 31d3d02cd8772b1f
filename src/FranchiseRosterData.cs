/*
 * Stores the XML-mapped data for a franchise roster and the free-agent market. FranchiseRosterData
 * holds the unlocked slot count and the list of roster players, each with an ID and a count of
 * games left. FreeAgentCosts holds price rows keyed by star rating, and FreeAgentData holds a
 * timestamp and a list of player IDs.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlTypeAttribute("FranchiseRosterData")]
public class FranchiseRosterData : Serializable<FranchiseRosterData>
{
    [XmlAttributeAttribute("UnlockedSlots")]
	public int UnlockedSlots = 1;
	
	[XmlElementAttribute("FranchisePlayers")]
	public List<FranchiseRosterPlayer> Players = new List<FranchiseRosterPlayer>();
	
	public FranchiseRosterData() {
		
	}

	/// <summary>
	/// List.Find returns null when no player has this ID, so callers must check the result. A
	/// player whose ID is null makes Equals throw.
	/// </summary>
	public FranchiseRosterPlayer GetByID(string ID){
		FranchiseRosterPlayer refPlayer = Players.Find(p => p.ID.Equals(ID));
		return refPlayer;
	}

    public bool RemovePlayerFromFranchiseRoster(string ID)
    {
        int nCount = this.Players.Count;
        // Scans from the end and returns true after the first match, so at most one entry is
        // removed. Returns false if no ID matches.
        for (int i = (nCount - 1); i >= 0; --i)
        {
            if (this.Players[i].ID == ID)
            {
                AppManager.Instance.StorageManager.UserData.FranchiseRosterData.Players.RemoveAt(i);
                return true;
            }

        }

        return false;
    }

}

[XmlTypeAttribute("FranchiseRosterPlayer")]
public class FranchiseRosterPlayer : Serializable<FranchiseRosterPlayer>
{
	[XmlAttributeAttribute("ID")]
	public string ID { get; set; }

    [XmlAttributeAttribute("GamesLeft")]
	public int GamesLeft = 0;
	
	public FranchiseRosterPlayer() {
		
	}
	
	public FranchiseRosterPlayer(string ID, int gamesLeft) {
		this.ID = ID;
		this.GamesLeft = gamesLeft;
	}
	
}

[System.Serializable]
[XmlTypeAttribute("FreeAgentCosts")]
public class FreeAgentCosts : Serializable<FreeAgentCosts>
{
	[XmlElementAttribute("FreeAgentCost")]
	public FreeAgentCost[] Items;
}

[Serializable]
[XmlTypeAttribute("FreeAgentCost")]
public class FreeAgentCost : Serializable<FreeAgentCost> {
	
	[XmlAttributeAttribute("Stars")]
	public float Stars { get; set; }
	
	[XmlAttributeAttribute("SoftCurrencyPrice")]
	public int SoftCurrencyPrice { get; set; }
	
	[XmlAttributeAttribute("HardCurrencyPrice")]
	public int HardCurrencyPrice { get; set; }
}

[Serializable]
[XmlTypeAttribute("FreeAgentData")]
public class FreeAgentData : Serializable<FreeAgentData> {
	
	public DateTime lastUpdated;
	public List<string> PlayerIds = new List<string>();
}
