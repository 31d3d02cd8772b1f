/*
 * Renames the logged-in player. Start asks the Telbeto service to change the nickname from the
 * stored name to the new one. The reply handler updates local user data only on success, passes
 * the result and any suggested names to the caller, and then finishes or terminates the action.
 */
using System;
using System.Collections.Generic;
using zenmetor.Telbeto;

public class ChangeNameAction : GameAction
{
    private string _name;
    private Action<bool, List<string>> _callback;
    public ChangeNameAction(string name, Action<bool, List<string>> callback)
    {
        _name = name;
        _callback = callback;
    }
    
    public override void Start()
    {
        base.Start();
        if (Telbeto.Instance.loginType == LoginType.NONE)
        {
            // Fail the change because we are not logged in
            Terminate();
            return;
        }
        // A null or empty name terminates at once, without contacting the service or invoking the
        // callback.
        if (!string.IsNullOrEmpty(_name))
        {
            Telbeto.Instance.ChangeNickName(AppManager.Instance.StorageManager.UserData.Name, _name, Handle_ChangeNickName);
        }
        else
        {
            Terminate();
        }
    }
    void Handle_ChangeNickName(bool success, List<string> suggestedNames)
    {
        if (success)
        {
            // The stored name changes only after the server confirms it, so a failure leaves the
            // old name in place.
            AppManager.Instance.StorageManager.UserData.Name = _name;
            _callback(success, suggestedNames);
            Finish();
        }
        else
        {
            _callback(success, suggestedNames);
            Terminate();
        }
    }
}
