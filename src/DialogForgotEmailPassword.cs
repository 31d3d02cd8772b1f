/*
 * Lets a user request a password reset by email. ForgotPasswordAction sends the address to
 * StorageManager and shows a network progress popup. The callback hides that popup, then either
 * announces success and opens the change-password dialog, or shows the server message in red.
 */
using System;
using Zenmetor.Localization;
using UnityEngine;

public class DialogForgotEmailPassword : UIDialog 
{
    public UILabel ErrorMessage;
    public UILabel email;

    /// <summary>
    /// Shows an informational text in white, which separates it from the red failure text set in
    /// the callback.
    /// </summary>
    public void Set(string text)
    {
        if (ErrorMessage != null)
        {
            ErrorMessage.text = text;
            ErrorMessage.color = Color.white;
        }
    }

    public void ForgotPasswordAction()
    {
        // When ShellManager declines the click, the handler returns before any sound or request.
        if (!ShellManager.Instance.ProposeClick(this.gameObject.collider, 1))
        {
            return;
        }

        AppManager.Instance.GameSoundManager.PlayUISlide();
        // An empty or missing email field only plays the sound; no request is sent and no progress
        // popup appears.
        if (email != null && !String.IsNullOrEmpty(email.text))
        {
            NetworkPopupsManager.Instance.ShowNetworkProgress();
            AppManager.Instance.StorageManager.ForgotEmailPassword(email.text,
                                                                ForgotEmailPasswordCallback);
        }

    }

    /// <summary>
    /// The progress popup is hidden first in both outcomes. On success, the change-password dialog
    /// opens only once the notification's own callback fires, and this dialog closes right away.
    /// </summary>
    public void ForgotEmailPasswordCallback(bool status, string emailAddress, string message)
    {
        NetworkPopupsManager.Instance.HideNetworkProgress();
        if (status == true)
        {
            ShellManager.Instance.ShowNotificationDialog(Strings.GetString("Temporary password has been emailed to you"), 
                                                         (bool bStat) => { ShellManager.Instance.ShowChangeEmailPasswordDialog(emailAddress); });
            Close();
        }
        else if (ErrorMessage != null)
        {
            ErrorMessage.text = message;
            ErrorMessage.color = Color.red;
        }
    }

    public void CancelAction()
    {
        Close();
    }
}
