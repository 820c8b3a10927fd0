// What the analytics log about an opening of the premium store: the button that opened it and the special offer shown.
public class PremiumStoreAnalytics
{
    public enum OpenStoreButton
    {
        PromoPopup,
        CashBar,
        Challenge,
        Raffle
    }

    public OpenStoreButton OpeningTrigger;
    public string SpecialOfferId;
    public string SpecialOfferTimer;
    public string ExtraData;
}
