// The game statistics carried by GameStatisticsData; no caller in src reads a member of it.
public class Statistics
{
}
