/*
 * Writes the roster held in local user data to the Telbeto player record. Start sends the roster
 * as the only attribute. OnSaveRosterData judges success by the OK status alone, ends the action
 * accordingly, then hands the boolean to the callback if one was given.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class SaveRosterAction : GameAction
{
    private Action<bool> _callback;

    public SaveRosterAction( Action<bool> callback  )
    {
        this._callback = callback;
    }

    public override void Start()
    {
        base.Start();

        // Logged-out users end here with Terminate and no callback.
        if (Telbeto.Instance.loginType == LoginType.NONE)
        {
            Terminate();
            return;
        }

        List<PlayerAttribute> attributeList = new List<PlayerAttribute>();

        PlayerAttribute missionAttr = TelbeToAttribute.RosterAttribute(AppManager.Instance.StorageManager.UserData);
        attributeList.Add(missionAttr);

        Telbeto.Instance.SetAttributes(Telbeto.Instance.playerInfo.playerId, attributeList, new SetAttributesMessage.OnResponse(this.OnSaveRosterData));
    }

    private void OnSaveRosterData(SetAttributesMessage message)
    {
        bool dataSaved = true;
        if (message.response.status == OperationStatus.OPERATION_STATUS_OK)
        {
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
