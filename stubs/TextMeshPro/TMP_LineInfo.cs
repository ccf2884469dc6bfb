// Stand-in for TMPro.TMP_LineInfo (TextMesh Pro): the characters of one line of the layout.
namespace TMPro
{
    public struct TMP_LineInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
    }
}
