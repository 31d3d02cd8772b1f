/*
 * Sets an upgrade category to a new level in the local UpgradesOwned data and saves the serialized
 * upgrades as a player attribute. Once the server accepts the save, the currency spent is reported
 * to analytics before the action finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;

public class ApplyUpgradeLevelAction : GameAction
{
	private System.Action<bool> _callback;
	private EUpgradeCategory _category;
	private int _level;
	private int _hardCost;
	private int _softCost;

	/// <summary>
	/// Note the argument order: the callback comes before the two costs.
	/// </summary>
	public ApplyUpgradeLevelAction( EUpgradeCategory category, int level, System.Action<bool> callback, int hardCost, int softCost )
	{
		_callback = callback;
		_category = category;
		_level = level;
		_hardCost = hardCost;
		_softCost = softCost;
	}
	
	public override void Start ()
	{
		base.Start ();

		if( Telbeto.Instance.loginType == LoginType.NONE )
		{
			Terminate();
			return;
		}

		UpgradesOwned uo = AppManager.Instance.StorageManager.UserData.UpgradesOwned;
		uo.SetUpgradeLevel( _category, _level );

		List<PlayerAttribute> playerAttrsToChange = new List<PlayerAttribute>();
		playerAttrsToChange.Add ( TelbeToAttribute.UpgradesAttribute( AppManager.Instance.StorageManager.UserData ));
		
		Telbeto.Instance.SetAttributes( Telbeto.Instance.playerInfo.playerId, playerAttrsToChange, OnSaveUpgradesData, 0 );
	}

	private void OnSaveUpgradesData( SetAttributesMessage message )
	{
		bool success = true;
		if ( message.response.status == ResponseStatus.OK )
		{
			// The item name is the category and level joined by an underscore; for example, level
			// 3 gives the category name followed by _3.
			string upgradeName = _category.ToString() + "_" + _level.ToString();
			// Hard currency is reported when hardCost is positive, otherwise softCost. For
			// example, costs of 0 and 500 report a soft spend of 500.
			GameAnalytics.ReportCurrencySpentOnAnItem( (_hardCost > 0), ((_hardCost > 0) ? _hardCost : _softCost), upgradeName, "Upgrade");
			Finish();
		}
		else
		{
			success = false;
			Terminate();
		}

		if( _callback != null ) _callback( success );

	}
}
