/*
 * Reply to a turn push notification request, with a single status flag; the self-typed base lets
 * FromJSON return this type.
 */
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;


public class SendTurnPushNotificationResponse : BaseResponse<SendTurnPushNotificationResponse>
{
	
	
	public SendTurnPushNotificationResponse ():base()
	{
		
	}
	
	public bool status {get;set;}
	
	
}
