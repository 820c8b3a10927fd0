/// <summary>
/// A scene object that reacts to being touched (tapped).
/// </summary>
public interface ITouchable
{
    void OnTouch();
}
