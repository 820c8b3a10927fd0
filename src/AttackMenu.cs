/*
 * Holds the attack screen's current target and two switchable lists. ShowTarget sets the target
 * and its label. UpdateFriendsList appends or replaces friends of any type, stored as object.
 * UpdateRevengeList always replaces the revenge list and then shows the given target.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The attack screen's menu: the current target's name, and the lists of friends and revenge targets the player
/// can switch to.
/// </summary>
public class AttackMenu : JellySingleton<AttackMenu, AttackMenu>
{
    [SerializeField] private TextMeshProUGUI _targetName;

    private readonly List<object> _friends = new List<object>();
    private readonly List<SimplePlayer> _revengeList = new List<SimplePlayer>();

    public SimplePlayer Target { get; private set; }

    /// <summary>
    /// Returns the backing list itself, so a caller's changes alter the menu's list.
    /// </summary>
    public IList<object> Friends
    {
        get { return _friends; }
    }

    public IList<SimplePlayer> RevengeList
    {
        get { return _revengeList; }
    }

    public void ShowTarget(SimplePlayer target)
    {
        Target = target;
        if (_targetName != null)
        {
            _targetName.text = target != null ? target.Name : string.Empty;
        }
    }

    public void UpdateFriendsList<TFriend>(TFriend[] friends, bool clear)
    {
        // With clear false the friends are appended, and repeated calls can add the same friend
        // twice.
        if (clear)
        {
            _friends.Clear();
        }

        if (friends == null)
        {
            // With clear true and null friends, the list ends up empty.
            return;
        }

        foreach (TFriend friend in friends)
        {
            _friends.Add(friend);
        }
    }

    public void UpdateRevengeList(SimplePlayer currentTarget, SimplePlayer[] revengeList)
    {
        _revengeList.Clear();
        if (revengeList != null)
        {
            // A null list leaves the revenge list empty.
            _revengeList.AddRange(revengeList);
        }

        ShowTarget(currentTarget);
    }
}
