/// <summary>
/// Another player (or the player himself) as the server describes him in lists, news and leaderboards.
/// </summary>
public class SimplePlayer
{
    public enum SimplePlayerType
    {
        Me,
        Friend,
        Random,
        Revenge
    }

    public string SecretKey;
    public string PublicId;
    public string Name;
    public long FBID;
    public int RankPoints;
    public int IslandLevel;
    public string PirateAvatar;
    public SimplePlayerType PlayerType;

    // the same player however he came (a list, a search by code): the same key
    public override bool Equals(object obj)
    {
        var other = obj as SimplePlayer;
        return other != null && other.SecretKey == SecretKey;
    }

    public override int GetHashCode()
    {
        return SecretKey == null ? 0 : SecretKey.GetHashCode();
    }
}
