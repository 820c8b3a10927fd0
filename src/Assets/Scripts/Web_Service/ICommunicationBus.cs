namespace Assets.Scripts.Web_Service
{
    /// <summary>
    /// A single HTTP exchange with the server, polled by the ServerCommunicator until it's done.
    /// </summary>
    public interface ICommunicationBus
    {
        // The address of the request
        string Url { get; }

        // True once the response arrived (or the request failed)
        bool IsDone { get; }

        // Error text; empty while there's no error
        string Error { get; }

        // The text of the response
        string Text { get; }
    }
}
