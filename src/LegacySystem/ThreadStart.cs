/*
 * Declares a void delegate with no parameters, the same shape as System.Threading.ThreadStart.
 */
namespace LegacySystem
{
    public delegate void ThreadStart();
}
