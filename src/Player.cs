/*
 * Holds a player's counters and related records as public fields, marked Serializable; only
 * ToString adds behaviour.
 */
using System;
using PirateKings.Framework.DataTypes.PirateQuests;
using Web_Service.ServerObjects.DataObjects;

[Serializable]
public class Player
{
    public long Cash;
    public int Spins;
    public int TotalSpins;
    public int Shields;
    public int RankPoints;
    public SimplePlayer CashKing;
    public long CashKingCash;
    public int CacheIndex;
    public bool HasNewGifts;
    public bool HasNewFriendRequest;
    public PirateQuestProgressInfo[] QuestsStatus;
    public TournamentsUpdateData[] TournamentsData;

    #region Basic Overrides

    /// <summary>
    /// The format indices reorder the output so Spins prints first although Cash is argument 0,
    /// giving "Spins: 5 Cash: 100 Shields: 2 " with a trailing space.
    /// </summary>
    public override string ToString()
    {
        return string.Format("Spins: {1} Cash: {0} Shields: {2} ", Cash, Spins, Shields);
    }

    #endregion
}
