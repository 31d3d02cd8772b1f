/*
 * Saves two monetization values from local user data to Telbeto together: whether the user has
 * monetized, and the amount spent on in-app purchases in cents. Both attributes travel in one
 * SetAttributes call. OnSaveMonetizationInfo ends the action and reports a single success flag for
 * the pair.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class SaveUserIAPAmountSpentAction : GameAction
{
    private Action<bool> _callback;

    public SaveUserIAPAmountSpentAction( Action<bool> callback  )
    {
        this._callback = callback;
    }

    public override void Start()
    {
        base.Start();

        if (Telbeto.Instance.loginType == LoginType.NONE)
        {
            Terminate();
            return;
        }

        List<PlayerAttribute> attributeList = new List<PlayerAttribute>();

        // The flag attribute is added before the amount, so the list holds exactly these two
        // entries in that order.
        PlayerAttribute userHasMonetizedAttribute = TelbeToAttribute.UserHasMonetizedAttribute( AppManager.Instance.StorageManager.UserData );
        attributeList.Add( userHasMonetizedAttribute );
        PlayerAttribute amountSpentAttribute = TelbeToAttribute.AmountUserHasSpentInIAPInCents( AppManager.Instance.StorageManager.UserData );
        attributeList.Add( amountSpentAttribute );

        Telbeto.Instance.SetAttributes( Telbeto.Instance.playerInfo.playerId, attributeList, new SetAttributesMessage.OnResponse( this.OnSaveMonetizationInfo ) );
    }

    private void OnSaveMonetizationInfo( SetAttributesMessage message )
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
