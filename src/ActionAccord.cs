/*
 * Starts every child action at once and finishes itself when the number of child finish events
 * reaches the list size. Pause, resume and terminate are passed on to all children, and after a
 * terminate, later child finishes are no longer counted.
 */
using System.Collections.Generic;
using System;

public class ActionAccord : GameAction {
    protected List<GameAction> actions;
    /// <summary>
    /// Number of children that have finished since Start; when it equals the list count the accord
    /// finishes.
    /// </summary>
    private int actionsDone = 0;

    #region constructors

    public ActionAccord()
    {
        actions = new List<GameAction>();
    }

    public ActionAccord(GameAction[] actions)
    {
        this.actions = new List<GameAction>(actions);
    }

    public ActionAccord(List<GameAction> actions)
    {
        // Keeps the caller's list itself rather than a copy, so the caller's later changes to it
        // show up here.
        this.actions = actions;
    }

    public ActionAccord (GameAction action)
    {
        this.actions = new List<GameAction>() { action };
    }

    public ActionAccord(GameAction action1, GameAction action2)
    {
        this.actions = new List<GameAction>() { action1, action2 };
    }

    public ActionAccord(GameAction action1, GameAction action2, GameAction action3)
    {
        this.actions = new List<GameAction>() { action1, action2, action3 };
    }

    public ActionAccord(GameAction action1, GameAction action2, GameAction action3, GameAction action4)
    {
        this.actions = new List<GameAction>() { action1, action2, action3, action4 };
    }

    #endregion constructors

    public void Add(GameAction action)
    {
        if (this.actionState >= ActionState.Started)
            throw new Exception("Adding new actions to sequences once it started is not supported currenly");
        this.actions.Add(action);
    }


    public override void Start()
    {
        base.Start();

        // With no children no finish event will ever arrive, so the accord finishes at once; the
        // loop below then does nothing.
        if (actions.Count == 0)
            Finish();

        foreach (GameAction action in this.actions)
        {
            // Subscribing before Start means a child that finishes inside its own Start is still
            // counted.
            action.OnFinish += ActionDone;
            action.Start();
        }
    }

    public override void Terminate()
    {
        foreach (GameAction action in this.actions)
        {
            action.Terminate();
        }
        base.Terminate();
    }

    public override void Pause()
    {
        foreach (GameAction action in this.actions)
        {
            action.Pause();
        }
    }

    public override void Resume()
    {
        foreach (GameAction action in this.actions)
        {
            action.Resume();
        }
    }

    private void ActionDone(GameAction action)
    {
        // Once terminated, late child finishes return here and cannot finish the accord.
        if (this.actionState == ActionState.Terminated)
            return;
        action.OnFinish -= ActionDone;
        actionsDone++;
        if(actionsDone == actions.Count)
            Finish();
    }


}
