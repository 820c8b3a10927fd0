/*
 * Keeps a running count for each kind of player event and marks achievements as reached when a
 * count meets their goal, all stored on the device through JellySaveManager. The public On*
 * methods turn game events into stat changes. Event counts are added with AddToStat, while level
 * and one-time events use SetStatAtLeast, which only raises a value. Both end in SaveStat, which
 * writes the new count, flags any newly reached goals for that stat, commits once and then logs
 * the new unlocks.
 */
using System.Collections.Generic;
using JellyTools.SaveManger;

/// <summary>
/// Counts what the player does towards the game-services achievements (attacks, defends, chests, cash, islands,
/// Facebook connect, credits) and unlocks an achievement once its count reaches its goal. Counts and unlocked
/// achievements are saved on the device.
/// </summary>
public static class AchievementManager
{
    /// <summary>
    /// Each name, through ToString, becomes part of a save key, so renaming a member loses its
    /// saved count.
    /// </summary>
    private enum StatType
    {
        Attacks,
        SuccessfulAttacks,
        DestroyedIslands,
        PirateAvatarTwinAttacks,
        RandomAttacksOnSameIsland,
        Defends,
        ChestsOpened,
        CashGained,
        CompletedIslandLevel,
        FacebookConnected,
        CreditsWatched
    }

    private class Achievement
    {
        public Achievement(string id, StatType stat, long goal)
        {
            Id = id;
            Stat = stat;
            Goal = goal;
        }

        public string Id { get; private set; }
        public StatType Stat { get; private set; }
        public long Goal { get; private set; }
    }

    /// <summary>
    /// The unlocked flag is an int of 1, while counts are saved as strings so that the whole long
    /// range fits.
    /// </summary>
    private const string STAT_KEY_PREFIX = "Achievement_Stat_";
    private const string UNLOCKED_KEY_PREFIX = "Achievement_Unlocked_";

    /// <summary>
    /// Several entries can share one stat; each is checked on its own when that stat is saved.
    /// </summary>
    private static readonly Achievement[] Achievements =
    {
        new Achievement("first_attack", StatType.Attacks, 1),
        new Achievement("attacks_100", StatType.Attacks, 100),
        new Achievement("successful_attacks_50", StatType.SuccessfulAttacks, 50),
        new Achievement("destroy_island", StatType.DestroyedIslands, 1),
        new Achievement("attack_your_twin", StatType.PirateAvatarTwinAttacks, 1),
        new Achievement("attack_neighbour", StatType.RandomAttacksOnSameIsland, 1),
        new Achievement("defend_10", StatType.Defends, 10),
        new Achievement("first_chest", StatType.ChestsOpened, 1),
        new Achievement("chests_30", StatType.ChestsOpened, 30),
        new Achievement("cash_1000000", StatType.CashGained, 1000000),
        new Achievement("complete_island_1", StatType.CompletedIslandLevel, 1),
        new Achievement("complete_island_10", StatType.CompletedIslandLevel, 10),
        new Achievement("facebook_connect", StatType.FacebookConnected, 1),
        new Achievement("watch_credits", StatType.CreditsWatched, 1)
    };

    /// <summary>
    /// The four flags count independently, so one successful attack that destroys a twin's island
    /// adds to four stats.
    /// </summary>
    public static void OnAttack(bool isAttackSuccessful, bool isTargetIslandDestroyed, bool isPirateAvatar)
    {
        AddToStat(StatType.Attacks, 1);
        if (isAttackSuccessful)
        {
            AddToStat(StatType.SuccessfulAttacks, 1);
        }
        if (isTargetIslandDestroyed)
        {
            AddToStat(StatType.DestroyedIslands, 1);
        }
        if (isPirateAvatar)
        {
            AddToStat(StatType.PirateAvatarTwinAttacks, 1);
        }
    }

    public static void OnAttackRandom(bool isTargetHasTheSameIsland)
    {
        if (isTargetHasTheSameIsland)
        {
            AddToStat(StatType.RandomAttacksOnSameIsland, 1);
        }
    }

    public static void OnDefend()
    {
        AddToStat(StatType.Defends, 1);
    }

    public static void OnChestOpen()
    {
        AddToStat(StatType.ChestsOpened, 1);
    }

    /// <summary>
    /// Zero or negative amounts are ignored, so the cash total never drops.
    /// </summary>
    public static void OnCashGain(long amount)
    {
        if (amount > 0)
        {
            AddToStat(StatType.CashGained, amount);
        }
    }

    /// <summary>
    /// This keeps the highest level seen, not a sum. Stored 3 then 2 stays at 3, and stored 0 then
    /// 10 unlocks both island goals in one save.
    /// </summary>
    public static void OnIslandComplete(int completedIslandLevel)
    {
        SetStatAtLeast(StatType.CompletedIslandLevel, completedIslandLevel);
    }

    public static void OnFBConnect()
    {
        SetStatAtLeast(StatType.FacebookConnected, 1);
    }

    public static void OnWatchCredits()
    {
        SetStatAtLeast(StatType.CreditsWatched, 1);
    }

    /// <summary>
    /// A missing key loads the default "0", so unseen stats read as zero.
    /// </summary>
    private static long GetStat(string statName)
    {
        return long.Parse(JellySaveManager.Load(STAT_KEY_PREFIX + statName, "0"));
    }

    private static bool IsUnlocked(string achievementId)
    {
        return JellySaveManager.Load(UNLOCKED_KEY_PREFIX + achievementId, 0) == 1;
    }

    private static void AddToStat(StatType stat, long amount)
    {
        SaveStat(stat, GetStat(stat.ToString()) + amount);
    }

    private static void SetStatAtLeast(StatType stat, long value)
    {
        if (GetStat(stat.ToString()) < value)
        {
            SaveStat(stat, value);
        }
    }

    private static void SaveStat(StatType stat, long value)
    {
        JellySaveManager.SaveString(STAT_KEY_PREFIX + stat, value.ToString());

        // A goal already flagged is skipped. If chests go from 29 to 30, only chests_30 is added,
        // because first_chest was flagged at 1.
        var unlocked = new List<string>();
        foreach (Achievement achievement in Achievements)
        {
            if (achievement.Stat == stat && value >= achievement.Goal && !IsUnlocked(achievement.Id))
            {
                JellySaveManager.SaveInt(UNLOCKED_KEY_PREFIX + achievement.Id, 1);
                unlocked.Add(achievement.Id);
            }
        }
        // Committing once after the loop stores the count and all new flags together.
        JellySaveManager.CommitSaves();

        // Logging runs only after the commit, so the logged unlocks are already stored.
        foreach (string achievementId in unlocked)
        {
            Debugger.Log("AchievementManager | unlocked " + achievementId);
        }
    }
}
