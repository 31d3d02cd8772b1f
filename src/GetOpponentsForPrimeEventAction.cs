/*
 * Gathers tournament opponents for a prime event at a given division rank. It asks the
 * division-rank matchmaking board for up to NUMBER_OF_OPPONENTS players at exactly the bonus-game
 * score for that rank. It then fetches five attributes for all found players in one batch request
 * and turns every player who has all five into a UserDataForTournament. Once matchmaking has
 * answered, SetRemainingDefaultOpponents tops the list up from configured playoff rosters to at
 * least four entries before it reaches the callback.
 */
using UnityEngine;
using System.Collections;
using zenmetor.Telbeto;
using System;
using System.Linq;
using System.Collections.Generic;

public class GetOpponentsForPrimeEventAction : GameAction {

    private Action<List<UserDataForTournament>> _callback;
    private int _iDivisionRankForOpponents;
    /// <summary>
    /// Maximum number of players asked for from matchmaking.
    /// </summary>
    private static int NUMBER_OF_OPPONENTS = 4;

    public GetOpponentsForPrimeEventAction(int iDivisionRankForOpponents, Action<List<UserDataForTournament>> callback) {
        _iDivisionRankForOpponents = iDivisionRankForOpponents;
        _callback = callback;
    }

    public override void Start() {
        base.Start();

        if(Telbeto.Instance.loginType == LoginType.NONE) {
            Terminate();
            return;
        }
        
        // The score bounds are equal, so only players whose score matches the one for
        // _iDivisionRankForOpponents exactly are returned.
        Telbeto.Instance.GetMatchesByScoreRange(SetDivisionRankForBonusGameMatchmakingAction.DIVISION_RANK_MATCHMAKING_ID, PresenceType.EITHER, AppManager.Instance.StorageManager.UserData.ID, AppManager.Instance.StorageManager.UserData.GetBonusGameMatchScore(_iDivisionRankForOpponents), AppManager.Instance.StorageManager.UserData.GetBonusGameMatchScore(_iDivisionRankForOpponents), NUMBER_OF_OPPONENTS, OnGetMatchesByScoreRange);
    }
    
    private void OnGetMatchesByScoreRange(GetMatchesByScoreRangeMessage message) {
        // On a failed status the list is made only of default rosters.
        if(message.response.status == Status.SUCCESS) {
            // An empty successful reply is handled the same way as a failure, with defaults only.
            if(message.response.entries.Count > 0) {
                
                // Only the player IDs are kept; they form the batch list for the attribute
                // request.
                IEnumerable<string> opponentIds = message.response.entries.Select(entry => entry.playerId);
                List<string> results = opponentIds.ToList();
                
                List<string> reportedAttributes = new List<string>();
                reportedAttributes.Add(ETelbeToPlayerAttributeKey.Roster.ToString());
                reportedAttributes.Add(ETelbeToPlayerAttributeKey.UpgradesOwned.ToString());
                reportedAttributes.Add(ETelbeToPlayerAttributeKey.ActiveUniformID.ToString());
                reportedAttributes.Add(ETelbeToPlayerAttributeKey.GameplanData.ToString());
                reportedAttributes.Add(ETelbeToPlayerAttributeKey.UserProgressionData.ToString());
                
                Telbeto.Instance.GetAttributesForPlayers(results, reportedAttributes, OnGetAttributesForPlayers);
                
                
            }
            else {
                List<UserDataForTournament> userData = new List<UserDataForTournament>();
                SetRemainingDefaultOpponents(userData);
                _callback(userData);
                Finish();
            }
        }
        else {
            List<UserDataForTournament> userData = new List<UserDataForTournament>();
            SetRemainingDefaultOpponents(userData);
            _callback(userData);
            Finish();
        }
        
        
        
    }
    
    private void OnGetAttributesForPlayers(GetAttributesForPlayersMessage message) {

        List<UserDataForTournament> userData = new List<UserDataForTournament>();

        if(message.response.status == Status.SUCCESS) {
            foreach(PlayerAndAttributes pAndA in message.response.playerAndAttributesList){

                // Players missing any of the five keys are dropped, and the defaults added below
                // fill the places they leave.
                if(new[] { ETelbeToPlayerAttributeKey.Roster, ETelbeToPlayerAttributeKey.UpgradesOwned, ETelbeToPlayerAttributeKey.ActiveUniformID, ETelbeToPlayerAttributeKey.GameplanData, ETelbeToPlayerAttributeKey.UserProgressionData }.Any(k => !pAndA.attributes.Exists(a => a.name == k.ToString()))) {
                    continue;
                }

                // Find returns null for any attribute that is absent; players missing any are
                // skipped above.
                PlayerAttribute rosterData = pAndA.attributes.Find(a => a.name == ETelbeToPlayerAttributeKey.Roster.ToString());
                // Roster, upgrades, gameplan and progression values are parsed from XML, while the
                // uniform ID is used as its string form.
                RosterData rdata = Serializable<RosterData>.FromXML(rosterData.value.ToString());
                
                PlayerAttribute upgradesMapData = pAndA.attributes.Find(a => a.name == ETelbeToPlayerAttributeKey.UpgradesOwned.ToString());
                UpgradesOwned uomdata = Serializable<UpgradesOwned>.FromXML(upgradesMapData.value.ToString());
                
                PlayerAttribute activeUniformData = pAndA.attributes.Find(a => a.name == ETelbeToPlayerAttributeKey.ActiveUniformID.ToString());
                string auidata = activeUniformData.value.ToString();
                
                PlayerAttribute gameplanData = pAndA.attributes.Find(a => a.name == ETelbeToPlayerAttributeKey.GameplanData.ToString());
                Gameplan gdata = Serializable<Gameplan>.FromXML(gameplanData.value.ToString());
                
                PlayerAttribute userProgressionData = pAndA.attributes.Find(a => a.name == ETelbeToPlayerAttributeKey.UserProgressionData.ToString());
                UserProgressionData updata = Serializable<UserProgressionData>.FromXML(userProgressionData.value.ToString());

                // ID and nickname come from the player info, not from the attributes.
                UserDataForTournament ud = new UserDataForTournament(pAndA.playerInfo.playerId, pAndA.playerInfo.nickName, rdata, uomdata, auidata, gdata, updata);

                userData.Add(ud);
                
            }

        }

        // Also runs when the attribute request fails, in which case userData is still empty and
        // all four entries come from defaults.
        SetRemainingDefaultOpponents(userData);
        _callback(userData);

        Finish();

    }

    /// <summary>
    /// Appends default opponents until the list holds four, starting one rank below the requested
    /// division and stepping down, with rank 0 reused once it is reached. For example, rank 2 with
    /// one real opponent starts at roster 1 and adds rosters 1, 0 and 0.
    /// </summary>
    private void SetRemainingDefaultOpponents(List<UserDataForTournament> userData) {

        int divisionRank;
        if(_iDivisionRankForOpponents > 0) {
            divisionRank = _iDivisionRankForOpponents - 1; // take max of 5 if max is 6
        }
        else {
            divisionRank = 0;
        }

        // A list that already holds four or more entries is left unchanged.
        while(userData.Count < 4) {
            UserData ud = AppManager.Instance.StorageManager.Configuration.PlayoffRosters.getByRank(divisionRank);
            
            UserDataForTournament userDataTournament = new UserDataForTournament(ud.ID, ud.Name, ud.RosterData, ud.UpgradesOwned, ud.ActiveUniformID, ud.Gameplan, ud.UserProgressionData);
            userData.Add(userDataTournament);

            if(divisionRank > 0) {
                divisionRank--;
            }
        }
    } 
}
