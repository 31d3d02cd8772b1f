/*
 * Shows a maintenance notice with a caller-supplied title and description; its retry button
 * reboots the app through AppManager rather than closing the dialog.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DialogMaintenanceMode : MonoBehaviour
{
    public UILabel DescriptionLabel;
    public UILabel Title;

    public void Set(string descriptionText, string title)
    {
        if (DescriptionLabel != null)
        {
            DescriptionLabel.text = descriptionText;
        }
        if (Title != null)
        {
            Title.text = title;
        }
    }

    public void TryAgainAction()
    {
        AppManager.Instance.Reboot();
    }
}
