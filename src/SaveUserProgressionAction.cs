/*
 * Sends the user progression data kept in local storage to the Telbeto player record as a single
 * attribute. OnSaveUserProgression receives the response, finishes the action on OK or terminates
 * it otherwise, then forwards that outcome to the callback when one was supplied.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class SaveUserProgressionAction : GameAction
{
    private Action<bool> _callback;

    public SaveUserProgressionAction( Action<bool> callback  )
    {
        this._callback = callback;
    }

    public override void Start()
    {
        base.Start();

        // A missing login stops the action before the request, leaving the callback uncalled.
        if (Telbeto.Instance.loginType == LoginType.NONE)
        {
            Terminate();
            return;
        }

        List<PlayerAttribute> attributeList = new List<PlayerAttribute>();

        PlayerAttribute dataAttribute = TelbeToAttribute.UserProgressionDataAttribute( AppManager.Instance.StorageManager.UserData );
        attributeList.Add( dataAttribute );

        Telbeto.Instance.SetAttributes(Telbeto.Instance.playerInfo.playerId, attributeList, new SetAttributesMessage.OnResponse(OnSaveUserProgression));
    }

    private void OnSaveUserProgression( SetAttributesMessage message )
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
