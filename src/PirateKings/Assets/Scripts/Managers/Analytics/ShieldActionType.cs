/*
 * Three shield outcomes used for analytics; Timeout is the zero default.
 */
namespace PirateKings.Assets.Scripts.Managers.Analytics
{
    public enum ShieldActionType
    {
        Timeout,
        ShieldSent,
        Redirect
    }
}
