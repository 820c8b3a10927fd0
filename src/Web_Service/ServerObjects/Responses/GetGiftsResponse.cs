/*
 * Response with a GiftData list; ToString prints a heading and then each gift only when the list
 * is non-empty, and puts that text after the base dump.
 */
using System.Collections.Generic;
using System.Text;
using JellyTools.Extensions;
using Web_Service.ServerObjects.DataObjects;

namespace Web_Service.ServerObjects.Responses
{
    public class GetGiftsResponse : BaseServerResponse
    {
        public List<GiftData> Gifts;


        public override string ToString()
        {
            var sb = new StringBuilder();
		
            sb.AppendLine("GetGiftsResponse:");
            if (!Gifts.IsNullOrEmpty())
            {
                sb.AppendLine("Gifts:");
                foreach (var gift in Gifts)
                {
                    sb.AppendLine(gift.ToStringNullOk());
                }
            }
            // The base text goes first, as in GetGiftDataResponse.
            return base.ToString() + sb;
        }
    }
}
