using UnityEngine;
using System.Collections.Generic;
using Zenmetor.Localization;

public class DialogChangeNickname : UIDialog
{
	/// <summary>
	/// Limits apply to the trimmed name, so a name of 2 letters padded with spaces passes.
	/// </summary>
	private const int MIN_NAME_LENGTH = 2;
	private const int MAX_NAME_LENGTH = 20;
	
	public UILabel input;
	public UILabel label;
	
	public void Init()
	{
		if (label != null)
		{
			label.text = Strings.GetString("Select Unique Nickname");
		}
	}
	
	public void ChangeNicknameAction()
	{
		if (input != null)
		{
			// input.text is read without a null check, so a label whose text is null would throw
			// here.
			string sDesiredNickname = input.text.Trim();
			
			if (sDesiredNickname == string.Empty)
			{
				label.text = Zenmetor.Localization.Strings.GetString("Name cannot be empty");
			}
			else if (sDesiredNickname.Length < MIN_NAME_LENGTH || sDesiredNickname.Length > MAX_NAME_LENGTH)
			{
				label.text = Zenmetor.Localization.Strings.GetString("Name" + " should be between " + MIN_NAME_LENGTH + " and " + MAX_NAME_LENGTH + " characters");
			}
			else if (!CensorName(sDesiredNickname))
			{
				label.text = Zenmetor.Localization.Strings.GetString("Name is not available");
			}
			else
			{
				AppManager.Instance.StorageManager.ChangeNickname(sDesiredNickname, OnChangeNickname);
			}
		}
	}
	
	/// <summary>
	/// Determine if name passes censoring
	/// </summary>
	/// <param name="s"></param>
	/// <returns>true if name passed censoring</returns>
	private bool CensorName(string s)
	{
		string[] mBadWords = AppManager.Instance.StorageManager.BadWords;
		
        for (int i = 0; i < mBadWords.Length; ++i)
        {
            if (s.ToLower().Contains(mBadWords[i]))
            {
                return false;
            }
        }
        return true;
	}
	
	public void CancelAction()
	{
		// Cancelling also refreshes the menus, because a name change may already have gone through
		// before the dialog was dismissed.
		AppManager.Instance.GameSoundManager.PlayUISlide();
		// Lets say you were at My teams and change your NickName/SNID. Now you no longer can view your buddy's via a MFC at the Accomplishments menu. We need to refresh the displayed list.
		ShellManager.Instance.RefreshMenusAfterChangingNickname();
		Close();
	}

	private void OnChangeNickname(bool success, List<string> suggestedNames)
	{	
		if (success)
		{
			Debug.Log("Nickname changed.");
			
			AppManager.Instance.GameSoundManager.PlayUISlide();
	
			// Lets say you were at My teams and change your NickName/SNID. Now you no longer can view your buddy's via a MFC at the Accomplishments menu. We need to refresh the displayed list.
			ShellManager.Instance.RefreshMenusAfterChangingNickname();
			
			Close();
		}
		else
		{
			Debug.Log("NickName Change Failed!");

			// The label shows the name that was rejected before the first suggestion replaces the
			// input.
			string desireNickName = input.text;
		
			if (label != null)
			{
				label.text = "'" + desireNickName + "'" + Strings.GetString(" is not available, try another instead?");
			}

			if (input != null && suggestedNames != null && suggestedNames.Count > 0)
			{
				input.text = suggestedNames[0];
			}
			
			// A null list is treated as a server error and replaces the "not available" text; an
			// empty list keeps that text and changes no input.
			if (suggestedNames != null)
			{			
				foreach (string name in suggestedNames)
				{
					Debug.Log("Name: " + name);
				}
			}
			else
			{
				if (label != null)
				{
					label.text = Zenmetor.Localization.Strings.GetString("Server Error, please try again!");
				}

				Debug.Log("A server error has occurred!");
			}
		}
	}
}
