using System;

/// <summary>
/// ActionTrigger that hands a value, fixed when the action is built, to its function. True
/// finishes the action, false terminates it.
/// </summary>
public class ActionTriggerWithParam : GameAction
{
    Func<object, bool> trigger;
    object param;

    public ActionTriggerWithParam(Func<object, bool> trigger, object param)
    {
        this.trigger = trigger;
        this.param = param;
    }

    public override void Start()
    {
        base.Start();
        if (trigger == null || trigger(param))
            Finish();
        else
            Terminate();
    }
}
