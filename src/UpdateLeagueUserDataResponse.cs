/*
 * Reply to a league user data update, with nothing beyond its base.
 */
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;


public class UpdateLeagueUserDataResponse : CustomGameServerMessageResponse
{
}
