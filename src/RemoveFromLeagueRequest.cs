/*
 * Custom server request naming a league by LeagueId for the server's RemoveFromLeague handler.
 */
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;


public class RemoveFromLeagueRequest : BaseRequest
{
	
	
	
	public RemoveFromLeagueRequest()
	{
		requestHandler = "baseball.handlers.RemoveFromLeagueHandler";
	}
	
	public string LeagueId
	{ get; set; }
	
}
