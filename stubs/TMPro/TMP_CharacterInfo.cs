// Stand-in for TextMesh Pro's TMPro.TMP_CharacterInfo: where one laid-out character sits.
namespace TMPro
{
    public struct TMP_CharacterInfo
    {
        public bool isVisible;
        public int vertexIndex;
        public float baseLine;
    }
}
