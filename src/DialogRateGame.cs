/*
 * Asks the player to rate the game with three choices; each button runs its stored callback, if
 * any, and then closes the dialog.
 */
using System;
using UnityEngine;

public class DialogRateGame : UIDialog
{
    System.Action _notThisVersionAction;
    System.Action _rateAction;
    System.Action _maybeLaterAction;

    public void Set(System.Action rateAction, System.Action maybeLaterAction, System.Action notThisVersionAction)
    {
        _notThisVersionAction = notThisVersionAction;
        _rateAction = rateAction;
        _maybeLaterAction = maybeLaterAction;
    }        

    public void NotThisVersionAction()
    {
        // Callbacks run before Close here, so each one runs while the dialog is still open.
        if (_notThisVersionAction != null)
        {
            _notThisVersionAction();
        }
        Close();
    }

    public void RateAction()
    {             
        if (_rateAction != null)
        {
            _rateAction();
        }

        Close();
    }

    public void MaybeLaterAction()
    {
        if (_maybeLaterAction != null)
        {
            _maybeLaterAction();
        }

        Close();
    }
}
