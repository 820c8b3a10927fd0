/*
 * Builds UV rectangles for flag and avatar cells on 4-by-5 grid atlases and remaps a mesh's UVs
 * into one cell. Initialize fills one index-to-rect dictionary per kind, and flag rects are inset
 * slightly. The getters read only those dictionaries, so Initialize must run first, because the
 * Init override does nothing. SetUV scales a mesh's base UVs into the chosen rect.
 */
using System.Collections.Generic;
using JellyTools.Jobs;
using JellyTools.Textures;
using UnityEngine;

/// <summary>
/// Responsible for finding out whether or not a requested image exists
/// on an atlasManager and returning its UV coordinates
/// </summary>
public class AtlasManager : JellySingleton<AtlasManager, AtlasManager>
{
    public const int FLAG_AMOUNT = 20;
    private const int FLAG_COLUMNS = 4;
    private const int FLAG_ROWS = 5;
    public const int AVATAR_AMOUNT = 18;
    private const int AVATAR_COLUMNS = 4;
    private const int AVATAR_ROWS = 5;
    private const byte CUSTOM_AVATAR_INDEX = 17;
    private const byte DEFAULT_FLAG_INDEX = 19;
    private readonly Vector2 _flagTiling = new Vector2(1f/FLAG_COLUMNS,1f/FLAG_ROWS);
    private readonly Vector2 _avatarTiling = new Vector2(1f/AVATAR_COLUMNS,1f/AVATAR_ROWS);
    private readonly Dictionary<byte, Rect> _avatarRects = new Dictionary<byte, Rect>();
    private readonly Dictionary<byte, Rect> _flagRects = new Dictionary<byte, Rect>();

    public void Initialize()
    {
        for(byte i=0; i<FLAG_AMOUNT; ++i)
        {
            _flagRects[i] = CalculateFlagAtlasRect(i, FLAG_COLUMNS, _flagTiling);
        }
        
        for (byte i = 0; i < AVATAR_AMOUNT; ++i)
        {
            _avatarRects[i] = CalculateAtlasRect(i, AVATAR_COLUMNS, _avatarTiling);
        }
    }

    public Rect GetAvatarRect(byte avatarIndex)
    {
        // Indexes from 18 up map to 17. After Initialize, keys 0 to 17 all exist, so the lookup
        // then always succeeds.
        if (avatarIndex >= AVATAR_AMOUNT)
        {
            // Out of range means custom avatar, use questionmark :)
            avatarIndex = CUSTOM_AVATAR_INDEX;
        }

        Rect rect;
        var found = _avatarRects.TryGetValue(avatarIndex, out rect);
        if (!found)
        {
            // this shouldn't happen
            rect = _avatarRects[0];
        }

        return rect;
    }

    public Rect GetFlagRect(byte flagIndex)
    {
        // Indexes above 19 get cell 19. The indexer throws if Initialize has not filled the
        // dictionary.
        if (flagIndex >= FLAG_AMOUNT)
        {
            // Out of range means custom flag. Use the default flag
            return _flagRects[DEFAULT_FLAG_INDEX];
        }

        return _flagRects[flagIndex];
    }

    private Rect CalculateAtlasRect(byte itemIndex, int columns, Vector2 tiling)
    {
        // Cells are numbered from 1, so row = number / columns and column = number % columns. With
        // 4 columns and tiling (0.25, 0.2), index 5 gives number 6, row 1 and column 2, which
        // yields rect (0.25, 0.2, 0.25, 0.2), with rows counting up from v = 0.
        var itemNumber = itemIndex + 1;

        var yIndex = itemNumber/columns;
        var xIndex = itemNumber%columns;
        if (xIndex == 0)
        {
            yIndex--;
        }

        var x = tiling.x*(xIndex - 1);
        var y = tiling.y*yIndex;
        return new Rect(x, y, tiling.x, tiling.y);
    }

    private Rect CalculateFlagAtlasRect(byte itemIndex, int columns, Vector2 tiling)
    {
        var rect = CalculateAtlasRect(itemIndex, columns, tiling);

        // Each edge moves 0.0035 inward, so the rect stays centred: a 0.25 by 0.2 cell at x 0
        // becomes x 0.0035, width 0.243 and height 0.193.
        rect.xMax -= 0.0035f;
        rect.yMax -= 0.0035f;
        rect.xMin += 0.0035f;
        rect.yMin += 0.0035f;

        return rect;
    }

    public void SetUV(GameObject gameObject, Rect uvRect, Mesh mesh)
    {
        Vector2[] originalUVs = null;
        var textureAtlasMonoHelper = gameObject.GetComponent<JBTextureAtlasMonoHelper>();
        // The first call adds the helper and reads mesh.uv. Later calls read the helper's
        // OriginalUV instead, because mesh.uv may already hold values written below by an earlier
        // call.
        if (textureAtlasMonoHelper == null)
        {
            var helper = gameObject.gameObject.AddComponent<JBTextureAtlasMonoHelper>();
            helper.SetUV();
            originalUVs = mesh.uv;
        }
        else
        {
            originalUVs = textureAtlasMonoHelper.OriginalUV;
        }

        var newUVs = new Vector2[originalUVs.Length];
        for (int i = 0; i < newUVs.Length; ++i)
        {
            var uv = originalUVs[i];
            // Maps each 0 to 1 UV into the rect: uv (0.5, 1) in rect (0.25, 0.2, 0.25, 0.2)
            // becomes (0.375, 0.4).
            newUVs[i] = new Vector2(uv.x * uvRect.width + uvRect.x, uv.y * uvRect.height + uvRect.y);
        }
        mesh.uv = newUVs;
    }

    public override void Init()
    {
    }
}
