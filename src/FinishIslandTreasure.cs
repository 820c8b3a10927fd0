using System.Collections;
using RSG;
using UnityEngine;

/// <summary>
/// The treasure chest shown when an island is completed: it drops in, opens, and closes the sequence, resolving
/// the completion command's promise with the server's answer.
/// </summary>
public class FinishIslandTreasure : JellySingleton<FinishIslandTreasure, FinishIslandTreasure>
{
    private const string OPEN_TRIGGER = "Open";

    [SerializeField] private GameObject _chest;
    [SerializeField] private Animator _animator;
    [SerializeField] private float _sequenceEndDelay = 1f;

    public bool IsPlaying { get; set; }

    public void ShowChest()
    {
        if (_chest != null)
        {
            _chest.SetActive(true);
        }
    }

    public void OpenChest()
    {
        if (_animator != null)
        {
            _animator.SetTrigger(OPEN_TRIGGER);
        }
    }

    public void FinishTreasureSequence(Promise<FinishIslandResponse> promise, FinishIslandResponse response)
    {
        StartCoroutine(FinishSequence(promise, response));
    }

    private IEnumerator FinishSequence(Promise<FinishIslandResponse> promise, FinishIslandResponse response)
    {
        yield return new WaitForSeconds(_sequenceEndDelay);

        if (_chest != null)
        {
            _chest.SetActive(false);
        }

        IsPlaying = false;
        promise.Resolve(response);
    }
}
