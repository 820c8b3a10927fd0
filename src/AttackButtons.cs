using System.Collections;
using UnityEngine;

/// <summary>
/// The attack screen's target buttons, one over each item of the attacked island: pressing one fires the cannon at
/// that item (AttackManager.AttackTarget).
/// </summary>
public class AttackButtons : JellySingleton<AttackButtons, AttackButtons>
{
    [SerializeField] private GameObject _buttonsRoot;
    [SerializeField] private float _showDelay = 0.2f;

    public bool AreVisible { get; private set; }

    public IEnumerator SetAttackButtonsVisibility(bool show)
    {
        if (show)
        {
            yield return new WaitForSeconds(_showDelay);
        }

        AreVisible = show;
        if (_buttonsRoot != null)
        {
            _buttonsRoot.SetActive(show);
        }
    }

    // Button handler
    public void TargetClicked(IslandItemType item)
    {
        if (!AreVisible)
        {
            return;
        }

        StartCoroutine(SetAttackButtonsVisibility(false));
        AttackManager.Instance.AttackTarget(item);
    }
}
