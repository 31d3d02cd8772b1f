/*
 * Logs the user in to the Telbeto service, ending with Finish on success and Terminate on failure
 * or when login is off.
 */
using UnityEngine;
using zenmetor.Telbeto;


public class TelbeToLoginAction : GameAction
{
	
	public TelbeToLoginAction() : base()
	{
	}
	
	public override void Start()
	{
		base.Start();
		

	    // If we aren't using telbeto no need to login
	    if (Telbeto.Instance.loginType == LoginType.NONE)
	    {
	        Terminate();
	        return;
	    }

	    // The action stays running until OnTelbetoLogin reports back.
	    Telbeto.Instance.Login(OnTelbetoLogin);
	}
	
	
	private void OnTelbetoLogin(bool success)
	{	
		if (success == true)
		{
			Debug.Log("Logged in successfully.");
			Finish();
		}
		else
		{
			Debug.Log ("Could not login user");
			Terminate();
		}
	}
		
}
