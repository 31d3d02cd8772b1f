/*
 * Shows the hard-currency cost and soft-currency amount of one conversion pack and, when clicked,
 * hands that pack to the callback given to Set; before Set, clicks do nothing.
 */
using System;
using UnityEngine;

public class ConvertHardCurrencyItem : MonoBehaviour
{
	private HardToSoftConversionPack _hcp;

	public UILabel Cost;
	public UILabel Amount;

	private Action<HardToSoftConversionPack> _callback = null;

	public void Set(HardToSoftConversionPack hcp, Action<HardToSoftConversionPack> callback)
	{
		_callback = callback;
		_hcp = hcp;
		if(Cost != null)
		{
			Cost.text = hcp.HardCost.ToString();
		}
		if(Amount != null)
		{
			Amount.text = hcp.SoftAmount.ToString();
		}
	}

	public void ClickAction()
	{
		if(_callback != null)
		{
			_callback(_hcp);
		}
	}
}
