/*
 * Saves four groups of statistics from local user data to Telbeto in one write: the user's overall
 * stats, stats against teams, stats for teams and per-player stats. Start adds them in that order
 * and sends the list once. OnSaveUserStats turns the single response status into Finish or
 * Terminate and into a boolean for the callback.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class SaveUserStatsAction : GameAction
{
    private Action<bool> _callback;

    public SaveUserStatsAction( Action<bool> callback  )
    {
        this._callback = callback;
    }

    public override void Start()
    {
        base.Start();

        if (Telbeto.Instance.loginType == LoginType.NONE)
        {
            // Logged-out runs end here without a callback.
            Terminate();
            return;
        }

        List<PlayerAttribute> attributeList = new List<PlayerAttribute>();

        PlayerAttribute userStatsAttribute = TelbeToAttribute.UserStatDataAttribute(AppManager.Instance.StorageManager.UserData);
        attributeList.Add(userStatsAttribute);

        PlayerAttribute againstTeamAttribute = TelbeToAttribute.AgainstTeamStatsAttribute(AppManager.Instance.StorageManager.UserData);
        attributeList.Add(againstTeamAttribute);

        PlayerAttribute forTeamAttribute = TelbeToAttribute.ForTeamStatsAttribute(AppManager.Instance.StorageManager.UserData);
        attributeList.Add(forTeamAttribute);

        PlayerAttribute playerStatsAttribute = TelbeToAttribute.PlayerStatsAttribute(AppManager.Instance.StorageManager.UserData);
        attributeList.Add(playerStatsAttribute);
        // All four attributes share this one request, so the callback's true or false applies to
        // the whole set.
        Telbeto.Instance.SetAttributes( Telbeto.Instance.playerInfo.playerId, attributeList, new SetAttributesMessage.OnResponse( this.OnSaveUserStats ) );
    }

    private void OnSaveUserStats( SetAttributesMessage message )
    {
        bool dataSaved = true;
        if( message.response.status == OperationStatus.OPERATION_STATUS_OK )
        {
            Finish();
        }
        else
        {
            dataSaved = false;
            Terminate();
        }

        if( _callback != null )
        {
            _callback( dataSaved );
        }
    }
}
