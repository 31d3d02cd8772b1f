/*
 * Shows a single caller-supplied message while a purchase is in progress.
 */
using Zenmetor.Localization;
using UnityEngine;

public class DialogIAPInProgress : UIDialog
{
    public UILabel textLabel;

    public void Setup(string text)
    {
        if (textLabel != null)
        {
            textLabel.text = text;
        }
    }
}
