// Stand-in for Unity's Renderer, MeshRenderer and Material: what the game sets on them is kept (nothing is drawn).
namespace UnityEngine
{
    public class Material : Object
    {
        private int queue = 2000;

        internal Material()
        {
        }

        public Material(Material source)
        {
            queue = source.queue;
            name = source.name;
        }

        public int renderQueue
        {
            get { return queue; }
            set { queue = value; }
        }
    }

    public abstract class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_Material;
        [SerializeField] private int m_SortingOrder;
        private bool ownsMaterial;  // not serialized: a copy shares the material until it asks for its own

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // This renderer's own material: made on first use, or copied from a shared one (Unity's behaviour).
        public Material material
        {
            get
            {
                if (m_Material == null) m_Material = new Material();
                else if (!ownsMaterial) m_Material = new Material(m_Material);
                ownsMaterial = true;
                return m_Material;
            }
            set
            {
                m_Material = value;
                ownsMaterial = true;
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
