// Stand-in for the AppsFlyer Unity SDK's IAppsFlyerConversionData: what receives an install's conversion data (JSON).
public interface IAppsFlyerConversionData
{
    void onConversionDataSuccess(string conversionData);

    void onConversionDataFail(string error);
}
