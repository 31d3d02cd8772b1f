/*
 * Saves the franchise roster and consumables together in a single SetAttributes call, so both are
 * sent in one request. On success the handler reports the purchase to analytics and marks locally
 * that the user has had a franchise player. Then it finishes the action. On failure it terminates.
 * Either way the optional callback runs last. A logged-out start terminates without a callback.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class SaveFranchiseRosterAndConsumablesAction : GameAction
{
	private FranchisePlayer _player;
	private bool _purchasedWithCoins;
	private int _cost;
	private Action<bool> _callback;

	public SaveFranchiseRosterAndConsumablesAction(FranchisePlayer player, bool purchasedWithCoins, int cost, Action<bool> callback)
		: base()
	{
		_player = player;
		_purchasedWithCoins = purchasedWithCoins;
		_cost = cost;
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
		
		List<PlayerAttribute> attributes = new List<PlayerAttribute>();
		
		PlayerAttribute att = TelbeToAttribute.FranchiseRosterAttribute(AppManager.Instance.StorageManager.UserData);
		attributes.Add(att);

		PlayerAttribute att2 = TelbeToAttribute.ConsumablesAttribute(AppManager.Instance.StorageManager.UserData);
		attributes.Add(att2);


		// save everything at once
		Telbeto.Instance.SetAttributes(Telbeto.Instance.playerInfo.playerId, attributes, OnSetAttributes, 0f);
	}


	private void OnSetAttributes(SetAttributesMessage message)
	{
		bool success = true;
		if (message.response.status == ResponseStatus.SUCCESS)
		{
			// A coin purchase is reported as a consumable use. Any other purchase is reported as
			// currency spent, with the cost and player ID given to the constructor.
			if (_purchasedWithCoins)
			{
				GameAnalytics.ReportConsumableUsed(false, false, false, true);
			}
			else
			{
				GameAnalytics.ReportCurrencySpentOnAnItem(true, _cost, _player.ID, "Franchise Player");
			}

			GameAnalytics.ReportFranchisePlayerAcquiredOrExtended(_player.ID);
			// The flag is changed only in local user data after the upload succeeds. It is not
			// part of the attributes sent by this request.
			if (!AppManager.Instance.StorageManager.UserData.MiscUserData.HasGottenFranchisePlayer)
			{
				AppManager.Instance.StorageManager.UserData.MiscUserData.HasGottenFranchisePlayer = true;
			}

			Finish();
		}
		else
		{
			success = false;
			Terminate();
		}
		
		if(_callback != null)
			_callback(success);
	}
}
