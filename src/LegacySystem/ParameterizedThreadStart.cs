/*
 * Declares a void delegate with one object parameter, the same shape as
 * System.Threading.ParameterizedThreadStart.
 */
namespace LegacySystem
{
    public delegate void ParameterizedThreadStart(object target);
}
