/// <summary>
/// Shows the action popups (attack results, attacked/stolen by, friend request sent), one after the other.
/// </summary>
public interface IActionPopupManager
{
    void Show(BaseActionPopupData data);
}
