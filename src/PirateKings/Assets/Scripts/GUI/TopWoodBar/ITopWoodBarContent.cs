/*
 * Content for the top bar, which supplies an icon sprite and a list of button data.
 */
using System.Collections.Generic;
using UnityEngine;
namespace PirateKings.Assets.Scripts.GUI.TopWoodBar
{
    public interface ITopWoodBarContent
    {
        Sprite TopWoodBarIcon { get; }

        List<TopWoodBarButtonData> Buttons { get; }
    }
}
