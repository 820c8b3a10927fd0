/// <summary>
/// The kind of store an analytics store event is about.
/// </summary>
public enum StoreType
{
    Regular,
    PowerUp
}
