using System;

/// <summary>
/// One step of an asynchronous flow. An action is created, started once, and then ends exactly
/// once, either by Finish (success, raises OnFinish) or by Terminate (failure or cancel, raises
/// OnTerminate). Whatever comes after the end is ignored, so a server reply that arrives after the
/// action already terminated cannot finish it. Release runs once, right after the end.
/// </summary>
public class GameAction
{
    public event Action<GameAction> OnFinish;
    public event Action<GameAction> OnTerminate;

    /// <summary>
    /// Created, then Started, then Finished or Terminated; containers compare with >= Started.
    /// </summary>
    public ActionState actionState { get; private set; }

    public GameAction()
    {
        actionState = ActionState.Created;
    }

    public virtual void Start()
    {
        if (actionState != ActionState.Created)
            return;
        actionState = ActionState.Started;
    }

    /// <summary>
    /// Only a started action finishes; a second Finish, or a Finish after Terminate, does nothing.
    /// </summary>
    public virtual void Finish()
    {
        if (actionState != ActionState.Started)
            return;
        actionState = ActionState.Finished;
        if (OnFinish != null)
            OnFinish(this);
        Release();
    }

    /// <summary>
    /// Ends an action that has not ended yet, started or not (a sequence terminates the children
    /// it has not reached). A finished or already terminated action is left as it is.
    /// </summary>
    public virtual void Terminate()
    {
        if (actionState >= ActionState.Finished)
            return;
        actionState = ActionState.Terminated;
        if (OnTerminate != null)
            OnTerminate(this);
        Release();
    }

    public virtual void Pause()
    {
    }

    public virtual void Resume()
    {
    }

    /// <summary>
    /// Called once when the action ends; overrides drop what they hold (e.g. frame update
    /// handlers) and call the base, which drops the listeners.
    /// </summary>
    protected virtual void Release()
    {
        OnFinish = null;
        OnTerminate = null;
    }
}
