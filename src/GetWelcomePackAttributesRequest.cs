/*
 * Request carrying a login ID to the welcome-pack attributes handler, serialized to JSON by
 * ToString.
 */
using System.Xml.Serialization;

public class GetWelcomePackAttributesRequest : BaseRequest
{
    public GetWelcomePackAttributesRequest()
	{
        requestHandler = "baseball.handlers.GetWelcomePackAttributesHandler";
	}

    public string LoginId { get; set; }
}
