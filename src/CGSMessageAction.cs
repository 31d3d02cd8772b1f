/*
 * Sends one custom game server message as a game action and ends the action according to the
 * server's reply.
 */
using System;
using UnityEngine;
using zenmetor.Telbeto;
using LitJson;

public class CGSMessageAction : GameAction
{
    private object _payload;

    private string _cgsId;

    /// <summary>
    /// Optional; when it is null, the result shows only in how the action ends.
    /// </summary>
    private Action<bool> _callback;

    public CGSMessageAction(object payload, string cgsId, Action<bool> callback)
    {
        _payload = payload;
        _cgsId = cgsId;
        _callback = callback;
    }

    public override void Start()
    {
        base.Start();

        // Without a login the action terminates and no message is sent.
        if(zenmetor.Telbeto.Telbeto.Instance.loginType == LoginType.NONE)
        {
            Terminate();
            return;
        }

        zenmetor.Telbeto.Telbeto.Instance.CustomGameServerMessage(_payload, _cgsId, CGSCallback);

    }

    /// <summary>
    /// The caller's callback runs before Finish or Terminate, so it sees the result first. An OK
    /// status gives true and finishes; any other status gives false and terminates.
    /// </summary>
    private void CGSCallback(CustomGameServerMessageMessage customGameServerMessageMessage)
    {
        if (customGameServerMessageMessage.response.status == zenmetor.Telbeto.ResponseStatus.OK)
        {
            if (_callback != null)
            {
                _callback.Invoke(true);
            }
            Finish();
        }
        else
        {
            if (_callback != null)
            {
                _callback.Invoke(false);
            }
            Terminate();
        }
    }

}
