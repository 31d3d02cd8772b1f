/*
 * Keeps GameMetaData summaries keyed by game ID in a serializable dictionary. Add rejects a
 * duplicate ID and logs an error, while AddOrUpdate replaces an existing entry. GamesLastUpdated
 * is marked XmlIgnore, so it lives only in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

[XmlTypeAttribute("GameList")]
public class GameList : Serializable<GameList>
{
	[XmlElementAttribute("GameDictionary")]
	private SerializableDictionary<string, GameMetaData> _Games = new SerializableDictionary<string, GameMetaData>();

	[XmlIgnoreAttribute]
	public Dictionary<string, DateTime> GamesLastUpdated = new Dictionary<string, DateTime>();
	
	public void Add(GameMetaData newGame) {
		if(!this._Games.ContainsKey(newGame.ID)) {
			this._Games.Add(newGame.ID, newGame);
		}
		else {
			// The existing entry is kept and the new one is dropped.
			Debug.LogError("GameList.Add " + newGame.ID + " " + newGame.HomeTeamName + " " + newGame.VisitingTeamName + ": The Game Already Exists In The List!");
		}
	}
	
	public void AddOrUpdate(GameMetaData gameData) {
		if(this._Games.ContainsKey(gameData.ID)) {
			this._Games[gameData.ID] = gameData;
		}
		else {
			this._Games.Add(gameData.ID, gameData);
		}
	}
	
	public List<GameMetaData> ToList() {
		// Returns a new list, so changing it does not change the stored dictionary.
		return this._Games.Values.ToList<GameMetaData>();
	}
	
	public GameMetaData Get(string ID) {
		GameMetaData gameMetaData;
		if(this._Games.TryGetValue(ID, out gameMetaData)) {
			return gameMetaData;
		}
		// Returns null when the ID is unknown, rather than throwing.
		return null;
	}
	
	public void Clear() {
		this._Games.Clear();
	}

	public bool Delete(string ID) {
		return _Games.Remove(ID);
	}

	public GameMetaData GetLeagueGameInProgressMetadata(string strLeagueID) {
		List<GameMetaData> gameDataList = this.ToList();
		foreach( GameMetaData gameMetaData in gameDataList ) {
			// Returns the first unfinished league game found for this league ID, or null if there
			// is none.
			if((gameMetaData.Matchup == MatchType.LeagueSimulation) && (gameMetaData.CompetitionID == strLeagueID) && !gameMetaData.Complete) {
				return gameMetaData;
			}
		}
		
		return null;
	}

}
