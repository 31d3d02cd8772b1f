/// <summary>
/// Request asking the currency handler to change an integer currency type by Delta.
/// </summary>
public class CurrencyRequest : BaseRequest
{
	public CurrencyRequest()
	{
		requestHandler = "baseball.handlers.CurrencyRequestHandler";
	}

	public int CurrencyType {get; set;}
	
	public int Delta {get; set;}
}
