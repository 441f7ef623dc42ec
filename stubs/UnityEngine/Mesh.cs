// Stand-in for Unity's Mesh and MeshFilter: geometry kept as given (nothing is drawn).
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] meshVertices = new Vector3[0];
        private int[] meshTriangles = new int[0];
        private Vector3[] meshNormals = new Vector3[0];
        private Vector2[] meshUv = new Vector2[0];
        private Color[] meshColors = new Color[0];

        // As in Unity, the arrays are copied in and out.
        public Vector3[] vertices
        {
            get { return (Vector3[])meshVertices.Clone(); }
            set { meshVertices = Copy(value); }
        }

        public int[] triangles
        {
            get { return (int[])meshTriangles.Clone(); }
            set { meshTriangles = Copy(value); }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])meshNormals.Clone(); }
            set { meshNormals = Copy(value); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])meshUv.Clone(); }
            set { meshUv = Copy(value); }
        }

        public Color[] colors
        {
            get { return (Color[])meshColors.Clone(); }
            set { meshColors = Copy(value); }
        }

        public void Clear(bool keepVertexLayout)
        {
            meshVertices = new Vector3[0];
            meshTriangles = new int[0];
            meshNormals = new Vector3[0];
            meshUv = new Vector2[0];
            meshColors = new Color[0];
        }

        private static T[] Copy<T>(T[] array)
        {
            return array == null ? new T[0] : (T[])array.Clone();
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;

        // This filter's own mesh, made on first use.
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) m_Mesh = new Mesh();
                return m_Mesh;
            }
        }
    }
}
