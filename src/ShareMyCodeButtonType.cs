// The share buttons of the invite maties popup; a button passes its name (InviteMatiesPopupView.ShareMyCodeClickedFromUI)
public enum ShareMyCodeButtonType
{
    Share,
    WhatsApp,
    Messenger,
    Sms,
    Email
}
