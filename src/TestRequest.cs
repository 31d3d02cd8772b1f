/*
 * Test request for the server test handler, carrying a single test string preset by the
 * constructor.
 */
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;


public class TestRequest : BaseRequest
{
	
	
	
	public TestRequest()
	{
		requestHandler = "baseball.handlers.TestHandler";
		test = "Alex Sample";
	}
	
	public string test
	{ get; set; }
}
