// Stand-in for TextMesh Pro's TMPro.TMP_MeshInfo: the vertices of a text's mesh, four a character.
using UnityEngine;

namespace TMPro
{
    public struct TMP_MeshInfo
    {
        public Vector3[] vertices;
    }
}
