/*
 * Looks up one bonus-game opponent on the division-rank matchmaking board at exactly the user's
 * bonus-game match score, and stores the player ID in the caller's StartGameParams. Finding nobody
 * is not an error here: OpponentID is set to null, the action still finishes and the callback gets
 * true, which leaves later steps to handle the missing opponent.
 */
using UnityEngine;
using zenmetor.Telbeto;
using System;

public class FindRandomOpponentAction : GameAction {

    private Action<bool> _callback;
    private StartGameParams _pars;

    public FindRandomOpponentAction(StartGameParams pars, Action<bool> callback) {
        _callback = callback;
        _pars = pars;
    }


    public override void Start() {
        base.Start();
        
        if(Telbeto.Instance.loginType == LoginType.NONE) {
            Terminate();
            return;
        }


        Telbeto.Instance.GetMatchesByScoreRange(SetDivisionRankForBonusGameMatchmakingAction.DIVISION_RANK_MATCHMAKING_ID, PresenceType.EITHER, AppManager.Instance.StorageManager.UserData.ID, AppManager.Instance.StorageManager.UserData.GetBonusGameMatchScore(), AppManager.Instance.StorageManager.UserData.GetBonusGameMatchScore(), 1, OnGetMatchesByScoreRange);
    }

    private void OnGetMatchesByScoreRange(GetMatchesByScoreRangeMessage message) {
        if(message.response.entries.Count > 0) {
         
            Debug.Log("Found opponents wanting to play...");
            _pars.OpponentID = message.response.entries[0].playerId;
            Finish();
            
        }
        else {
            Debug.Log("No suitable opponents found");
            _pars.OpponentID = null;
            Finish();
        }
        if(_callback != null) {
            _callback(true);
        }
    }
}
