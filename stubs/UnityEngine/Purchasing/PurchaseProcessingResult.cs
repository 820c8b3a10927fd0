// Stand-in for Unity IAP's namespace UnityEngine.Purchasing: src only imports the namespace (GameplayContext's using
// list) and calls nothing in it; this one Unity IAP type gives the namespace a member so the using compiles.
namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete = 0,
        Pending = 1
    }
}
