/*
 * Builds a grid atlas from id-keyed textures in the constructor and keeps a normalized UV rect for
 * each id, for later lookups. The grid is near square: the column count is the ceiling of the
 * count's square root, and the rows cover the rest. Each source is sampled into a square cell of
 * cellSize pixels; a null or zero-size source leaves its cell as the new texture made it, but its
 * id still gets a rect.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JellyTools.Textures.Composites
{
    /// <summary>
    /// Square pictures of the same size packed in a grid on one texture; each one is found by its id as a UV rect.
    /// </summary>
    public class JBTextureAtlas
    {
        private readonly Dictionary<string, Rect> _rects = new Dictionary<string, Rect>();

        public JBTextureAtlas(IDictionary<string, Texture2D> textures, int cellSize)
        {
            // Example: 5 textures give columns = ceil(2.236) = 3 and rows = ceil(5/3) = 2. Zero
            // textures still give a 1x1 grid.
            int columns = Mathf.Max(1, Mathf.CeilToInt(Mathf.Sqrt(textures.Count)));
            int rows = Mathf.Max(1, Mathf.CeilToInt(textures.Count / (float)columns));
            Texture = new Texture2D(columns * cellSize, rows * cellSize);

            int index = 0;
            foreach (var pair in textures)
            {
                int column = index % columns;
                int row = index / columns;
                CopyCell(pair.Value, column * cellSize, row * cellSize, cellSize);
                // Example: in a 3x2 grid, index 4 is at column 1, row 1, so its rect is (1/3, 1/2,
                // 1/3, 1/2).
                _rects[pair.Key] = new Rect(column / (float)columns, row / (float)rows, 1f / columns, 1f / rows);
                index++;
            }
            // Apply uploads all the SetPixel writes at once; without it the rendered texture does
            // not show the copied cells.
            Texture.Apply();
        }

        public Texture2D Texture { get; private set; }

        public int Count
        {
            get { return _rects.Count; }
        }

        public bool Contains(string id)
        {
            return id != null && _rects.ContainsKey(id);
        }

        public Rect GetRect(string id)
        {
            Rect rect;
            // A null or unknown id gives a zero-size rect instead of throwing.
            return id != null && _rects.TryGetValue(id, out rect) ? rect : new Rect(0f, 0f, 0f, 0f);
        }

        private void CopyCell(Texture2D source, int x, int y, int cellSize)
        {
            if (source == null || source.width == 0 || source.height == 0)
            {
                return;
            }
            for (int i = 0; i < cellSize; i++)
            {
                for (int j = 0; j < cellSize; j++)
                {
                    // Integer division maps each cell pixel to a source pixel. For example, a
                    // 64-pixel cell taken from a 128-pixel source reads every second pixel.
                    Texture.SetPixel(x + i, y + j, source.GetPixel(i * source.width / cellSize, j * source.height / cellSize));
                }
            }
        }
    }
}
