/*
 * Common base for most response classes here: it carries player state, error code, news, island
 * and spin timing, and judges validity by ErrorCode alone, which subclasses may override. ToString
 * builds a multi-line dump of every field, listing the News and IncentivizedResults arrays item by
 * item only when they are non-empty.
 */
using System.Text;
using JellyTools.Extensions;

public class BaseServerResponse
{
	public Player			PlayerState;
	public ErrorCodeType	ErrorCode;
	public NewsItem[]		News;
	public PlayerIsland		Island;
	public int				NextSpinClaimSeconds;
	public bool				DidIncrementCacheIndex;

	/// <summary>
	/// Virtual so subclasses can add conditions; FinishIslandResponse also requires BetWheelsData.
	/// </summary>
	public virtual bool		IsValid { get { return ErrorCode == ErrorCodeType.OK; } }
	public virtual bool		IsConnectionFailure { get; set; }
	public CashKingDuple[] 	IncentivizedResults;


	public override string ToString()
	{
		var sb = new StringBuilder();

		sb.AppendLine("BaseServerResponse:");
		sb.AppendLine("IsValid = " + IsValid);
		sb.AppendLine("PlayerState:\n" + PlayerState);
		sb.AppendLine("ErrorCode = " + ErrorCode);
		if (!News.IsNullOrEmpty()) 
		{
			sb.AppendLine("News:");
			foreach (var newsItem in News) 
			{
				sb.AppendLine(newsItem.ToStringNullOk());
			}
		}
		sb.AppendLine("Island\n" + Island);
		sb.AppendLine("NextSpinClaimSeconds = " + NextSpinClaimSeconds);
		sb.AppendLine("DidIncrementCacheIndex = " + DidIncrementCacheIndex);
		if (!IncentivizedResults.IsNullOrEmpty()) 
		{
			sb.AppendLine("IncentivizedResults:");
			foreach (var cashKingDuple in IncentivizedResults) 
			{
				sb.AppendLine(cashKingDuple.ToStringNullOk());
			}
		}
		sb.AppendLine("IsConnectionFailure = " + IsConnectionFailure);
		return sb.ToString();
	}
}
