/// <summary>
/// Reply type with no fields of its own, parsed through the inherited FromJSON.
/// </summary>
public class JoinLeagueResponse : BaseResponse<JoinLeagueResponse>
{
    public JoinLeagueResponse()
	{
	}
}
