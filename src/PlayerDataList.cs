using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// All player cards, read from PlayerDataList.xml; each PlayerData child element becomes one entry,
/// in document order.
/// </summary>
[Serializable]
[XmlType("PlayerDataList")]
public class PlayerDataList : Serializable<PlayerDataList>
{
	private PlayerData[] players;
	private Dictionary<string, PlayerData> playersByID;

	[XmlElement("PlayerData")]
	public PlayerData[] Players {
		get { return players; }
		set {
			players = value;
			playersByID = null;
		}
	}

	/// <summary>
	/// Null for a null, unknown or "-1" id. The index is built on the first lookup; with duplicate
	/// ids the first card wins.
	/// </summary>
	public PlayerData getByID(string ID) {
		if (ID == null || players == null) {
			return null;
		}

		if (playersByID == null) {
			playersByID = new Dictionary<string, PlayerData>();
			foreach (PlayerData player in players) {
				if (player != null && player.ID != null && !playersByID.ContainsKey(player.ID)) {
					playersByID.Add(player.ID, player);
				}
			}
		}

		PlayerData playerData;
		playersByID.TryGetValue(ID, out playerData);
		return playerData;
	}
}
