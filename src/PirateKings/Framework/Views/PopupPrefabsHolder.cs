using PirateKings.Framework.DataTypes;
using UnityEngine;

namespace PirateKings.Framework.Views
{
    /// <summary>
    /// The popup prefabs of the popup manager: for each popup name its prefab and the layer it's shown in.
    /// </summary>
    public class PopupPrefabsHolder : MonoBehaviour
    {
        [SerializeField] private PopupNameTypeToPrefab[] _popups = new PopupNameTypeToPrefab[0];

        public PopupNameTypeToPrefab GetPopupIntantiateData(PopupNamesType popupName)
        {
            foreach (var popup in _popups)
            {
                if (popup != null && popup.PopupName == popupName)
                {
                    return popup;
                }
            }

            Debugger.Log("PopupPrefabsHolder has no prefab for popup " + popupName, Debugger.LogLevelType.Error);
            return null;
        }
    }
}
