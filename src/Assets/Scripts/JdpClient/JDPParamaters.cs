namespace Assets.Scripts.JdpClient
{
    /// <summary>
    /// The JDP (telemetry) addresses; PreloginData.JdpEventsUrl2/JdpPeopleUrl2 are their alternatives.
    /// </summary>
    public class JDPParamaters
    {
        // Address events are sent to
        public string BaseUrl;

        // Address player data is sent to
        public string BaseHpUrl;
    }
}
