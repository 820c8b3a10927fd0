using System.Collections;
using JellyTools;
using PirateKings.Framework.DataTypes;

/// <summary>
/// The legacy GUI's handle on a popup of the popup manager (the popup context): showing it opens that popup there.
/// </summary>
public class StrangePopupLink
{
    private readonly PopupNamesType _popupName;

    public StrangePopupLink(PopupNamesType popupName)
    {
        _popupName = popupName;
    }

    public IEnumerator Show()
    {
        JellyServiceLocator.StrangePopupManager.ShowPopup(_popupName);
        yield break;
    }
}
