namespace PirateKings.Input
{
    /// <summary>
    /// The direction of a swipe (ILegacyInputManager.OnSwipe).
    /// </summary>
    /// <remarks>No caller in src names a value.</remarks>
    public enum SwipeDirection
    {
    }
}
