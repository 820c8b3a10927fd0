/*
 * Two analytics sender kinds with explicit values: Jdp is 0 and Sqs is 1.
 */
namespace PirateKings.AnalyticsSenders
{
    public enum AnalyticsSenderType
    {
        Jdp = 0,
        Sqs = 1,
    }
}
