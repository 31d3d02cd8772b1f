/*
 * Lets a user set a new password for an email address using a temporary password. Set stores the
 * email and the message text and records the message label's scale, which
 * UpdateEmailPasswordAction uses as the base for enlarging error hints. The action checks that all
 * three fields are filled and that the two new passwords match before calling StorageManager. On
 * success the dialog closes and a notification follows; otherwise the server's description is
 * shown in red.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DialogChangeEmailPassword : UIDialog
{
	public UILabel message;
	public UILabel temporaryPassword;
	public UILabel password;
	public UILabel passwordConfirmation;
	
	private string _email;
	
	private Vector3 v3InitialScale;
	
	public void Set(string text, string email)
	{
		_email = email;
		
		if (message != null)
		{
			message.text = text;
			message.color = Color.white;
			
			v3InitialScale = message.transform.localScale;
		}
	}
	
	public void UpdateEmailPasswordAction()
	{
		if (temporaryPassword != null && password != null && passwordConfirmation != null)
		{
			// Scaling starts from the scale saved in Set, not the current one, so repeated
			// failures stay at 1.5 times the original: for example (1,1,1) becomes (1.5,1.5,1),
			// with z unchanged.
			Vector3 v3Scale = v3InitialScale;
			
			if (string.IsNullOrEmpty(temporaryPassword.text) || string.IsNullOrEmpty(password.text) || string.IsNullOrEmpty(passwordConfirmation.text))
			{
				if (message != null)
				{
					message.text = Zenmetor.Localization.Strings.GetString("Temporary Password, Password and Password Confirmation fields are required");
					message.color = Color.red;
					
					// Failer, make next set of hints get bigger.
					v3Scale.x *= 1.5f;
					v3Scale.y *= 1.5f;
					message.transform.localScale = v3Scale;
				}
				
				return;
			}
			
			if (password.text != passwordConfirmation.text)
			{
				if (message != null)
				{
					message.text = Zenmetor.Localization.Strings.GetString("Password and Password Confirmation do not match");
					message.color = Color.red;
					
					// Failer, make next set of hints get bigger.
					v3Scale.x *= 1.5f;
					v3Scale.y *= 1.5f;
					message.transform.localScale = v3Scale;
				}
				
				return;
			}
			
			AppManager.Instance.StorageManager.UpdateEmailPassword(_email, temporaryPassword.text, password.text, ( status, desciption) => {
				if (status)
				{
					Close();
					
					ShellManager.Instance.ShowNotificationDialog(Zenmetor.Localization.Strings.GetString("Password has been reset"), null);
				}
				else
				{
					message.text = Strings.GetString(desciption);
					message.color = Color.red;
				}
			});
		}
	}
	
	public void CancelAction()
	{
		Close();
	}
}
