/*
 * Request for the league user data handler, naming a league and carrying the user's league data as
 * an XML string.
 */
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;


public class UpdateLeagueUserDataRequest : BaseRequest
{
	
	
	
	public UpdateLeagueUserDataRequest()
	{
		requestHandler = "baseball.handlers.UpdateLeagueUserDataHandler";
	}
	
	public string LeagueId
	{ get; set; }
	public string LeagueUserDataXML
	{ get; set; }
	
}
