/*
 * Request for the server handler that sends a turn push notification to recepientId with the given
 * message text.
 */
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;


public class SendTurnPushNotificationRequest : BaseRequest
{
	
	
	
	public SendTurnPushNotificationRequest()
	{
		requestHandler = "baseball.handlers.SendTurnPushNotificationHandler";
	}
	
	public string recepientId
	{ get; set; }
	
	public string message
	{ get; set; }

	public bool forNewGame
	{ get; set; }
	
	/// <summary>
	/// Chains to the parameterless constructor so that requestHandler is always set; forNewGame
	/// stays false unless it is assigned.
	/// </summary>
	public SendTurnPushNotificationRequest(string recepientId, string message):this()
	{
		this.recepientId = recepientId;
		this.message = message;
	}
}
