/*
 * Session-expired popup with no content to prepare: InternalShow always succeeds, so Show always
 * goes on to fade in.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.GUI.Side_Menu.MessagePopups
{
    public class SessionExpiredMessagePopup : AbstractMessagePopup
    {
        protected override bool InternalShow(params object[] param)
        {
            return true;
        }
    }
}
