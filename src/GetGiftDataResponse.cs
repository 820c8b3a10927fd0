/*
 * Response with gift boxes and the players already sent gifts; ToString lists both collections
 * under their headings, skipping null or empty ones, and places that text after the base dump.
 */
using System.Collections.Generic;
using System.Text;
using JellyTools.Extensions;
using Web_Service.ServerObjects.DataObjects;

public class GetGiftDataResponse : BaseServerResponse
{
    public List<GiftBoxData> GiftBoxes;
    public List<GiftPlayer> AlreadySentGiftTo;


    public override string ToString()
    {
        var sb = new StringBuilder();
		
		sb.AppendLine("GetGiftDataResponse:");
        if (!GiftBoxes.IsNullOrEmpty()) 
        {
            sb.AppendLine("GiftBoxes:");
            foreach (var giftBox in GiftBoxes)
            {
                sb.AppendLine(giftBox.ToStringNullOk());
            }
        }
        if (!AlreadySentGiftTo.IsNullOrEmpty())
        {
            sb.AppendLine("GiftPlayer:");
            foreach (var giftPlayer in AlreadySentGiftTo)
            {
                sb.AppendLine(giftPlayer.ToStringNullOk());
            }
        }
        // The base dump comes first, so this class's heading follows the BaseServerResponse text.
        return base.ToString() + sb;
    }
}
