using UnityEngine;

/// <summary>
/// An island of the steal screen: touching it steals from its owner (IslandManager.Steal).
/// </summary>
public class StealIsland : MonoBehaviour, ITouchable
{
    public void OnTouch()
    {
        IslandManager.Instance.Steal(this);
    }
}
