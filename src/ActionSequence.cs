/*
 * Keeps an index to the running child and advances it from each child's finish handler, attaching
 * handlers to a child just before starting it. Pause, resume and terminate reach only the current
 * child and those after it. Additions are refused once the sequence has started.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// Runs child actions one at a time in list order, starting each one when the previous one
/// finishes. A child that terminates ends the sequence as terminated.
/// </summary>
public class ActionSequence : GameAction {
    protected List<GameAction> actions;
    /// <summary>
    /// Index of the running child, starting at 0; equal to the list count once all children have
    /// finished.
    /// </summary>
    protected int curActionPtr { get; private set; }

    #region constructors

    public ActionSequence() {
        this.actions = new List<GameAction>();
    }

    public ActionSequence(GameAction[] actions) {
        this.actions = new List<GameAction>(actions);
    }

    public ActionSequence(List<GameAction> actions) {
        // Keeps the caller's list itself, not a copy.
        this.actions = actions;
    }

    public ActionSequence (GameAction action) {
        this.actions = new List<GameAction>() {action};
    }

    public ActionSequence(GameAction action1, GameAction action2) {
        this.actions = new List<GameAction>() {action1, action2};
    }

    public ActionSequence(GameAction action1, GameAction action2, GameAction action3) {
        this.actions = new List<GameAction>() {action1, action2, action3};
    }

    public ActionSequence(GameAction action1, GameAction action2, GameAction action3, GameAction action4) {
        this.actions = new List<GameAction>() {action1, action2, action3, action4};
    }

    #endregion constructors

    public void Add(GameAction action)
    {
        if (this.actionState >= ActionState.Started)
            throw new Exception("Adding new actions to sequences once it started is not supported currenly");
        this.actions.Add(action);
    }

    public void Add(List<GameAction> newActions)
    {
        if (this.actionState >= ActionState.Started)
            throw new Exception("Adding new actions to sequences once it started is not supported currenly");
        // Appends each element of newActions to the end of the list, in order.
        newActions.ForEach(a => this.actions.Add(a));
    }

    public override void Start()
    {
        base.Start();

        // An empty sequence finishes immediately; returning keeps actions[0] from being indexed.
        if (actions.Count == 0)
        {
            Finish();
            return;
        }
        
        actions[0].OnFinish += NextAction;
        actions[0].OnTerminate += ChildTerminated;
        actions[0].Start();
    }

    public override void Terminate()
    {
        // Starting at the pointer skips children already finished; children not yet started are
        // terminated too, and handlers are removed first so their events do not advance this
        // sequence.
        for (int i = curActionPtr; i < this.actions.Count; i++)
        {
            actions[i].OnFinish -= NextAction;
            actions[i].OnTerminate -= ChildTerminated;
            actions[i].Terminate();
        }
        base.Terminate();
    }

    public override void Pause()
    {
        for (int i = curActionPtr; i < this.actions.Count; i++) {
            actions[i].Pause();
        };
    }

    public override void Resume()
    {
        for (int i = curActionPtr; i < this.actions.Count; i++)
        {
            actions[i].Resume();
        };
    }

    private void NextAction(GameAction prev)
    {
        prev.OnFinish-=NextAction;
        // The handler is removed before the terminated check, so a finished child is detached
        // either way.
        if (this.actionState == ActionState.Terminated)
            return; 
        curActionPtr++;
        // Example: with three children, the third finishing moves the pointer from 2 to 3, which
        // equals the count, so the sequence finishes.
        if (curActionPtr == actions.Count)
            Finish();
        else {
            actions[curActionPtr].OnFinish += NextAction;
            actions[curActionPtr].OnTerminate += ChildTerminated;
            actions[curActionPtr].Start();
        }
    }

    private void ChildTerminated(GameAction child)
    {
        child.OnFinish -= NextAction;
        // Calls the base terminate directly, so the children after the terminated one are neither
        // started nor terminated.
        base.Terminate();
    }


}
