/*
 * Holds the result of one finished mini-game for analytics: its type and name, success and fail
 * counts, number of options, multiplier used, and prize dictionaries. All properties are set once,
 * in the constructor.
 */
using System.Collections.Generic;

public class MiniGameEndData
{
    public const int NOT_RELEVANT = -1;
    public const int TOTAL_OPTIONS = 3;

    public AnalyticsMinGameType Type { get; private set; }
    public AnalyticsMinGameName Name { get; private set; }
    public int Success { get; private set; }
    public int Fails { get; private set; }
    public int TotalOptions { get; private set; }
    public int MultiplierUsed { get; private set; }
    public Dictionary<string, long> Prize { get; private set; }
    public Dictionary<string, long> PrizeNotReceived { get; private set; }

    public MiniGameEndData(
        AnalyticsMinGameType type, 
        AnalyticsMinGameName name, 
        int success, 
        int fails, 
        int totalOptions, 
        int multiplierUsed, 
        Dictionary<string, long> prize,
        Dictionary<string, long> prizeNotReceived = null)
    {
        Type = type;
        Name = name;
        Success = success;
        Fails = fails;
        TotalOptions = totalOptions;
        MultiplierUsed = multiplierUsed;
        Prize = prize;
        // The dictionaries are stored as the references passed in. PrizeNotReceived is null when
        // the argument is omitted, so readers must allow for null.
        PrizeNotReceived = prizeNotReceived;
    }
}
