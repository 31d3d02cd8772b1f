/*
 * Queries the RANDOM_MATCH leaderboard for the current player's own entry. On a successful reply
 * it sets the stored WantsToPlay flag to false, whether or not an entry came back. The action
 * finishes on success or terminates on failure, and the optional callback is then told which.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class CheckIfUserIsWaitingForAMatchAction : GameAction
{
    private Action<bool> _callback;
    public CheckIfUserIsWaitingForAMatchAction(Action<bool> callback)
    {
        _callback = callback;
    }
    
    public override void Start()
    {
        base.Start();
        if (Telbeto.Instance.loginType == LoginType.NONE)
        {
            // Fail the change because we are not logged in
            Terminate();
            return;
        }
        List<string> playerIds = new List<string>();
        playerIds.Add(AppManager.Instance.StorageManager.UserData.ID);
        Telbeto.Instance.GetLeaderboardEntries("RANDOM_MATCH", playerIds, EntityType.PLAYER, OnGetLeaderboardEntries);
    }
    
    void OnGetLeaderboardEntries(GetLeaderboardEntriesMessage message)
    {
        bool success = true;
        if (message.response.status == Status.SUCCESS)
        {
            // Both branches store false, so the entry count does not change the stored flag.
            if (message.response.entries.Count > 0)
            {
                AppManager.Instance.StorageManager.UserData.WantsToPlay = false;
            }
            else
            {
                AppManager.Instance.StorageManager.UserData.WantsToPlay = false;
            }
            success = true;
            Finish();
        }
        else
        {
            success = false;
            Terminate();
        }

        // The callback runs after Finish or Terminate has already been called, and receives the
        // same outcome.
        if (_callback != null)
        {
            _callback(success);
        }
    }
}
