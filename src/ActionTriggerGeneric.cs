/*
 * Runs a predicate on a stored item on update ticks and finishes after the first call made with a
 * non-null predicate.
 */
using System;

public class ActionTriggerGeneric <T>: GameAction{

    Func<T,bool> predicate;
    T _item; 
    public ActionTriggerGeneric( Func<T,bool> predicate , T item ){
        this.predicate = predicate;
        this._item = item;
    }

    void Handle_Update () {
        if (predicate != null) {
            predicate (_item); 
            Finish();
        }
	}

    public override void Start() {
        base.Start ();
        MonoSingleton<TimeSingleton>.Instance.OnUpdate += Handle_Update;
        // Called once right away so the action can finish in the same frame it starts.
        Handle_Update ();
    }

    protected override void Release() {
        MonoSingleton<TimeSingleton>.Instance.OnUpdate -= Handle_Update;
        base.Release ();
    }
}
