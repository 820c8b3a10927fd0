/// <summary>
/// The data of a steal news item: how much was stolen.
/// </summary>
public class StealNewsData
{
    public long StolenAmount;
}
