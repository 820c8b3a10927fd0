/*
 * Declares a request that is started, polled with IsDone, then read through GetResponse, and that
 * also carries the callback events.
 */
using JellyTools.ServerComms.EventArguments;
using JellyTools.ServerComms.GameServerComms;

namespace JellyTools.ServerComms.Interfaces
{
    public interface IServerRequest : IServerRequestCallbacks
    {
        int RequestId { get; }
        void StartRequest();
        bool IsDone();
        ServerResponse GetResponse();
    }
}
