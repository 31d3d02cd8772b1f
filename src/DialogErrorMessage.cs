/*
 * Shows an error dialog with a message from the caller and a localized title, and keeps a callback
 * that OKAction runs with true before closing.
 */
using System;
using System.Text;
using Zenmetor.Localization;
using UnityEngine;

public class DialogErrorMessage : UIDialog 
{
    public UILabel _info;
    public UILabel _title;

    private Action<bool> _okAction;

    public void Set(string info, Action<bool> okAction)
    {
        if (_info != null)
        {
            _info.text = info;
        }

        if (_title != null)
        {
            _title.text = Strings.GetString("Error!");
        }

        _okAction = okAction;
    }

    /// <summary>
    /// With no callback stored, the dialog still closes.
    /// </summary>
    public void OKAction()
    {
        if (_okAction != null)
        {
            _okAction(true);
        }
        Close();
    }
}
