/*
 * Base for popup payloads: the behaviour when a popup already exists, the background to request,
 * whether to skip waiting for the previous background to hide, an FX flag and the popup name.
 * Every constructor chains down to the four-argument one, which performs all the assignments. The
 * name is assigned separately through SetPopupName, not through a constructor.
 */
using PirateKings.Framework.ScriptableObjectTypes;
using PirateKings.GUI.Darkbackground;

namespace PirateKings.Framework.DataTypes
{
    public abstract class PopupData
    {
        private PopupNamesType _popupName;

        /// <summary>
        /// The chain for this constructor is DontShowNew, then the popup background, then no FX.
        /// </summary>
        protected PopupData() : this(PopupExistsBehaviour.DontShowNew)
        {
        }

        protected PopupData(PopupExistsBehaviour existsBehaviour) : this(existsBehaviour, StrangeUguiDarkBackgrounds.BackgroundType.PopupBackground)
        {
        }

        protected PopupData(PopupExistsBehaviour existsBehaviour, StrangeUguiDarkBackgrounds.BackgroundType background) : this(existsBehaviour, background, false)
        {            
        }

        /// <summary>
        /// DontWaitForPreviousBackgroundHide always starts false here, whatever the chain. Callers
        /// change it through its public setter.
        /// </summary>
        protected PopupData(PopupExistsBehaviour existsBehaviour, StrangeUguiDarkBackgrounds.BackgroundType background, bool isFxPopup)
        {
            PopupExistsBehaviour = existsBehaviour;
            RequestedBackground = background;
            DontWaitForPreviousBackgroundHide = false;
            IsFxPopup = isFxPopup;
        }

        /// <summary>
        /// Until this is called, PopupName keeps the enum's default value.
        /// </summary>
        public void SetPopupName(PopupNamesType popupName)
        {
            _popupName = popupName;
        }

        public PopupNamesType PopupName
        {
            get { return _popupName; }
        }

        /// <summary>
        /// Only subclasses can change this after construction, as EmptyPopupData does.
        /// </summary>
        public PopupExistsBehaviour PopupExistsBehaviour { get; protected set;  }

        public StrangeUguiDarkBackgrounds.BackgroundType RequestedBackground { get; set; }

        public bool DontWaitForPreviousBackgroundHide { get; set; }

        public bool IsFxPopup { get; set; }
    }
}
