// Stand-in for TMPro.TMP_CharacterInfo (TextMesh Pro): where one character of the layout sits.
using UnityEngine;

namespace TMPro
{
    public struct TMP_CharacterInfo
    {
        public char character;
        public Vector3 bottomLeft;
        public Vector3 topRight;
        public bool isVisible;
        public int materialReferenceIndex;
        public int vertexIndex;
    }
}
