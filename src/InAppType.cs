/// <summary>
/// The kind of a premium (in-app) item.
/// </summary>
public enum InAppType
{
    Cash,
    Spins,
    SlotSpins,
    Powerup,
    SpecialBundle,
    SpecialOfferBundle
}
