/// <summary>
/// Carries the details of one shown popup for analytics. BetMultiplierUsed is not set by the
/// constructor, so it stays 0 until assigned. ActionTaken defaults to ExtraData.Empty when omitted.
/// </summary>
public class AnalyticsPopupData
{
    public MessagePopup.PopupType PopupType { get; set; }
    public AnalyticsManager.ExtraData ActionTaken { get; set; }
    public PopupTrigger PopupTrigger { get; set; }
    public int TriggerData { get; set; }
    public string InAppItemId { get; set; }
    public int BetMultiplierUsed { get; set; }

    public AnalyticsPopupData(MessagePopup.PopupType popupType, PopupTrigger popupTrigger, int triggerData = -1, string inAppItemId = "", AnalyticsManager.ExtraData actionTaken = AnalyticsManager.ExtraData.Empty)
    {
        PopupType = popupType;
        PopupTrigger = popupTrigger;
        TriggerData = triggerData;
        InAppItemId = inAppItemId;
        ActionTaken = actionTaken;
    }

}
