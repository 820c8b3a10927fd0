/*
 * Spin request with an expected result and a campaign flag; ExpectedResult is readonly and fixed
 * at construction, while IsSlotCampaign can still be changed afterwards.
 */
namespace Assets.Scripts.Web_Service.ServerObjects.Requests
{
    public class SlotSpinRequest : BasePlayerRequest
	{
		public readonly SlotMachineResultType ExpectedResult;

        public bool IsSlotCampaign;

        public SlotSpinRequest(string secretKey, string sessionToken, string businessToken, SlotMachineResultType expectedResult, bool isSlotCampaign)
			: base(secretKey, sessionToken, businessToken)
		{
            this.ExpectedResult = expectedResult;
            this.IsSlotCampaign = isSlotCampaign;
		}
	}
}
