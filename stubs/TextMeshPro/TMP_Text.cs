// Stand-in for TMPro.TMP_Text (TextMesh Pro): text with a plain layout, one quad of four vertices per visible
// character, 1 unit wide along x, lines split at '\n' going down 1.2 units.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private const float LineHeight = 1.2f;

        [SerializeField]
        protected string m_text = "";

        private TMP_TextInfo mTextInfo;
        private Mesh mMesh;
        private Vector3[] mRenderedVertices = new Vector3[0];

        // Setting the text rebuilds the layout at once, which raises TEXT_CHANGED_EVENT.
        public string text
        {
            get { return m_text; }
            // TextMesh Pro only marks new text for a rebuild later in the frame; in this stub,
            // textInfo and the event are up to date as soon as the setter returns.
            set {
                m_text = value ?? "";
                ForceMeshUpdate();
            }
        }

        public TMP_TextInfo textInfo
        {
            get {
                if (mTextInfo == null) {
                    mTextInfo = new TMP_TextInfo();
                }
                return mTextInfo;
            }
        }

        // Stub-own: the vertices last given to UpdateGeometry, i.e. what is on screen.
        public Vector3[] renderedVertices
        {
            get { return mRenderedVertices; }
        }

        public void ForceMeshUpdate()
        {
            TMP_TextInfo info = textInfo;
            string s = m_text ?? "";
            // Every character gets a slot, rich-text tags included, and the array is exactly as
            // long as the string; TextMesh Pro parses tags out and may keep the array longer than
            // characterCount.
            TMP_CharacterInfo[] chars = new TMP_CharacterInfo[s.Length];
            List<TMP_LineInfo> lines = new List<TMP_LineInfo>();
            List<Vector3> vertices = new List<Vector3>();
            float x = 0f;
            bool startLine = true;
            for (int i = 0; i < s.Length; i++) {
                if (startLine) {
                    lines.Add(new TMP_LineInfo { firstCharacterIndex = i });
                    startLine = false;
                }
                float y = 0f - LineHeight * (lines.Count - 1);
                TMP_CharacterInfo c = new TMP_CharacterInfo();
                c.character = s[i];
                c.bottomLeft = new Vector3(x, y, 0f);
                c.topRight = s[i] == '\n' ? c.bottomLeft : new Vector3(x + 1f, y + 1f, 0f);
                c.isVisible = !char.IsWhiteSpace(s[i]);
                c.vertexIndex = vertices.Count;
                if (c.isVisible) {
                    vertices.Add(c.bottomLeft);
                    vertices.Add(new Vector3(x, y + 1f, 0f));
                    vertices.Add(c.topRight);
                    vertices.Add(new Vector3(x + 1f, y, 0f));
                }
                if (s[i] == '\n') {
                    x = 0f;
                    startLine = true;
                } else {
                    x += 1f;
                }
                chars[i] = c;
                TMP_LineInfo line = lines[lines.Count - 1];
                line.lastCharacterIndex = i;
                lines[lines.Count - 1] = line;
            }
            if (mMesh == null) {
                mMesh = new Mesh();
            }
            info.characterCount = s.Length;
            info.characterInfo = chars;
            info.lineCount = lines.Count;
            info.lineInfo = lines.ToArray();
            info.meshInfo = new TMP_MeshInfo[] { new TMP_MeshInfo { mesh = mMesh, vertices = vertices.ToArray() } };
            mMesh.vertices = vertices.ToArray();
            UpdateGeometry(mMesh, 0);
            TMPro_EventManager.TEXT_CHANGED_EVENT.Call(this);
        }

        public virtual void UpdateGeometry(Mesh mesh, int index)
        {
            mRenderedVertices = (Vector3[])mesh.vertices.Clone();
        }
    }
}
