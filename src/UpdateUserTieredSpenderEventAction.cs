/*
 * Applies a hard currency spend to the active tiered spending event in local user data, and saves
 * the spending data to Telbeto only when that update reports a change. Start calls
 * UpdateActiveEventForHardCurrencySpent with the amount from the constructor. A true result sends
 * the attribute and OnSaveAttributes settles the outcome; false goes straight to
 * OnDidntNeedToSaveAttributes, which finishes with success.
 */
using System;
using System.Collections.Generic;

public class UpdateUserTieredSpenderEventAction : GameAction
{
    private Action<bool> _callback;
    private int _iCurrency;

    public UpdateUserTieredSpenderEventAction( int iCurrency, Action<bool> callback  )
    {
        _callback = callback;
        _iCurrency = iCurrency;
    }

    public override void Start()
    {
        base.Start();

        // Unlike the other save actions here, this exit still reports false to the callback, so a
        // caller hears back when logged out.
        if ( zenmetor.Telbeto.Telbeto.Instance.loginType == zenmetor.Telbeto.LoginType.NONE )
        {
            Terminate();

            if ( _callback != null )
            {
                _callback( false );
            }
            return;
        }

        List<zenmetor.Telbeto.PlayerAttribute> attributeList = new List<zenmetor.Telbeto.PlayerAttribute>();

        // The local update happens before any network call, so it stands even if the later save
        // fails.
        bool bUpdated = AppManager.Instance.StorageManager.UserData.UserTieredSpendingData.UpdateActiveEventForHardCurrencySpent( _iCurrency );

        if ( bUpdated == true )
        {
            zenmetor.Telbeto.PlayerAttribute userTieredSpendingDataAttr = TelbeToAttribute.SaveUserTieredSpendingDataAttribute( AppManager.Instance.StorageManager.UserData );
            attributeList.Add( userTieredSpendingDataAttr );

            zenmetor.Telbeto.Telbeto.Instance.SetAttributes( zenmetor.Telbeto.Telbeto.Instance.playerInfo.playerId, attributeList,
                                                    new zenmetor.Telbeto.SetAttributesMessage.OnResponse( OnSaveAttributes ) );
        }
        else
        {
            OnDidntNeedToSaveAttributes();
        }
    }

    private void OnSaveAttributes( zenmetor.Telbeto.SetAttributesMessage message )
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

    /// <summary>
    /// Counts as success because nothing needed saving.
    /// </summary>
    private void OnDidntNeedToSaveAttributes()
    {
        Finish();

        if ( _callback != null )
        {
            _callback( true );
        }
    }
}
