// Stand-in for TextMesh Pro's TMPro.TMP_TextInfo: the result of laying out a text (characters and mesh).
namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_MeshInfo[] meshInfo = { new TMP_MeshInfo { vertices = new UnityEngine.Vector3[0] } };
    }
}
