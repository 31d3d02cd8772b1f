/*
 * Logs in with an email and a password. EmailLogin passes the lower-cased email and the password
 * to the storage manager, but only when both fields hold text. The callback closes the dialog on
 * success, or shows the returned message in red at twice the scale that Set recorded.
 */
using System; 
using UnityEngine;
	
public class DialogEmailLogin : UIDialog 
{
	public UILabel ErrorMessage;
	public UILabel email;
	public UILabel password;
	Vector3 v3InitialScale;
	
	public void Set(string text)
	{
		if (ErrorMessage != null)
		{
			ErrorMessage.text = text;
			ErrorMessage.color = Color.white;
			v3InitialScale = ErrorMessage.transform.localScale;
		}
	}
	public void EmailLogin()
	{
		if (email != null && password != null && !string.IsNullOrEmpty(email.text) && !string.IsNullOrEmpty(password.text))
		{	
			// Only the email is lower-cased; the password is sent exactly as typed.
			AppManager.Instance.StorageManager.LoginEmailPlayer(email.text.ToLower(), password.text, LoginEmailPlayerCallback); 
		}
	}
	
	public void ShowEmailRegistrationDialog()
	{
		ShellManager.Instance.ShowEmailRegistrationDialog();
		Close();
	}
	
	public void ForgotPasswordAction()
	{
		ShellManager.Instance.ShowForgotEmailPasswordDialog();
		Close();
	}
	
	public void CancelAction()
	{
		Close();
	}
	
	private void LoginEmailPlayerCallback(bool success, string message)
	{
		if (success)
		{
			Debug.Log("Logged in with email.");
			if (ErrorMessage != null)
			{
				ErrorMessage.text = string.Empty;
			}
			Close();
		}
		else
		{
			Debug.Log("Email login failed: "+message);
			ErrorMessage.text = message;
			ErrorMessage.color = Color.red;
			Vector3 v3NewScale = v3InitialScale;
			v3NewScale.x *= 2.0f;
			v3NewScale.y *= 2.0f;
			ErrorMessage.transform.localScale = v3NewScale;
		}
	}
}
