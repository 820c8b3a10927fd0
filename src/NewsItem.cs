using System;
using System.Linq;

/// <summary>
/// A news item is either a result of an attack, or a result of a steal-spin.
/// It holds incoming data from the server.
/// </summary>
public interface INewsItem
{
	NewsType Type { get; set; }
	SimplePlayer ByWhom { get; set; }
	StealNewsData StealData { get; set; }
	AttackNewsData AttackData { get; set; }
	PromoNewsData PromoData { get; set; }
	string StringData { get; set; }
	int SecondsAgo { get; set; }

	/// <summary>
	/// This property will provide our best try at providing the local event time.
	/// Meaning we will try to use local time in order overcome time glitches.
	/// </summary>
	DateTime LocalEventTime { get; }
}

public class NewsItem : INewsItem, IComparable<INewsItem>
{
    /// <summary>
    /// Captured at construction, so LocalEventTime is measured from when this object was created,
    /// not from when the data was sent.
    /// </summary>
    private readonly DateTime _createTime;

    public NewsItem()
    {
        _createTime = DateTime.Now;
    }

	public AttackNewsData AttackData { get; set; }

	public SimplePlayer ByWhom { get; set; }
	
	public StealNewsData StealData { get; set; }

	public NewsType Type { get; set; }

	public PromoNewsData PromoData { get; set; }

	public string StringData { get; set; }

	public int SecondsAgo { get; set; }

	public DateTime LocalEventTime
	{
		// Example: created at T with SecondsAgo 90 gives T minus 90 seconds.
		get { return _createTime.AddSeconds(-SecondsAgo); }
	}

	public override string ToString()
	{
		// A missing ByWhom, AttackData, StealData or PromoData for the given type throws inside.
		// The catch turns that into a fixed fallback string.
		try
		{
			string result;
			switch (Type)
			{
				case NewsType.Attack:
					result = "by " + ByWhom.Name + " " + AttackData;
					break;
				case NewsType.Steal:
					result = StealData.StolenAmount + " by " + ByWhom.Name;
					break;
				case NewsType.PromoUse:
					result = PromoData.Type + ": " + PromoData.Amount;
					break;
				case NewsType.InviteFBFriend:
					result = "Name: " + ByWhom.Name + ", FBID: " + ByWhom.FBID;
					break;
				default:
					result = StringData;
					break;
			}
			return string.Format("NewsItem({0}: {1})", Type, result);
		}
		catch
		{
			return "NewsItem(<Failed to convert to string>)";
		}
	}

	#region IComparable<INewsItem> Members

	// Required to do this compare because it's a reference and value cannot be compared through the default method
    public int CompareTo(INewsItem other)
    {
        // Ascending SecondsAgo, so the most recent item sorts first. A null other throws.
        return SecondsAgo.CompareTo(other.SecondsAgo);
    }

	#endregion
}
