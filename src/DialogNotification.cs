/*
 * Shows a message with an OK button; Set stores the text and callback, and OKAction invokes the
 * callback with true before closing.
 */
using System;
using UnityEngine;

public class DialogNotification : UIDialog
{
    public UILabel _info;
	
	
    #region Private Member Variables
    private Action<bool> _okAction;
    #endregion
	
    #region Public Methods

    public void Set(String info, Action<bool> okAction)
    {
        if (_info != null)
        {
            _info.text = info;
        }

        // A later Set replaces the stored callback; a null one makes OK just close.
        _okAction = okAction;
    }

    public void OKAction()
    {
        if (_okAction != null)
            _okAction(true);

        Close();
    }
    #endregion
}
