/*
 * Field-only holder for one navigation icon: content image URL, promotion and icon types, a timer
 * flag and a remaining-seconds count.
 */
namespace Assets.Scripts.Web_Service.ServerObjects
{
    // [0291]
    public class NavigationIconData
    {
        public string ContentImageURL;
        public PromotionalIconType PromotionType;
        public bool TimerEnabled;
        public int RemainingTimeInSec;
        public NavigationIconType Type;
    }
}
