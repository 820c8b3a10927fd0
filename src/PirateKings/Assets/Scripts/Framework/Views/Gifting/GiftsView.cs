/*
 * Supplies the gift screen's content and its two top wood bar buttons, send and collect, which
 * Awake builds with collect pressed. SetContent shows only the send object or only the collect
 * object. ShowContent and HideContent are coroutines: each fires an animator trigger, waits one
 * frame, then waits for the length of the animator's current state on layer 0. A caller that runs
 * them to completion therefore resumes after the open or close animation.
 */
using System.Collections;
using System.Collections.Generic;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Assets.Scripts.GUI.TopWoodBar.Gifts;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Framework.Views.Gifting
{
    /// <summary>
    /// The gift screen's content under the top wood bar: the send tab or the collect tab, shown and hidden
    /// with the content animator. The wood bar shows its send and collect buttons (by GiftsViewContentType).
    /// </summary>
    public class GiftsView : View, ITopWoodBarContent
    {
        private const string CONTENT_OPEN_TRIGGER = "ContentOpen";
        private const string CONTENT_CLOSE_TRIGGER = "ContentClose";

        [SerializeField] private Animator _contentAnimator;
        [SerializeField] private GameObject _sendContent;
        [SerializeField] private GameObject _collectContent;
        [SerializeField] private Sprite _woodBarTopIcon;
        [SerializeField] private string _sendButtonText = "Send";
        [SerializeField] private string _collectButtonText = "Collect";

        public Sprite TopWoodBarIcon
        {
            get { return _woodBarTopIcon; }
        }

        public List<TopWoodBarButtonData> Buttons { get; private set; }

        protected override void Awake()
        {
            base.Awake();

            // The list is built in Awake, once the serialized button texts are loaded. Buttons is
            // null until then.
            Buttons = new List<TopWoodBarButtonData>
            {
                new TopWoodBarButtonData { IsPressed = false, Text = _sendButtonText },
                new TopWoodBarButtonData { IsPressed = true, Text = _collectButtonText }
            };
        }

        public void SetContent(GiftsViewContentType contentType)
        {
            _sendContent.SetActive(contentType == GiftsViewContentType.Send);
            // A content type other than Send or Collect hides both objects.
            _collectContent.SetActive(contentType == GiftsViewContentType.Collect);
        }

        public IEnumerator ShowContent()
        {
            _contentAnimator.gameObject.SetActive(true);
            _contentAnimator.SetTrigger(CONTENT_OPEN_TRIGGER);
            // The extra frame lets the animator take the trigger and enter the new state. Read at
            // once, the state info would still describe the old state and give the wrong length.
            yield return null;
            yield return new WaitForSeconds(_contentAnimator.GetCurrentAnimatorStateInfo(0).length);
        }

        public IEnumerator HideContent()
        {
            _contentAnimator.SetTrigger(CONTENT_CLOSE_TRIGGER);
            yield return null;
            yield return new WaitForSeconds(_contentAnimator.GetCurrentAnimatorStateInfo(0).length);
        }
    }
}
