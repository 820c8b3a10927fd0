/*
 * Tallies what happens during one gift screen visit so the totals can be read when it closes.
 * Claimed gifts are counted in total and per valuable type. Friends sent gifts and distinct gift
 * ids sent are counted too. Every counter only grows; callers invoke the update methods as events
 * occur.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

public class GiftScreenCloseData
{
    public int NumberOfClaimedGifts { get; private set; }
    public int NumberOfUniqueGiftsSent { get; private set; }
    public int NumberOfFriendsSentGift { get; private set; }
    public int NumberOfSpinsClaimed { get; private set; }
    public int NumberOfCashClaimed { get; private set; }
    public int NumberOfShieldsClaimed { get; private set; }
    public int NumberOfCoinsClaimed { get; private set; }

    /// <summary>
    /// Distinct gift ids seen so far; NumberOfUniqueGiftsSent mirrors its size.
    /// </summary>
    private HashSet<string> uniqeGiftsSent;

    public GiftScreenCloseData()
    {
        uniqeGiftsSent = new HashSet<string>();
    }

    public void GiftClaimed(Web_Service.ServerObjects.DataObjects.ValuablesAmountData valuable)
    {
        // Claiming Cash 50 and then Spins 3 gives NumberOfCashClaimed 50, NumberOfSpinsClaimed 3
        // and NumberOfClaimedGifts 2.
        switch (valuable.Valuable)
        {
            case Web_Service.ServerObjects.DataObjects.GiftValuableType.Unknown:
                break;
            case Web_Service.ServerObjects.DataObjects.GiftValuableType.Cash:
                NumberOfCashClaimed += valuable.Amount;
                break;
            case Web_Service.ServerObjects.DataObjects.GiftValuableType.Spins:
                NumberOfSpinsClaimed += valuable.Amount;
                break;
            case Web_Service.ServerObjects.DataObjects.GiftValuableType.Shield:
                NumberOfShieldsClaimed += valuable.Amount;
                break;
            case Web_Service.ServerObjects.DataObjects.GiftValuableType.SlotCoin:
                NumberOfCoinsClaimed += valuable.Amount;
                break;
            default:
                Debugger.Log("Invalid GiftValuableType", Debugger.LogLevelType.Log, null);
                break;
        }

        // Unknown and unrecognised types add no amount but still count as one claimed gift.
        NumberOfClaimedGifts++;
    }

    public void UpdateNumberOfFriendsSentGift(int numberOfFriends)
    {
        // Adds to the running total rather than replacing it.
        NumberOfFriendsSentGift += numberOfFriends;
    }

    public void UPdateNumberOfUniqueGiftsSent(string giftId)
    {
        // Null and repeated ids are ignored, so sending "a", "b", "a" leaves the count at 2.
        if (giftId == null || uniqeGiftsSent.Contains(giftId) == true)
        {
            return;
        }

        uniqeGiftsSent.Add(giftId);
        NumberOfUniqueGiftsSent = uniqeGiftsSent.Count;
    }
}
