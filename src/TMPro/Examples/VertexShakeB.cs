/*
 * Makes a TextMeshPro text jitter by giving each visible character a random scale about its centre
 * and each line a small random tilt about its middle, re-drawn about ten times a second. Awake
 * caches the text component, OnEnable and OnDisable register and remove a text-changed handler,
 * and Start launches the endless animation coroutine. The handler only raises a flag, and the
 * coroutine reacts by resizing its vertex buffers before its next pass. Edited corners are written
 * to the meshes and pushed back through UpdateGeometry.
 */
using UnityEngine;
using System.Collections;

namespace TMPro.Examples
{

    public class VertexShakeB : MonoBehaviour
    {
        /// <summary>
        /// Cached in Awake; the coroutine reads its textInfo and sends edited meshes back through
        /// it.
        /// </summary>
        private TMP_Text m_TextComponent;

        /// <summary>
        /// Set by the handler and at coroutine start; tells the loop to resize its vertex buffers
        /// to the current meshes.
        /// </summary>
        private bool hasTextChanged;

        public float AngleMultiplier = 1.0f;
        public float SpeedMultiplier = 1.0f;
        public float CurveScale = 1.0f;

        void Awake()
        {
            // Awake runs before Start, so this is set before the coroutine first uses it.
            m_TextComponent = GetComponent<TMP_Text>();
        }


        void OnEnable()
        {
            // Subscribe to event fired when text object has been regenerated.
            TMPro_EventManager.TEXT_CHANGED_EVENT.Add(ON_TEXT_CHANGED);
        }
        

        void OnDisable()
        {
            // Pairs with OnEnable so the handler is registered only while the component is
            // enabled.
            TMPro_EventManager.TEXT_CHANGED_EVENT.Remove(ON_TEXT_CHANGED);
        }


        void Start()
        {
            // The coroutine's loop never breaks; it advances only at its yields.
            StartCoroutine(AnimateVertexColors());
        }


        void ON_TEXT_CHANGED(Object obj)
        {
            // The event fires for every TMP text object, so only changes to this component raise
            // the flag.
            if (obj == m_TextComponent)
                hasTextChanged = true;
        }


        // Method which animates the vertices of the Mesh.
        IEnumerator AnimateVertexColors()
        {
            // Fills textInfo before the first pass reads character, line and mesh data.
            m_TextComponent.ForceMeshUpdate();
            TMP_TextInfo textInfo = m_TextComponent.textInfo;

            // Starts empty so the first resize below always grows it to the mesh count.
            Vector3[][] copyOfVertices = new Vector3[0][];

            // Ensures the buffers are sized on the first pass.
            hasTextChanged = true;

            while (true)
            {
                // Allocate new vertices
                if (hasTextChanged)
                {
                    // Clear the vertices array as the number of characters could have changed.
                    if (copyOfVertices.Length < textInfo.meshInfo.Length)
                        copyOfVertices = new Vector3[textInfo.meshInfo.Length][];

                    // The outer array only grows, so it may keep extra entries; each buffer in use
                    // is rebuilt to its mesh's size, e.g. 10 characters of 4 corners give 40
                    // entries.
                    for (int i = 0; i < textInfo.meshInfo.Length; i++)
                    {
                        int length = textInfo.meshInfo[i].vertices.Length;

                        copyOfVertices[i] = new Vector3[length];
                    }

                    // Later passes reuse the buffers until the text changes again.
                    hasTextChanged = false;
                }

                int characterCount = textInfo.characterCount;

                // If No Characters then just yield and wait for some text to be added
                if (characterCount == 0)
                {
                    // Polls every quarter second, slower than the 0.1 s animation step, while
                    // nothing can be drawn.
                    yield return new WaitForSeconds(0.25f);
                    continue;
                }

                int lineCount = textInfo.lineCount;

                // Each line gets one tilt shared by all its characters, so a row turns together.
                for (int i = 0; i < lineCount; i++)
                {
                    int firstCharacterOfLine = textInfo.lineInfo[i].firstCharacterIndex;
                    int lastCharacterOfLine = textInfo.lineInfo[i].lastCharacterIndex;

                    // Pivot between the first character's bottom-left and the last one's
                    // top-right; e.g. (0,0) and (100,20) give (50,10).
                    Vector3 lineMiddle = (textInfo.characterInfo[firstCharacterOfLine].bottomLeft + textInfo.characterInfo[lastCharacterOfLine].topRight) / 2f;
                    // Tilt between -0.25 and 0.25 degrees about Z, drawn again every pass.
                    Quaternion lineRotation = Quaternion.Euler(0, 0, Random.Range(-0.25f, 0.25f));

                    // Inclusive bound, since lastCharacterIndex is the final character of the
                    // line.
                    for (int l = firstCharacterOfLine; l <= lastCharacterOfLine; l++)
                    {
                        TMP_CharacterInfo charInfo = textInfo.characterInfo[l];

                        // Skip CR and Space characters as they won't render any geometry.
                        if (!charInfo.isVisible)
                        {
                            continue;
                        }


                        // Get the index of the material / sub text object used by this character.
                        int materialIndex = textInfo.characterInfo[l].materialReferenceIndex;

                        // Get a reference to the vertices
                        Vector3[] sourceVertices = textInfo.meshInfo[materialIndex].vertices;

                        // Determine the center point of the each character.
                        Vector3 charMidBasline = (sourceVertices[charInfo.vertexIndex + 0] + sourceVertices[charInfo.vertexIndex + 2]) / 2;

                        // Save Source Vertex Information
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 0] = sourceVertices[charInfo.vertexIndex + 0] - charMidBasline;
                        // Corners 0 and 2 are opposite corners of the quad, so their average is
                        // its centre; storing corners relative to it makes the scale act about
                        // that centre.
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 1] = sourceVertices[charInfo.vertexIndex + 1] - charMidBasline;
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 2] = sourceVertices[charInfo.vertexIndex + 2] - charMidBasline;
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 3] = sourceVertices[charInfo.vertexIndex + 3] - charMidBasline;

