/*
 * Saves the user's tiered spending data from local storage to Telbeto as one player attribute,
 * referring to the Telbeto types by their full namespace. Start sends the request unless no login
 * exists. OnSetAttributes finishes or terminates the action by the response status before passing
 * the result to the callback.
 */
using System;
using System.Collections.Generic;

public class SaveUserTieredSpendingDataAction : GameAction
{
    private Action<bool> _callback;

    public SaveUserTieredSpendingDataAction( Action<bool> callback  )
    {
        _callback = callback;
    }

    public override void Start()
    {
        base.Start();

        // On a NONE login, the action terminates without a request and the callback is not
        // invoked.
        if ( zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE )
        {
            Terminate();
            return;
        }

        List<zenmetor.Telbeto.PlayerAttribute> attributeList = new List<zenmetor.Telbeto.PlayerAttribute>();

        zenmetor.Telbeto.PlayerAttribute userTieredSpendingDataAttr = TelbeToAttribute.SaveUserTieredSpendingDataAttribute( AppManager.Instance.StorageManager.UserData );
        attributeList.Add( userTieredSpendingDataAttr );

        zenmetor.Telbeto.Telbeto.Instance.SetAttributes( zenmetor.Telbeto.Telbeto.Instance.playerInfo.playerId, attributeList,
                                                new zenmetor.Telbeto.SetAttributesMessage.OnResponse( OnSetAttributes ) );
    }

    private void OnSetAttributes( zenmetor.Telbeto.SetAttributesMessage message )
    {
        bool dataSaved = true;
        if ( message.response.status == zenmetor.Telbeto.OperationStatus.OPERATION_STATUS_OK )
        {
            Finish();
        }
        else
        {
            dataSaved = false;
            Terminate();
        }

        if ( _callback != null )
        {
            _callback( dataSaved );
        }
    }
}
