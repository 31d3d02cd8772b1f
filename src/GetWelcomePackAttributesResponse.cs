/*
 * Reply with two integers about an earlier game, the amount spent in cents and a division rank,
 * read from JSON.
 */
using System.Xml.Serialization;
using UnityEngine;
using LitJson;

public class GetWelcomePackAttributesResponse : BaseResponse<GetWelcomePackAttributesResponse>
{
    public GetWelcomePackAttributesResponse()
	{

	}

	public int iAmountSpentInOldBaseballGameInCents { get; set; }
	public int iDivisionRankInOldBaseballGame { get; set; }
}
