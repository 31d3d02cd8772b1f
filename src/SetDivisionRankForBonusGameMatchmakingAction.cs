/*
 * Publishes the user's division rank as a Telbeto matchmaking score under a fixed matchmaking ID.
 * Start takes the rank from user progression data, adds a locale offset for Japanese or Korean,
 * and sends a one-score list. OnSetMatchmakingScore finishes or terminates the action on the
 * response status and passes the result to the callback.
 */
using System;
using System.Collections.Generic;
using Zenmetor.Localization;
using zenmetor.Telbeto;

public class SetDivisionRankForBonusGameMatchmakingAction : GameAction
{
    /// <summary>
    /// The matchmaking ID under which every score from this action is filed.
    /// </summary>
    public static string DIVISION_RANK_MATCHMAKING_ID = "DivisionRankForBonusGameMatchmaking";
    private Action<bool> _callback;

    public SetDivisionRankForBonusGameMatchmakingAction(Action<bool> callback)
    {
        _callback = callback;
    }

    public override void Start()
    {
        base.Start();

        if (Telbeto.Instance.loginType == LoginType.NONE)
        {
            Terminate();
            return;
        }

        MatchmakingScore myUserScore = new MatchmakingScore();
        myUserScore.matchmakingId = DIVISION_RANK_MATCHMAKING_ID;
        myUserScore.playerId = AppManager.Instance.StorageManager.UserData.ID;
        myUserScore.score = AppManager.Instance.StorageManager.UserData.UserProgressionData.DivisionRank;

        // The locale must equal "ja" or "ko" exactly; for any other locale the raw rank is sent.
        // For example, rank 7 with locale "ja" is sent as 7 plus JAPAN_MATCH_SCORE_OFFSET.
        if (Strings.Locale.Equals("ja"))
        {
            myUserScore.score += UserData.JAPAN_MATCH_SCORE_OFFSET;
        }
        else if (Strings.Locale.Equals("ko"))
        {
            myUserScore.score += UserData.KOREA_MATCH_SCORE_OFFSET;
        }

        List<MatchmakingScore> scoreList = new List<MatchmakingScore>();
        scoreList.Add(myUserScore);

        Telbeto.Instance.SetMatchmakingScores(scoreList, new SetMatchmakingScoresMessage.OnResponse(this.OnSetMatchmakingScore));
    }

    private void OnSetMatchmakingScore(SetMatchmakingScoresMessage message)
    {
        bool dataSaved = true;
        if (message.response.status == OperationStatus.OPERATION_STATUS_OK)
        {
            dataSaved = true;
            Finish();
        }
        else
        {
            dataSaved = false;
            Terminate();
        }

        if (_callback != null)
        {
            _callback(dataSaved);
        }
    }
}
