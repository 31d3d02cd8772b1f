using System;

/// <summary>
/// Calls the function once when started. True finishes the action so a sequence goes on; false
/// terminates it and the sequence stops there.
/// </summary>
public class ActionTrigger : GameAction
{
    Func<bool> trigger;

    public ActionTrigger(Func<bool> trigger)
    {
        this.trigger = trigger;
    }

    public override void Start()
    {
        base.Start();
        if (trigger == null || trigger())
            Finish();
        else
            Terminate();
    }
}
