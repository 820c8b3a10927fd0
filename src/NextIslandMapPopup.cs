using UnityEngine;

/// <summary>
/// The islands map popup of an island completion: shows the sail to the next island on its map, lowers it when the
/// new island is reached, and is destroyed when closed (it is made from a prefab for each completion).
/// </summary>
public class NextIslandMapPopup : IslandMapPopup
{
    private const string LOWER_CLIP_NAME = "MapLower";

    public NextIslandMap NextIslandMap;
    public Animation MapAnimation;

    public void Lower()
    {
        if (MapAnimation != null)
        {
            MapAnimation.Play(LOWER_CLIP_NAME);
        }
    }

    public override void Close()
    {
        base.Close();
        Destroy(gameObject);
    }
}
