/*
 * Collects an email, a password and a confirmation, validates them locally and only then asks the
 * storage manager to register the account. The result callback either shows a success notification
 * and closes, or shows an error. Set must run first, because it records the message label's
 * starting scale, which every error display enlarges by 1.5.
 */
using UnityEngine;
	
public class DialogCreateEmailAccount : UIDialog 
{
	public UILabel message;
	public UILabel email;
	public UILabel password;
	public UILabel passwordConfirmation;
	public UILabel loginLabel;	
	
	Vector3 v3InitialScale;

	public void Set(string text)
	{
		if (message != null)
		{
			message.text = text;
			message.color = Color.white;
			v3InitialScale = message.transform.localScale;
		}
		
		if (loginLabel != null)
			loginLabel.text = Zenmetor.Localization.Strings.GetString("Already have an account? Login");
	}
	public void CreateEmailAccount()
	{
		if(email != null && password != null && passwordConfirmation != null)
		{
			// Starting from the scale saved in Set makes the enlargement fixed rather than
			// cumulative: three failed attempts still show the message at 1.5 times, not 3.375
			// times.
			Vector3 v3NewScale = v3InitialScale;
			
			if(string.IsNullOrEmpty(email.text) || string.IsNullOrEmpty(password.text) || string.IsNullOrEmpty(passwordConfirmation.text))
			{
				if (message != null)
				{
					message.text = Zenmetor.Localization.Strings.GetString("Email, Password and Password confirmation fields are required");
					message.color = Color.red;
					v3NewScale.x *= 1.5f;
					v3NewScale.y *= 1.5f;
					message.transform.localScale = v3NewScale;
				}
				return;
			}
			
			// Checked after the empty-field test, so a missing confirmation reports the
			// required-fields message rather than a mismatch.
			if(password.text != passwordConfirmation.text)
			{
				if (message != null)
				{
					message.text = Zenmetor.Localization.Strings.GetString("Password and Password Confirmation does not match");
					message.color = Color.red;
					v3NewScale.x *= 1.5f;
					v3NewScale.y *= 1.5f;
					message.transform.localScale = v3NewScale;
				}
				return;
			}
			
			AppManager.Instance.StorageManager.RegisterEmailPlayer(email.text, password.text, RegisterEmailPlayerCallback); 
		}
	}
	
	public void CancelAction()
	{
		Close();
	}
	
	private void RegisterEmailPlayerCallback(bool success)
	{
		if (success)
		{
			if (message != null)
			{
				message.text = string.Empty;
			}
			
			ShellManager.Instance.ShowNotificationDialog("Successfully created account", null);		
			Close();
		}
		else
		{
			if (message != null)
			{
				message.text = Zenmetor.Localization.Strings.GetString("Could not create Email account, try again!");
				message.color = Color.red;
				Vector3 v3NewScale = v3InitialScale;
				v3NewScale.x *= 1.5f;
				v3NewScale.y *= 1.5f;
				message.transform.localScale = v3NewScale;
			}
		}
	}
	
	public void ShowEmailLoginDialog()
	{
		ShellManager.Instance.ShowEmailLoginDialog();
		Close();
	}
}
