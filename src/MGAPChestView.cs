/*
 * Raises ChestClicked with this chest's serialized index whenever Unity reports a mouse press on
 * it.
 */
using System;
using JellyTools.Extensions;
using UnityEngine;

public class MGAPChestView : MonoBehaviour
{
    [SerializeField] private int _chestIndex;

    public event Action<int> ChestClicked;

    private void OnMouseDown()
    {
        ChestClicked.SafeInvoke(_chestIndex);
    }
}
