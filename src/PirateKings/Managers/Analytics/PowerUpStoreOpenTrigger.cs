namespace PirateKings.Managers.Analytics
{
    // What opened the powerup store (analytics)
    public enum PowerUpStoreOpenTrigger
    {
        None,
        PromoPopup
    }
}
