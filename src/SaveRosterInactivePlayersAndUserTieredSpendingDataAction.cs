/*
 * Saves the roster, inactive players and franchise roster data in one Telbeto attribute write,
 * optionally preceded by the user's tiered spending data. The constructor fixes whether the
 * spending attribute is included. Start assembles the list in a set order and sends it once.
 * OnSetAttributes maps the single response status onto Finish or Terminate and onto the callback's
 * argument.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class SaveRosterInactivePlayersAndUserTieredSpendingDataAction : GameAction
{
    private Action<bool> _callback;
    /// <summary>
    /// When true, the tiered spending attribute goes first in the list, giving four attributes
    /// instead of three.
    /// </summary>
    private bool _bSaveUserTieredSpendingData = false;

    public SaveRosterInactivePlayersAndUserTieredSpendingDataAction( bool bSaveUserTieredSpendingData, Action<bool> callback  )
    {
        _callback = callback;
        _bSaveUserTieredSpendingData = bSaveUserTieredSpendingData;
    }

    public override void Start()
    {
        base.Start();

        if ( Telbeto.Instance.loginType == LoginType.NONE )
        {
            Terminate();
            return;
        }

        List<PlayerAttribute> attributeList = new List<PlayerAttribute>();

        if ( _bSaveUserTieredSpendingData == true )
        {
            PlayerAttribute userTieredSpendingDataAttr = TelbeToAttribute.SaveUserTieredSpendingDataAttribute( AppManager.Instance.StorageManager.UserData );
            attributeList.Add( userTieredSpendingDataAttr );
        }

        // These three are added on every logged-in run, whatever the flag.
        PlayerAttribute rosterAttr = TelbeToAttribute.RosterAttribute( AppManager.Instance.StorageManager.UserData );
        attributeList.Add( rosterAttr );
        PlayerAttribute inactivePlayersAttr = TelbeToAttribute.InactivePlayersAttribute( AppManager.Instance.StorageManager.UserData );
        attributeList.Add( inactivePlayersAttr );
        PlayerAttribute franchiseDataAttr = TelbeToAttribute.FranchiseRosterDataAttribute( AppManager.Instance.StorageManager.UserData );
        attributeList.Add( franchiseDataAttr );

        Telbeto.Instance.SetAttributes( Telbeto.Instance.playerInfo.playerId, attributeList, new SetAttributesMessage.OnResponse( OnSetAttributes ) );
    }

    private void OnSetAttributes( SetAttributesMessage message )
    {
        bool dataSaved = true;
        // One status covers the whole list, so the caller cannot tell which attribute failed.
        if ( message.response.status == OperationStatus.OPERATION_STATUS_OK )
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
