/*
 * Asks for a nickname or an email and requests a match against that player. Set picks the mode and
 * heading, Show clears the old error and focuses the input, and ChallengeAction sends the text to
 * StorageManager with OnMatch as the callback. On success OnMatch starts loading the active game
 * and closes the dialog; OnLoadGameplay then hides the progress popup and moves on to gameplay. On
 * error OnMatch hides the progress popup and shows the localized error text.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DialogChallengeUser : UIDialog
{
	public UILabel label;
	public UILabel ErrorMessage;
	public UIInput inputField;
		
	public enum ChallengeType
	{
		NICKNAME,
		EMAIL
	};
	
	/// <summary>
	/// Set by Set and read by ChallengeAction to choose which request to send; until Set runs it
	/// holds the enum default NICKNAME.
	/// </summary>
	private ChallengeType _challengeType;
	
	public void Set(ChallengeType challengeType)
	{
		_challengeType = challengeType;
		
		if (_challengeType == ChallengeType.EMAIL)
		{
			label.text = "Challenge By Email";
		}
		else if (_challengeType == ChallengeType.NICKNAME)
		{
			label.text = "Challenge By Nickname";
		}
	}
	
	public override void Show()
	{
		base.Show();
		
		if (ErrorMessage != null)
		{
			ErrorMessage.text = string.Empty;
		}
		
		inputField.selected = true;
	}
	
	public void ChallengeAction()
	{
		if (!ShellManager.Instance.ProposeClick(gameObject.collider, 1))
		{
			return;
		}
		
		// The dialog stays open while a request is pending, so an error shown later by OnMatch
		// is visible; OnMatch closes it on success.
		if (inputField.text != null)
		{
			if (_challengeType == ChallengeType.NICKNAME)
			{
				// Switch keyboard type for next use of this dialog.
				this.inputField.type = UIInput.KeyboardType.Default;
				
				NetworkPopupsManager.Instance.ShowNetworkProgress();
				AppManager.Instance.StorageManager.NicknameMatch(inputField.text, OnMatch);
			}
			else if (_challengeType == ChallengeType.EMAIL)
			{
				// Switch keyboard type for next use of this dialog.
				this.inputField.type = UIInput.KeyboardType.EmailAddress;
				
				NetworkPopupsManager.Instance.ShowNetworkProgress();
				AppManager.Instance.StorageManager.EmailMatch(inputField.text, OnMatch);
			}
			else
			{
				Debug.Log("Unknown challenge type.");
			}
		}
		else
		{
			Close();
		}
	}
		
	public void OnMatch(StartGameParams pars)
	{	
		if (pars == null)
		{
			Debug.Log("Should not happen...");
			return;
		}

		if (!pars.Error)
		{
			if (ErrorMessage != null)
			{
				ErrorMessage.text = string.Empty;
			}
			
			// The progress popup stays up through the load and is hidden in OnLoadGameplay
			// whatever the result.
			AppManager.Instance.StorageManager.LoadActiveGame(pars.GameData.ToMetaData(), OnLoadGameplay);
			Close();
		}
		else
		{
			NetworkPopupsManager.Instance.HideNetworkProgress();
			if (ErrorMessage != null)
			{
				ErrorMessage.text = Zenmetor.Localization.Strings.GetString(pars.ErrorDescription);
			}
		}
	}

	private void OnLoadGameplay(bool success)
	{
		NetworkPopupsManager.Instance.HideNetworkProgress();
		
		if (success)
		{
			Loading.LoadGameplay();
		}
	}
	
	public void CancelAction()
	{
		Close();
	}
}
