// Stand-in for UnityEngine.Mesh (Unity engine): vertex positions, copied in and out as Unity does.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] mVertices = new Vector3[0];

        public Vector3[] vertices
        {
            get { return (Vector3[])mVertices.Clone(); }
            set { mVertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }
    }
}
