using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;
using folsom.concurrent;


public class SendTurnPushNotificationResponse : BaseResponse<SendTurnPushNotificationResponse>
{
	
	
	public SendTurnPushNotificationResponse ():base()
	{
		
	}
	
	public bool status {get;set;}
	
	
}
