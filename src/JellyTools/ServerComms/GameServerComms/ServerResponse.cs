namespace JellyTools.ServerComms.GameServerComms
{
    /// <summary>
    /// The game server's answer to a request of the IServerRequest abstraction (GetResponse, and the
    /// OnReceivedResponse / OnRetry / OnError callbacks): the common server response, whose ErrorCode and
    /// IsConnectionFailure tell a retry or an error apart.
    /// </summary>
    public class ServerResponse : BaseServerResponse
    {
    }
}