                        //Setup Random Scale


                        float randomScale = Random.Range(0.95f, 1.05f);

                        // The factor, 0.95 to 1.05, is drawn per character per pass; e.g. 1.05
                        // maps a centre-relative corner (-5,-5) to (-5.25,-5.25) in the scale
                        // part.
                        Matrix4x4 matrix = Matrix4x4.TRS(Vector3.one, Quaternion.identity, Vector3.one * randomScale);

                        // Apply random Scale
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 0] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][charInfo.vertexIndex + 0]);
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][charInfo.vertexIndex + 1]);
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][charInfo.vertexIndex + 2]);
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][charInfo.vertexIndex + 3]);

                        // Apply Source Vertex Offset
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 0] += charMidBasline;
                        // Returns the scaled corners from centre-relative to mesh coordinates.
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 1] += charMidBasline;
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 2] += charMidBasline;
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 3] += charMidBasline;

                        // Apply Line Rotation around the middle of the line


                        copyOfVertices[materialIndex][charInfo.vertexIndex + 0] -= lineMiddle;
                        // Line-relative positions make the rotation pivot on the line middle
                        // rather than the mesh origin.
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 1] -= lineMiddle;
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 2] -= lineMiddle;
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 3] -= lineMiddle;

                        // Reuses the matrix variable for the rotation step.
                        matrix = Matrix4x4.TRS(Vector3.one, lineRotation, Vector3.one);
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 0] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][charInfo.vertexIndex + 0]);
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 1] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][charInfo.vertexIndex + 1]);
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 2] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][charInfo.vertexIndex + 2]);
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 3] = matrix.MultiplyPoint3x4(copyOfVertices[materialIndex][charInfo.vertexIndex + 3]);

                        // Back to mesh coordinates after rotating.
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 0] += lineMiddle;
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 1] += lineMiddle;
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 2] += lineMiddle;
                        copyOfVertices[materialIndex][charInfo.vertexIndex + 3] += lineMiddle;
                    }
                }

                // Upload the mesh with the revised information
                for (int i = 0; i < textInfo.meshInfo.Length; i++)
                {
                    // Only the Mesh receives the edits; this script never writes textInfo.meshInfo
                    // vertices, so each pass starts from the laid-out positions and jitter does
                    // not build up.
                    textInfo.meshInfo[i].mesh.vertices = copyOfVertices[i];
                    // Index i selects the main mesh or the sub text object for that material.
                    m_TextComponent.UpdateGeometry(textInfo.meshInfo[i].mesh, i);
                }


                // About ten updates a second; a shorter wait shakes faster.
                yield return new WaitForSeconds(0.1f);
            }
        }

    }
}
