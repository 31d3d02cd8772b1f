/*
 * Gives a new user a random guest nickname on the server and stores the accepted name locally.
 * When the name is taken, the server's first suggestion is tried through the same callback. This
 * repeats until a change succeeds or no suggestions come back, in which case the callback gets
 * false and the action terminates.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using zenmetor.Telbeto;

public class InitializeNewUserNicknameAction : GameAction
{
	private System.Action<bool> callback;
	
	public InitializeNewUserNicknameAction(System.Action<bool> callback) : base()
	{
		this.callback = callback;
	}
	
	public override void Start()
	{
		base.Start();
		
		if (Telbeto.Instance.loginType == LoginType.NONE)
    {
			if (callback != null)
      {
				callback(false);
			}
			
			Terminate();
			return;
		}
		
		if (AppManager.Instance.StorageManager.UserData.TelbetoInitialized == false)
    {
			Debug.Log ("Setting up new nickname......");
			
			// Create random Guest# for initial nickname
			System.Random rnd = new System.Random();
			// The upper bound is exclusive, giving names from Guest0 to Guest9999999.
			int randomNumber = rnd.Next(0, 10000000);
			string guestNickName = "Guest" + randomNumber.ToString();

      Telbeto.Instance.ChangeNickName(Telbeto.Instance.playerInfo.nickName, guestNickName, ChangeNickNameCallback, 20f);
		}
    else
    {
			if (callback != null)
      {
				callback(true);
			}
			
			Finish();
		}
	}
	
	private void ChangeNickNameCallback(bool result, List<string> suggestedNames)
	{
		if (result == false)
		{
			if (suggestedNames != null && suggestedNames.Count > 0)
			{
				string guestNickName = suggestedNames[0];
				Debug.Log("Name was taken, trying to initialize it to " + guestNickName);
        // Retries pass 0f rather than the 20f of the first call.
        Telbeto.Instance.ChangeNickName(Telbeto.Instance.playerInfo.nickName, guestNickName, ChangeNickNameCallback, 0f);
			}
			else
			{
				if (callback != null)
				{
					callback(false);
				}
				Terminate();
			}
			
		}
		else
		{
			// The local name is read back from the player info rather than taken from the
			// requested string.
			AppManager.Instance.StorageManager.UserData.Name = Telbeto.Instance.playerInfo.nickName;
			
			if (callback != null)
			{
				callback(true);
			}
			
			Finish();
		}
	}
}
