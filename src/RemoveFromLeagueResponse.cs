using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;
using folsom.concurrent;

public class RemoveFromLeagueResponse:CustomGameServerMessageResponse
{

}
