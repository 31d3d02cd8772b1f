/*
 * Builds a LeaderboardData view of one board through three chained requests: the local user's own
 * entry, then ranks 1 to 3, then a window of ranks around the user. Each reply handler fills part
 * of the shared leaderboardData field and starts the next request, so the handlers run strictly in
 * that order. A logged-out session or any failed status terminates the action and passes the
 * partly filled data to the callback. On every path the callback, if set, receives the same
 * non-null object.
 */
using UnityEngine;
using zenmetor.Telbeto;
using System.Collections.Generic;
using System;

public class GetLeaderboardEntriesAction : BaseLeaderboardAction {

    private ELeaderboardType _leaderboardType;
    private ELeaderboardScope _leaderboardScope;
    private ELeaderboardRecency _leaderboardRecency;

    private Action<LeaderboardData> _callback;

    private string leaderboardName;
    private LeaderboardData leaderboardData;

    public GetLeaderboardEntriesAction(ELeaderboardType leaderboardType, ELeaderboardScope leaderboardScope, ELeaderboardRecency leaderboardRecency, Action<LeaderboardData> callback) {
        // Created up front so every exit path, the logged-out one included, has an object to hand
        // back.
        leaderboardData = new LeaderboardData();

        _leaderboardType = leaderboardType;
        _leaderboardScope = leaderboardScope;
        _leaderboardRecency = leaderboardRecency;
        _callback = callback;
    }

    public override void Start() {
        base.Start();

        if(Telbeto.Instance.loginType == LoginType.NONE) {
            Terminate();

            if(_callback != null) {
                _callback(leaderboardData);
            }
            return;
        }

        // Kept in a field because both later requests reuse the same board name.
        leaderboardName = LeaderboardName(_leaderboardType, _leaderboardScope, _leaderboardRecency); 


        leaderboardData.leaderboardName = leaderboardName;

        // Asks only for the local user's entry; an empty reply means the user has no rank on this
        // board and leaves me null.
        Telbeto.Instance.GetLeaderboardEntries(leaderboardName, new List<string>{AppManager.Instance.StorageManager.UserData.ID}, EntityType.PLAYER, OnGetLeaderboardEntries);

       
        
    }

    private void OnGetLeaderboardEntries(GetLeaderboardEntriesMessage message) {
        if(message.response.status == Status.SUCCESS) {
            
            if(message.response.entries.Count == 0) {
                leaderboardData.me = null;
            }
            else {
                RankedLeaderboardEntry entry = message.response.entries[0];

                LeaderboardDataEntry myData = new LeaderboardDataEntry();
                myData.playerId = entry.ownerId;
                myData.rank = (int)entry.entryValueRank;
                myData.value = (int)entry.value;
                myData.nickName = entry.extraInfo;

                leaderboardData.me = myData;
            }
            
            // The top three ranks are requested next whether or not the user has an entry.
            Telbeto.Instance.GetLeaderboardEntriesByRankRange(leaderboardName, 1, 3, EntityType.PLAYER, OnGetTopdEntriesByRankRange);
        }
        else {
            Terminate();

            if(_callback != null) {
                _callback(leaderboardData);
            }
        }
        
    }

    private void OnGetTopdEntriesByRankRange(GetLeaderboardEntriesByRankRangeMessage message) {
        if(message.response.status == Status.SUCCESS) {

            // totalEntries comes from this reply and caps the rank window computed below.
            leaderboardData.totalEntries = (int)message.response.totalEntries;

            if(message.response.entries != null && message.response.entries.Count > 0) {
                List<LeaderboardDataEntry> topData = new List<LeaderboardDataEntry>();
                foreach(var entry in message.response.entries) {
                    
                    LeaderboardDataEntry myData = new LeaderboardDataEntry();
                    myData.playerId = entry.ownerId;
                    myData.rank = (int)entry.entryValueRank;
                    myData.value = (int)entry.value;
                    myData.nickName = entry.extraInfo;
                    topData.Add(myData);
                }
                leaderboardData.top = topData;
            }
            else {
                leaderboardData.top = null;
            }

            int minRange;
            int maxRange;

            // The window runs from two ranks above the user to seven below. For example, rank 10
            // on a 50-entry board gives 8..17, and rank 1 gives -1, raised to 0, so 0..8.
            if(leaderboardData.me != null) {
                
                minRange = leaderboardData.me.rank - 2;
                if(minRange < 0) {
                    minRange = 0;
                }

                maxRange = leaderboardData.me.rank + 7;
                // The upper bound is capped at totalEntries, so a board with 5 entries ends at
                // rank 5.
                if(maxRange > leaderboardData.totalEntries) {
                    maxRange = leaderboardData.totalEntries;
                }

            }
            else {
                // Without an own entry the window starts at rank 3 and ends at 10, or at
                // totalEntries if that is smaller; for example, a 6-entry board gives 3..6.
                minRange = 3;

                maxRange = minRange + 7;
                if(maxRange > leaderboardData.totalEntries) {
                    maxRange = leaderboardData.totalEntries;
                }
            }

            Telbeto.Instance.GetLeaderboardEntriesByRankRange(leaderboardName, minRange, maxRange, EntityType.PLAYER, OnGetLeaderboardEntriesByRankRange);
        }
        else {
            Terminate();

            if(_callback != null) {
                _callback(leaderboardData);
            }    
        }
    }
    
    private void OnGetLeaderboardEntriesByRankRange(GetLeaderboardEntriesByRankRangeMessage message) {
        // A successful reply with no entries still finishes normally, with entries set to null.
        if(message.response.status == Status.SUCCESS) {

            if(message.response.entries != null && message.response.entries.Count > 0) {

                List<LeaderboardDataEntry> entriesData = new List<LeaderboardDataEntry>();
                foreach(var entry in message.response.entries) {
                    LeaderboardDataEntry entryData = new LeaderboardDataEntry();
                    entryData.playerId = entry.ownerId;
                    entryData.rank = (int)entry.entryValueRank;
                    entryData.value = (int)entry.value;
                    entryData.nickName = entry.extraInfo;
                    entriesData.Add(entryData);
                }
                leaderboardData.entries = entriesData;
            }
            else {
                leaderboardData.entries = null;
            }

            

            Finish();

            if(_callback != null) {
                _callback(leaderboardData);
            }
            return;
        }


        Terminate();

        if(_callback != null) {
            _callback(leaderboardData);
        }
        
    }
    
    
}
