/*
 * Pairs the local user with a random opponent by looking up a RANDOM_MATCH leaderboard entry at
 * exactly the user's random-match score. On a hit, that player's ID seeds a shared
 * StartGameParams, and an ActionSequence carries it through several steps: fetching attributes,
 * creating the game, removing the opponent from the leaderboard, updating the user's want-to-play
 * state and sending an invite. Then CompleteFindRandomMatch hands the GameData to the callback.
 * When nobody is found, or the opponent's attributes can't be used, the user is marked as wanting
 * to play instead and the callback receives null.
 */
using UnityEngine;
using zenmetor.Telbeto;
using System;

public class RandomMatchActionResult {
    
}

public class FindRandomMatchAction : GameAction {

    public static string RANDOM_MATCHMAKING_ID = "RANDOM_MATCH";

    private Action<GameData> _callback;
    /// <summary>
    /// Shared by every action in the sequence, each of which reads or fills it in turn; GameData is
    /// read from it once the sequence reaches CompleteFindRandomMatch.
    /// </summary>
    private StartGameParams OnGetMatchesByScoreRangePars = new StartGameParams();

    public FindRandomMatchAction(Action<GameData> callback) {
        _callback = callback;
    }



    public override void Start() {
        base.Start();

        if(Telbeto.Instance.loginType == LoginType.NONE) {
            Terminate();
            return;
        }


        // The same score is passed as both lower and upper bound, so only entries at exactly that
        // score qualify, and one entry is asked for.
        Telbeto.Instance.GetMatchesByScoreRange(RANDOM_MATCHMAKING_ID, PresenceType.EITHER, AppManager.Instance.StorageManager.UserData.ID, AppManager.Instance.StorageManager.UserData.GetRandomMatchScore(), AppManager.Instance.StorageManager.UserData.GetRandomMatchScore(), 1, OnGetMatchesByScoreRange);
    }

    private void OnGetMatchesByScoreRange(GetMatchesByScoreRangeMessage message) {
        if(message.response.entries.Count > 0) {
            OnGetMatchesByScoreRangePars.MatchType = MatchType.RandomOpponent;
            OnGetMatchesByScoreRangePars.OpponentID = message.response.entries[0].playerId;

            Debug.Log("Found opponents wanting to play...");
            
    
            Debug.Log("My id: " + AppManager.Instance.StorageManager.UserData.ID);
            Debug.Log("Opponent id: " + OnGetMatchesByScoreRangePars.OpponentID);
            ActionSequence seq = new ActionSequence();
            
            // Passing true makes this step report false instead of substituting a default
            // opponent, so OnGetOpponentAttributesFail can fall back to queueing the user.
            seq.Add(new GetOpponentAttributesAction(OnGetMatchesByScoreRangePars, true, OnGetOpponentAttributesFail));
            seq.Add(new CreateGameFromAttributesAction(OnGetMatchesByScoreRangePars));
            seq.Add(new RemoveFromRandomMatchLeaderboardAction(OnGetMatchesByScoreRangePars));
            seq.Add(new MarkUserAsWantsToPlayAction(true, false, null));
            seq.Add(new InviteOpponentToGameAction(OnGetMatchesByScoreRangePars));
            seq.Add(new ActionTrigger(CompleteFindRandomMatch));
            seq.Start();
            
            return;
        }

        Debug.Log("No suitable opponents found, marking user as wanting to play...");
        new MarkUserAsWantsToPlayAction(true, true, MarkUserAsWantsToPlayActionCallback).Start();

    }

    private void OnGetOpponentAttributesFail(bool success) {
        if(success) {
            return;
        }
        // must have been a leaderboards issue, adding the user to the wants to play list... 
        Debug.Log("Could not find opponent by id, might be a leaderboard issue, marking user as wanting to play...");
        new MarkUserAsWantsToPlayAction(true, true, MarkUserAsWantsToPlayActionCallback).Start();

    }


    /// <summary>
    /// Runs as the sequence's last step through ActionTrigger, passing on whatever GameData the
    /// earlier steps stored on the shared params, and returns true.
    /// </summary>
    public bool CompleteFindRandomMatch() {

        if(_callback != null) {
            _callback(OnGetMatchesByScoreRangePars.GameData);
        }

        Finish();
        return true;
    }

    private void MarkUserAsWantsToPlayActionCallback(bool status) {
        


        if(status) {
            Debug.Log("Marked user as wants to play");

            Finish();
        }
        else {
            Debug.Log("Could not mark user as wants to play");
            Terminate();
        }

        // Null tells the caller that no game was made, whether or not marking the user succeeded.
        if(_callback != null) {
            _callback(null);
        }
    }

    
}
