using System;
using System.Collections;
using JellyTools.Extensions;
using UnityEngine;

namespace PirateKings.GUI.Darkbackground
{
    /// <summary>
    /// The dark backgrounds behind the popups: one object for each background type, of which one at most is shown.
    /// A click on the shown background is reported with its type.
    /// </summary>
    public class StrangeUguiDarkBackgrounds : MonoBehaviour
    {
        public enum BackgroundType
        {
            None,
            PopupBackground,
            PromoPopupBackground,
            Black,
            Transparent,
            HalfBlack
        }

        [Serializable]
        public class BackgroundObject
        {
            public BackgroundType Type;
            public GameObject Background;
        }

        [SerializeField] private BackgroundObject[] _backgrounds = new BackgroundObject[0];
        [SerializeField] private float _fadeTime = 0.2f;

        private BackgroundType _currentBackground = BackgroundType.None;
        private int _requestsOrder;

        public event Action<BackgroundType> BackgroundClicked;

        /// <summary>
        /// Shows the background of the given type (None hides them all). Unless dontWaitForPreviousBackgroundHide,
        /// the previous background is faded out first; a later request wins over an earlier one still waiting.
        /// resetBackgroundOrder (the popup under a closed one asks for its background again): each request is the
        /// latest already, so the order needs nothing more.
        /// </summary>
        public IEnumerator SetBackground(BackgroundType backgroundType, bool dontWaitForPreviousBackgroundHide, bool resetBackgroundOrder = false)
        {
            int order = ++_requestsOrder;

            if (backgroundType == _currentBackground)
            {
                yield break;
            }

            bool hadBackground = _currentBackground != BackgroundType.None;
            Activate(_currentBackground, false);
            _currentBackground = BackgroundType.None;

            if (hadBackground && !dontWaitForPreviousBackgroundHide && _fadeTime > 0f)
            {
                yield return new WaitForSeconds(_fadeTime);
            }

            if (order != _requestsOrder)
            {
                // a newer request took over
                yield break;
            }

            _currentBackground = backgroundType;
            Activate(backgroundType, true);
        }

        /// <summary>
        /// Click handler of the background objects.
        /// </summary>
        public void OnBackgroundClick()
        {
            BackgroundClicked.SafeInvoke(_currentBackground);
        }

        private void Activate(BackgroundType backgroundType, bool active)
        {
            if (backgroundType == BackgroundType.None || _backgrounds == null)
            {
                return;
            }

            foreach (var background in _backgrounds)
            {
                if (background != null && background.Type == backgroundType && background.Background != null)
                {
                    background.Background.SetActive(active);
                }
            }
        }
    }
}
