// Stand-in for Unity's Renderer, MeshRenderer and Material: what the game sets on them is kept (nothing is drawn).
namespace UnityEngine
{
    public class Material : Object
    {
        private int queue = 2000;

        internal Material()
        {
        }

        public int renderQueue
        {
            get { return queue; }
            set { queue = value; }
        }
    }

    public abstract class Renderer : Component
    {
        [SerializeField] private Material m_Material;
        [SerializeField] private int m_SortingOrder;

        // This renderer's own material, made on first use.
        public Material material
        {
            get
            {
                if (m_Material == null) m_Material = new Material();
                return m_Material;
            }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
