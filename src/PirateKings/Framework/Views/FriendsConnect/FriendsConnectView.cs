/*
 * Supplies fixed left and right tab labels for the friends screen's two-sided wooden bar view. It
 * also stores an opening-source string that is set from outside.
 */
using PirateKings.Assets.Framework.Views.Abstract;

namespace PirateKings.Framework.Views.FriendsConnect
{
    public class FriendsConnectView : AbstractWoodBarDoableView
    {
        public string OpeningSource { get; set; }

        public override string LeftButtonText
        {
            get
            {
                return "MATEYS";
            }
        }

        public override string RightButtonText
        {
            get
            {
                return "REQUESTS";
            }
        }
    }
}
