namespace JellyTools.Appsflyer
{
    // AppsFlyer's install attribution: the raw conversion data, or the error AppsFlyer reported.
    public class AppsflyerConversionData
    {
        public bool IsError;
        public string Error;
        public string RawConversionData;
    }
}
