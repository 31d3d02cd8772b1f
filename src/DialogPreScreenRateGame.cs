/*
 * Asks whether the player likes the game and runs the stored callback for the chosen button,
 * closing the dialog before the callback runs.
 */
using System;
using UnityEngine;

public class DialogPreScreenRateGame : UIDialog
{
    System.Action _notThisVersionAction;
    System.Action _iLikeItAction;

    public void Set(System.Action iLikeItAction, System.Action notThisVersionAction)
    {
        _iLikeItAction = iLikeItAction;
        _notThisVersionAction = notThisVersionAction;
    }        

    public void ILikeItAction()
    {
        // Closing comes first, so the callback runs with this dialog already closed.
        Close();
        if (_iLikeItAction != null)
        {
            _iLikeItAction();
        }
    }

    public void NotThisVersionAction()
    {
        Close();
        if (_notThisVersionAction != null)
        {
            _notThisVersionAction();
        }
    }
}
