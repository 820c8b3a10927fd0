/*
 * Maps each wheel economy type to its segment sprite, built once in the constructor; while
 * IsCashWheelCampaignActive is set and a campaign sprite was given, Cash segments get that sprite
 * instead, and a type with no entry gives null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The wheel segments' icons by economy type; a cash segment shows the cash wheel campaign icon while one runs.
/// </summary>
public class WheelSegmentEconomyIcons
{
    private readonly Dictionary<WheelEconomyType, Sprite> _icons = new Dictionary<WheelEconomyType, Sprite>();
    private readonly Sprite _cashWheelCampaignIcon;

    public WheelSegmentEconomyIcons(WheelSegmentEconomyToIcon[] economyIcons, Sprite cashWheelCampaignIcon)
    {
        _cashWheelCampaignIcon = cashWheelCampaignIcon;

        if (economyIcons == null)
        {
            return;
        }

        foreach (WheelSegmentEconomyToIcon economyIcon in economyIcons)
        {
            // Indexer assignment, not Add: a type listed twice keeps its last icon rather than
            // throwing.
            _icons[economyIcon.EconomyType] = economyIcon.Icon;
        }
    }

    public bool IsCashWheelCampaignActive { get; set; }

    public Sprite this[WheelEconomyType economyType]
    {
        get
        {
            if (economyType == WheelEconomyType.Cash && IsCashWheelCampaignActive && _cashWheelCampaignIcon != null)
            {
                return _cashWheelCampaignIcon;
            }

            Sprite icon;
            _icons.TryGetValue(economyType, out icon);
            return icon;
        }
    }
}
