/*
 * Works out the user's bracket tournament status from saved user data, checking in this order: not
 * in a tournament, reward ready to collect, a game for the current round in progress, and
 * otherwise a game that still needs creating.
 */
using UnityEngine;

public class BracketTournamentStatus
{
    public static EBracketTournamentStatus GetBracketTournamentStatus()
    {
        EBracketTournamentStatus eStatus;

        if(!AppManager.Instance.StorageManager.UserData.IsUserCurrentlyInTournament())
        {
            eStatus = EBracketTournamentStatus.NotInTournament;
        }
        else if (AppManager.Instance.StorageManager.UserData.BracketTournamentData.CanCollectRewardNow)
        {
            eStatus = EBracketTournamentStatus.ReadyToCollectReward;
        }
        else
        {
            // NeedGameCreated is the default. It becomes GameInProgress only when the current
            // round exists, its GameID is not "-1", and that ID is found in the user's game list.
            eStatus = EBracketTournamentStatus.NeedGameCreated;
            BracketTournamentRoundData roundData = AppManager.Instance.StorageManager.UserData.BracketTournamentData.GetRoundDataFromIndex(AppManager.Instance.StorageManager.UserData.BracketTournamentData.RoundIndex);
            if (roundData != null)
            {
                if (roundData.GameID != "-1")
                {
                    GameMetaData gameMetaData = AppManager.Instance.StorageManager.UserData.GameList.Get(roundData.GameID);
                    if (gameMetaData != null)
                    {
                        eStatus = EBracketTournamentStatus.GameInProgress;
                    }
                }
            }
        }

        return eStatus;
    }
}
