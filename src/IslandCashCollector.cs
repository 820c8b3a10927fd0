using Assets.Scripts.Web_Service;
using UnityEngine;

/// <summary>
/// The cash bucket of the completed islands: their pirates mine cash at a daily rate into a bucket of limited
/// capacity, which the player claims. Unlocked once the player completed his first island.
/// </summary>
public class IslandCashCollector : JellySingleton<IslandCashCollector, IslandCashCollector>
{
    // The bucket holds this many days of the daily rate
    private const float CAPACITY_DAYS = 1f;
    private const int FIRST_UNLOCKED_LEVEL = 2;

    [SerializeField] private GameObject _notification;

    public bool IsEnabled { get; private set; }

    public bool IsLocked { get; private set; }

    public long CurrentGoldAmount { get; private set; }

    public float GoldPercentage
    {
        get
        {
            long capacity = GetGoldCapacity();
            return capacity > 0 ? Mathf.Clamp01((float)CurrentGoldAmount / capacity) : 0f;
        }
    }

    public override void Init()
    {
        IsEnabled = true;
        IsLocked = true;
    }

    public void UpdateNotifications(int playerIslandLevel)
    {
        IsLocked = playerIslandLevel < FIRST_UNLOCKED_LEVEL;
        UpdateGoldData();

        if (_notification != null)
        {
            _notification.SetActive(!IsLocked && CurrentGoldAmount > 0);
        }
    }

    public void UpdateGoldData()
    {
        CurrentGoldAmount = System.Math.Min(CompletedIslandsDataManager.GetCurrentBucketCashAmount(), GetGoldCapacity());
    }

    public long GetTotalDailyGoldRate()
    {
        return CompletedIslandsDataManager.GetTotalCashRate();
    }

    public long GetGoldCapacity()
    {
        return (long)(GetTotalDailyGoldRate() * CAPACITY_DAYS);
    }
}
