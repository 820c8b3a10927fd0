// Stand-in for RSG.PromiseState of the RSG promises library (1.x API): the state a promise is in.
namespace RSG
{
    public enum PromiseState
    {
        Pending,
        Rejected,
        Resolved
    }
}
