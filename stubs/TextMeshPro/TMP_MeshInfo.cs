// Stand-in for TMPro.TMP_MeshInfo (TextMesh Pro): the mesh of one material and its laid-out vertices.
using UnityEngine;

namespace TMPro
{
    public struct TMP_MeshInfo
    {
        public Mesh mesh;
        public Vector3[] vertices;
    }
}
