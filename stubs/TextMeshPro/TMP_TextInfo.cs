// Stand-in for TMPro.TMP_TextInfo (TextMesh Pro): the layout of a text, rebuilt in place by ForceMeshUpdate.
namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
        public int lineCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[0];
    }
}
