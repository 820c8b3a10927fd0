/*
 * Declares four request events: one carries send arguments, and three carry a ServerResponse on
 * receipt, retry or error.
 */
using System;
using JellyTools.ServerComms.EventArguments;
using JellyTools.ServerComms.GameServerComms;

namespace JellyTools.ServerComms.Interfaces
{
    public interface IServerRequestCallbacks
    {
        event Action<ServerRequestEventArgs> OnSendRequest;
        event Action<ServerResponse> OnReceivedResponse;
        event Action<ServerResponse> OnRetry;
        event Action<ServerResponse> OnError;
    }
}
