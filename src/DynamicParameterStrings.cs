/// <summary>
/// Names of the login response's dynamic parameters.
/// </summary>
public static class DynamicParameterStrings
{
    public const string SQS_TRACKING_URL = "SQSTrackingUrl";
    public const string IS_MIXPANEL_ENABLED = "IsMixpanelEnabled";
    public const string OFFERS_MIN_SPINS_AMOUNT = "OffersMinSpinsAmount";
}
