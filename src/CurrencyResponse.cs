/*
 * Server reply carrying a currency type and its amount, parsed through FromJSON.
 */
using System.Xml.Serialization;
using UnityEngine;
using LitJson;

public class CurrencyResponse : BaseResponse<CurrencyResponse>
{

	public CurrencyResponse ()
	{
		
	}

	public int CurrencyType { get; set; }
	public int Amount { get; set; }
}
