using System;

/// <summary>
/// Calls a method once when started and finishes.
/// </summary>
public class ActionCall : GameAction
{
    Action call;

    public ActionCall(Action call)
    {
        this.call = call;
    }

    public override void Start()
    {
        base.Start();
        if (call != null)
            call();
        Finish();
    }
}
