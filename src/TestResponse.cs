/*
 * Reply to the test request, holding a single data string.
 */
using zenmetor.Telbeto;
using zenmetor.Telbeto.Commons.Cml;


public class TestResponse : BaseResponse<TestResponse>
{
	
	
	public TestResponse ():base()
	{
		
	}
	
	public string data {get;set;}
	
	
}
