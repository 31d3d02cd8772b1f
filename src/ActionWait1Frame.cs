using System;

/// <summary>
/// Finishes on the next frame update after it was started, so whatever follows it in a sequence
/// runs one frame later instead of inside the caller's own call.
/// </summary>
public class ActionWait1Frame : GameAction
{
    public override void Start()
    {
        base.Start();
        MonoSingleton<TimeSingleton>.Instance.OnUpdate += Handle_Update;
    }

    void Handle_Update()
    {
        Finish();
    }

    protected override void Release()
    {
        MonoSingleton<TimeSingleton>.Instance.OnUpdate -= Handle_Update;
        base.Release();
    }
}
