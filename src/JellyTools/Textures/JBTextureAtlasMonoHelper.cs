using UnityEngine;

namespace JellyTools.Textures
{
    /// <summary>
    /// Sits on an object whose mesh shows one cell of an atlas: keeps the mesh's original UVs, so the cell can be
    /// changed again later from the full-texture coordinates.
    /// </summary>
    public class JBTextureAtlasMonoHelper : MonoBehaviour
    {
        public Vector2[] OriginalUV { get; private set; }

        public void SetUV()
        {
            var meshFilter = GetComponent<MeshFilter>();
            OriginalUV = meshFilter == null || meshFilter.mesh == null ? new Vector2[0] : meshFilter.mesh.uv;
        }
    }
}
