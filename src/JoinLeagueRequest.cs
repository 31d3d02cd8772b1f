/// <summary>
/// Join-league request carrying the user and league type IDs, user data as XML text, a bucket, a
/// user count, a time limit split into days and hours, and an integer Cheater field.
/// </summary>
public class JoinLeagueRequest : BaseRequest
{
	public JoinLeagueRequest()
	{
		requestHandler = "baseball.handlers.JoinLeagueHandler";
	}

	public string UserId { get; set; }
	public string LeagueTypeId { get; set; }

    public string LeagueUserDataXML { get; set; }

    public string UserBucket { get; set; }

    public int TotalUsers { get; set; }

    public int TimeLimitInDays { get; set; }
    public int TimeLimitInHours { get; set; }
    
    public int Cheater { get; set; }
}
