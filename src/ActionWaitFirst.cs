/*
 * Runs several game actions side by side and finishes as soon as the first of them finishes,
 * terminating any others still running. Start subscribes to each child's OnFinish before starting
 * it. ActionDone then detaches every subscription, stops the rest and finishes this action. Pause,
 * Resume and Terminate pass through to every child.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActionWaitFirst : GameAction
{
    protected List<GameAction> actions;
    int actionsDone;


    public ActionWaitFirst()
        : base()
    {
        actions = new List<GameAction>();
    }

    public ActionWaitFirst(GameAction[] actions)
        : base()
    {
        this.actions = new List<GameAction>(actions);
    }

    /// <summary>
    /// Keeps the caller's list itself, so later changes to that list show up here; the array
    /// overload copies instead.
    /// </summary>
    public ActionWaitFirst(List<GameAction> actions)
        : base()
    {
        this.actions = actions;
    }

    public ActionWaitFirst(GameAction action)
    {
        actions = new List<GameAction>() { action };
    }
    public ActionWaitFirst(GameAction action1, GameAction action2)
        : this(action1)
    {
        actions.Add(action2);
    }

    public ActionWaitFirst(GameAction action1, GameAction action2, GameAction action3)
        : this(action1, action2)
    {
        actions.Add(action3);
    }

    public ActionWaitFirst(GameAction action1, GameAction action2, GameAction action3, GameAction action4)
        : this(action1, action2, action3)
    {
        actions.Add(action4);
    }

    public void Add(GameAction action)
    {
        // Children are subscribed only in Start, so an action added after that would never be
        // watched.
        if (actionState >= ActionState.Started) throw new Exception("Adding new actions to sequences once it started is not supported currenly");
        actions.Add(action);
    }

    public override void Start()
    {
        base.Start();
        // With no children nothing could ever finish, so it finishes at once; the loop below then
        // does nothing.
        if (actions.Count == 0)
        {
            Finish();
        }
        foreach (var a in actions)
        {
            a.OnFinish += ActionDone;
            a.Start();
        }

    }

    public override void Terminate()
    {
        foreach (var a in actions)
            a.Terminate();
        base.Terminate();
    }

    public override void Pause()
    {
        foreach (var a in actions)
            a.Pause();
    }

    public override void Resume()
    {
        foreach (var a in actions)
            a.Resume();
    }

    void ActionDone(GameAction action)
    {
        // Ignores late finishes once this action has been terminated.
        if (actionState == ActionState.Terminated) return;
        foreach (var a in actions)
        {
            a.OnFinish -= ActionDone;
            // Only children still in the Started state are terminated; the one that finished is
            // left alone.
            if (a != action)
                if (a.actionState == ActionState.Started)
                    a.Terminate();
        }
        Finish();
    }

}
